/*
 * Models the second level of a three-level tree on top of BaseTreeView: a first-level name, a
 * second-level name and the list of third-level CaseTemplateConfigModel items under it. Renaming
 * the second level copies the new name into TwoType of every item already in the list.
 */
using System.Collections.ObjectModel;

namespace OralSystem.Models
{
    public class TwoLevelTreeView:BaseTreeView
    {
        /// <summary>
        /// New nodes start named "新增"; OneLevelName is not pushed down to the items.
        /// </summary>
        private string _oneLevelName = "新增";

        public string OneLevelName
        {
            get
            {
                return _oneLevelName;
            }
            set
            {
                _oneLevelName = value;
                RaisePropertyChanged("OneLevelName");
            }
        }

        private string _twoLevelName = "新增";

        public string TwoLevelName
        {
            get
            {
                return _twoLevelName;
            }
            set
            {
                _twoLevelName = value;
                OnTwoLevelNameChanged();
                RaisePropertyChanged("TwoLevelName");
            }
        }


        private void OnTwoLevelNameChanged()
        {
            foreach (var item in ThreeLevelTreeViewList)
            {
                item.TwoType = TwoLevelName;
            }
        }
        /// <summary>
        /// Starts as an empty list, and its setter raises no change event. Items added later do not
        /// get TwoType until TwoLevelName is set again, and assigning null makes the next
        /// TwoLevelName assignment throw in the foreach.
        /// </summary>
        private ObservableCollection<CaseTemplateConfigModel> _threeLevelTreeViewList = new ObservableCollection<CaseTemplateConfigModel>();
        /// <summary>
        /// 第三级树状列表
        /// </summary>
        public ObservableCollection<CaseTemplateConfigModel> ThreeLevelTreeViewList
        {
            get { return _threeLevelTreeViewList; }
            set 
            {
                _threeLevelTreeViewList = value;  
            }
        }

    }
}
