/*
 * Switches the management workspace between six pages by Index. On every change it checks the
 * matching authority and creates a new page view model.
 */
using System.Windows;


using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using OralSystem.Helpers;
using OralSystem.Models;

using OralSystem.ViewModels;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 管理界面VM
    /// </summary>
    class ManagementVM : WorkspaceViewModel
    {

        /// <summary>
        /// WorkSpace
        /// </summary>
        private object content;
        public object Content
        {
            get
            {
                return content;
            }
            set
            {
                // Assigning the same object again raises no change notification.
                if (content == value)
                {
                    return;
                }
                content = value;
                OnPropertyChanged("Content");
            }
        }

        /// <summary>
        /// 选择页签
        /// </summary>
        private int index;
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                // Each assignment, even of the current value, raises the change, clears Content
                // and builds a new page, so page state is not kept when switching back. A failed
                // authority check returns with Content left null, and values outside 0 to 5 also
                // leave it null.
                index = value;
                OnPropertyChanged("Index");
                Content = null;
                switch (Index)
                {
                    case 0://诊所信息
                        if (!AuthorityHelper.ValidateAuthority("查看诊所信息", "权限不足，请联系管理员！")) { return; }
                        Content = new HospitalRootVM();
                        break;
                    case 1://权限管理
                        if (!AuthorityHelper.ValidateAuthority("配置权限管理", "权限不足，请联系管理员！")) { return; }
                        Content = new AuthorityManagementVM();
                        break;
                    case 2://员工管理
                        if (!AuthorityHelper.ValidateAuthority("查看员工信息", "权限不足，请联系管理员！")) { return; }
                        Content = new EmployeeManagementVM();
                        break;
                    case 3://处置与收费设置
                        if (!AuthorityHelper.ValidateAuthority("查看处置与收费", "权限不足，请联系管理员！")) { return; }
                        Content = new DisposalAndChargeConfigVM();
                        break;
                    case 4://病例模板设置
                        if (!AuthorityHelper.ValidateAuthority("配置病例模板", "权限不足，请联系管理员！")) { return; }
                        Content = new CaseTemplateConfigVM();
                        break;
                    case 5://支出管理
                        if (!AuthorityHelper.ValidateAuthority("查看支出信息", "权限不足，请联系管理员！")) { return; }
                        Content = new ExpendManagementVM();
                        break;
                    default: break;
                }
            }
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public ManagementVM()
        {
            // Setting Index here runs the tab 0 authority check and builds that page during
            // construction.
            Index = 0;
        }
    }
}
