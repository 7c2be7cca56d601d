/*
 * Second level of the three-level tree model: a titled, selectable node whose
 * ThreeLevelTreeViewList starts empty and holds the leaf items.
 */
using System.Collections.ObjectModel;

namespace OralSystem.Models
{
    /// <summary>
    /// 二级TreeViewItem
    /// </summary>
    public class BaseTwoLevelTreeViewModel : BaseTreeViewModel
    {
        /// <summary>
        /// 三级Tree列表
        /// </summary>
        ObservableCollection<BaseThreeLevelTreeViewModel> _threeLevelTreeViewList
            = new ObservableCollection<BaseThreeLevelTreeViewModel>();
        public ObservableCollection<BaseThreeLevelTreeViewModel> ThreeLevelTreeViewList
        {
            get { return _threeLevelTreeViewList; }
            // A list assigned here is not announced to bindings.
            set { _threeLevelTreeViewList = value; }
        }
    }
}
