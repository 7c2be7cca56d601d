/*
 * Top-level statistics host. SetContent maps Index to one of four section view models, each
 * created only after AuthorityHelper.ValidateAuthority approves its permission name. Content is
 * cleared first, so a refused check leaves an empty page instead of the previous section.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 统计root
    /// </summary>
    public class StatisticsRootVM : BaseSelectItemVM
    {
        public StatisticsRootVM()
        {
            // Index 0 is the clinic operations section, which is still subject to its permission
            // check.
            Index = 0;
        }

        protected override void SetContent()
        {
            base.SetContent();
            // Without this reset, a denied section would keep showing the previously opened one.
            Content = null;
            // Each check gets a permission name and a message; when it returns false, no section
            // is built and Content stays null.
            switch (Index)
            {
                case 0:
                    if (AuthorityHelper.ValidateAuthority("查看诊所运营信息", "权限不足，请联系管理员！"))
                    {
                        Content = new ClinicOperationVM();
                    }
                    break;
                case 1:
                    if (AuthorityHelper.ValidateAuthority("查看收费对账", "权限不足，请联系管理员！"))
                    {
                        Content = new ChargeForReconciliationRootVM();
                    }
                    break;
                case 2:
                    if (AuthorityHelper.ValidateAuthority("查看员工绩效", "权限不足，请联系管理员！"))
                    {
                        Content = new EmployeePerformanceRootVM();
                    }
                    break;                
                case 3:
                    if (AuthorityHelper.ValidateAuthority("查看一般查询", "权限不足，请联系管理员！"))
                    {
                        Content = new CommonQueryRootVM();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
