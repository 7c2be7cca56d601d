/*
 * Switches the warehouse area between five pages by Index, building a new page view model for each
 * selection.
 */
using System;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using OralSystem.Models;
using OralSystem.Helpers;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 库房界面VM
    /// </summary>
    class WarehouseRootVM : BaseSelectItemVM
    {
        #region 方法
        /// <summary>
        /// 构造函数
        /// </summary>
        public WarehouseRootVM()
        {
            Index = 0;
        }

        protected override void SetContent()
        {
            base.SetContent();
            // Content is cleared first, so a denied check leaves no page. The entry and outbound
            // pages have no check here, because their own sub-pages check authority. The
            // goods-type and stock-check pages use the same authority name.
            Content = null;
            switch (Index)
            {
                case 0://当前库存
                    if (!AuthorityHelper.ValidateAuthority("查看当前库存信息", "权限不足，请联系管理员！")) { return; }
                    Content = new CurrentInventoryRootVM();
                    break;
                case 1://入库管理
                    Content = new EntryWarehouseVM();
                    break;
                case 2://出库管理
                    Content = new OutWarehouseVM();
                    break;
                case 3://物品类型
                    if (!AuthorityHelper.ValidateAuthority("配置物品信息", "权限不足，请联系管理员！")) { return; }
                    Content = new GoodsNameVM();
                    break;
                case 4://库房盘点
                    if (!AuthorityHelper.ValidateAuthority("配置物品信息", "权限不足，请联系管理员！")) { return; }
                    Content = new WarehouseCheckVM();
                    break;
                default: break;
            }
        }
        #endregion
    }
}
