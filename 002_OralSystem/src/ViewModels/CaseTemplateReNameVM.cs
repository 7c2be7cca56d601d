/*
 * Rename dialog for a template tree node. Assigning Info copies the node's current name into Name.
 * Save writes Name back onto the same node object and closes the window passed in as the command
 * parameter.
 */
using GalaSoft.MvvmLight;
using OralSystem.Models;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 重命名的ViewModel
    /// </summary>
    internal class CaseTemplateReNameVM : BaseCommandVM_CRUD
    {
        #region Property
        #region Name
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; this.RaisePropertyChanged("Name"); }
        }
        #endregion

        #region Info
        private BaseTreeView _info;
        /// <summary>
        /// 树状结构数据，将Name赋值给它
        /// </summary>
        public BaseTreeView Info
        {
            get { return _info; }
            // SetName runs before the Info notification, so Name already holds the node's name
            // when bindings react.
            set { _info = value; SetName(); this.RaisePropertyChanged("Info"); }
        }
        #endregion
        #endregion

        #region method
        private void SetName()
        {
            // Any other BaseTreeView kind leaves Name unchanged.
            if (this.Info is OneLevelTreeView)
            {
                this.Name = (this.Info as OneLevelTreeView).OneLevelName;
            }

            if (this.Info is TwoLevelTreeView)
            {
                this.Name = (this.Info as TwoLevelTreeView).TwoLevelName;
            }
        }

        #region 重写SaveCommandCallerback函数
        /// <summary>
        /// The base save runs first. The name then goes into the node object the caller passed in,
        /// so the caller sees the change without a return value. The parameter must be the dialog's
        /// Window.
        /// </summary>
        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            base.SaveCommandCallback(obj);

            if (Info is OneLevelTreeView)
            {
                (Info as OneLevelTreeView).OneLevelName = Name;
            }

            if (Info is TwoLevelTreeView)
            {
                (Info as TwoLevelTreeView).TwoLevelName = Name;
            }

            (obj as Window).Close();
        }
        #endregion
        #endregion
    }
}
