/*
 * Switches the outbound area between the new-order, query and statistics pages by Index, each
 * after its own authority check.
 */
using System;
using OralSystem.Helpers;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 出库管理VM
    /// </summary>
    class OutWarehouseVM : BaseSelectItemVM
    {
        public OutWarehouseVM()
        {
            Index = 0;
        }

        protected override void SetContent()
        {
            base.SetContent();
            // Clearing Content first means a denied check or an Index outside 0 to 2 leaves no
            // page shown.
            Content = null;
            switch (Index)
            {
                case 0://新单录入
                    if (!AuthorityHelper.ValidateAuthority("出库单录入", "权限不足，请联系管理员！")) { return; }
                    Content = new AddOutboundOrderVM();
                    break;
                case 1://查询
                    if (!AuthorityHelper.ValidateAuthority("出库单查询", "权限不足，请联系管理员！")) { return; }
                    Content = new QueryOutboundOrderVM();
                    break;
                case 2://统计
                    if (!AuthorityHelper.ValidateAuthority("出库单统计", "权限不足，请联系管理员！")) { return; }
                    Content = new StatisticsOutboundVM();
                    break;
                default: break;
            }
        }
    }
}
