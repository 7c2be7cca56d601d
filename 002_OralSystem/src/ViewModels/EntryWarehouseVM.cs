/*
 * Switches the stock-entry area between the new-entry, query and statistics pages by Index,
 * creating a fresh page view model after the matching authority check.
 */
using System;
using OralSystem.Helpers;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 入库管理VM
    /// </summary>
    class EntryWarehouseVM : BaseSelectItemVM
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public EntryWarehouseVM()
        {
            Index = 0;
        }

        protected override void SetContent()
        {
            base.SetContent();
            // Content is cleared first, so a failed authority check or an Index outside 0 to 2
            // leaves no page rather than the previous one.
            Content = null;
            switch (Index)
            {
                case 0://新单录入
                    if (!AuthorityHelper.ValidateAuthority("入库单录入", "权限不足，请联系管理员！")) { return; }
                    Content = new AddEntryRecordVM();
                    break;
                case 1://查询
                    if (!AuthorityHelper.ValidateAuthority("入库单查询", "权限不足，请联系管理员！")) { return; }
                    Content = new QueryEntryRecordVM();
                    break;
                case 2://统计
                    if (!AuthorityHelper.ValidateAuthority("入库单统计", "权限不足，请联系管理员！")) { return; }
                    Content = new StatisticsEntryRecordVM();
                    break;
                default: break;
            }
        }
    }
}
