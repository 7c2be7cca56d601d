/*
 * Bindable base for the one-, two- and three-level tree item models, giving each node a selection
 * flag and a title. Both setters notify on every assignment, even when the value is unchanged, and
 * TitleName starts as "title" until a caller sets it.
 */
namespace OralSystem.Models
{
    public class BaseTreeViewModel : GalaSoft.MvvmLight.ObservableObject
    {
        private bool _isSelected = false;
        /// <summary>
        /// 默认为false或单元格内点击变为true
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        private string _titleName = "title";
        /// <summary>
        /// 一级名称
        /// </summary>
        public string TitleName
        {
            get
            {
                return _titleName;
            }
            set
            {
                _titleName = value;
                RaisePropertyChanged("TitleName");
            }
        }
    }
}
