/*
 * First-level node of the editable template tree. Renaming it pushes the new name down: each
 * TwoLevelTreeView gets it as OneLevelName, and each CaseTemplateConfigModel below that gets it as
 * OneType. All of this happens before OneLevelName itself is announced.
 */
using System.Collections.ObjectModel;

namespace OralSystem.Models
{
    /// <summary>
    /// 一级TreeView
    /// </summary>
    public class OneLevelTreeView : BaseTreeView
    {
        /// <summary>
        /// 标题
        /// </summary>
        string _oneLevelName = "新增";
        public string OneLevelName
        {
            get { return _oneLevelName; }
            // New nodes start as "新增". The cascade runs on every assignment, even when the name is
            // unchanged, though templates whose OneType already matches raise nothing.
            set { _oneLevelName = value; OnOneLevelNameChanged(); RaisePropertyChanged("OneLevelName"); }
        }

        void OnOneLevelNameChanged()
        {
            foreach (TwoLevelTreeView ttv in TwoLevelTreeViewList)
            {
                ttv.OneLevelName = OneLevelName;

                foreach (CaseTemplateConfigModel three in ttv.ThreeLevelTreeViewList)
                {
                    three.OneType = OneLevelName;
                }
            }
        }

        /// <summary>
        /// 二级Tree列表
        /// </summary>
        ObservableCollection<TwoLevelTreeView> _twoLevelTreeViewList
            = new ObservableCollection<TwoLevelTreeView>();
        public ObservableCollection<TwoLevelTreeView> TwoLevelTreeViewList
        {
            get { return _twoLevelTreeViewList; }
            set { _twoLevelTreeViewList = value; }
        }
    }
}
