/*
 * First level of a three-level tree model: each node carries the selection and title inherited
 * from BaseTreeViewModel, plus a list of second-level nodes that starts empty.
 */
using System.Collections.ObjectModel;

namespace OralSystem.Models
{
    /// <summary>
    /// 一级TreeViewItem
    /// </summary>
    public class BaseOneLevelTreeViewModel : BaseTreeViewModel
    {
        /// <summary>
        /// 二级Tree列表
        /// </summary>
        ObservableCollection<BaseTwoLevelTreeViewModel> _twoLevelTreeViewList
            = new ObservableCollection<BaseTwoLevelTreeViewModel>();
        public ObservableCollection<BaseTwoLevelTreeViewModel> TwoLevelTreeViewList
        {
            get { return _twoLevelTreeViewList; }
            // Assigning a new list raises no notification.
            set { _twoLevelTreeViewList = value; }
        }
    }
}
