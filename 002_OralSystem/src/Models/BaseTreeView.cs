/*
 * Bindable base for the editable template tree's nodes, holding selection, enabled state and a
 * string TemplateID. IsSelected and Enabled raise their notification on every assignment, while
 * TemplateID raises only when the text actually changes.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    /// <summary>
    /// TreeView基类
    /// </summary>
    public class BaseTreeView : ObservableObject
    {
        bool _isSelected;
        /// <summary>
        /// 默认为false或单元格内点击变为true
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        bool _enabled;
        /// <summary>
        /// 启用
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; RaisePropertyChanged("Enabled"); }
        }

        private string _templateID;
        /// <summary>
        /// 版块Id
        /// </summary>
        public string TemplateID
        {
            get
            {
                return _templateID;
            }
            set
            {
                // Strings are compared ordinally here, and null and empty count as different
                // values.
                if (_templateID != value)
                {
                    _templateID = value;
                    RaisePropertyChanged("TemplateID");
                }
            }
        }
    }
}
