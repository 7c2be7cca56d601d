/*
 * Switches a tab's content between DiagnosePageVM (Index 0) and RevisitPageVM (Index 1). Each
 * SetContent call builds a fresh page view model when the user holds that page's view permission.
 * If the permission is missing, or Index is any other value, Content stays null.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM.Commands;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Windows.Controls;

namespace OralSystem.ViewModels
{
    public class HuifangVM : BaseSelectItemVM
    {
        public HuifangVM()
        {
            Index = 0;
        }

        /// <summary>
        /// 根据Index设置显示内容
        /// </summary>
        protected override void SetContent()
        {
            base.SetContent();
            // Content is cleared first, so a failed permission check leaves no page from the
            // previous tab.
            Content = null;
            switch (Index)
            {
                case 0:
                    if (AuthorityHelper.ValidateAllOrSpecified("查看所有的处置记录", "查看指定医生的处置记录"))
                    {
                        Content = new DiagnosePageVM();
                    }
                    break;
                case 1:
                    if (AuthorityHelper.ValidateAuthority("查看所有的回访信息"))
                    {
                        Content = new RevisitPageVM();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
