/*
 * Base for editable grid rows. It listens to its own PropertyChanged and sets IsChanged on any
 * notification, so a row becomes dirty as soon as any bindable property of it or its bases is
 * raised.
 */
using System.ComponentModel;

namespace OralSystem.Models
{
    /// <summary>
    /// DataGrid 基类
    /// </summary>
    public class BaseDataGridModel : CustomModelBase
    {
        public BaseDataGridModel()
            : base()
        {
            PropertyChanged += (sender, e) =>
            {
                IsChanged = true;
            };
        }

        private bool _isChanged;
        /// <summary>
        /// 是否改变
        /// </summary>
        public bool IsChanged
        {
            get { return _isChanged; }
            // The setter raises nothing, so setting or clearing the flag never re-enters the
            // handler and never marks the row again.
            set { _isChanged = value; }
        }

        void BaseDataGridModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsChanged = true;
        }
    }
}
