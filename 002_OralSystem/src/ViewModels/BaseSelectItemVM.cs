/*
 * Lets a derived screen build its Content from an Index. Each Index assignment calls the virtual
 * SetContent, and an override sets Content, which notifies the view.
 */
using GalaSoft.MvvmLight.Command;
using OralSystem.Helpers;
using System;
using System.Windows;
using OralSystem.Models;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 选中 Item的VM
    /// </summary>
    public class BaseSelectItemVM : CustomViewModelBase
    {
        #region Index
        private int _index;
        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                // Runs after the field is stored, so an override sees the new Index. It runs even
                // when the value is unchanged, and Index itself raises no PropertyChanged.
                SetContent();
            }
        }
        #endregion

        #region Content
        private object _content;
        public object Content
        {
            get { return _content; }
            set
            {
                _content = value;
                this.RaisePropertyChanged("Content");
            }
        }
        #endregion
        public BaseSelectItemVM()
        {

        }

        // 当 Index改变时，调用此函数赋值
        protected virtual void SetContent()
        {
        }
    }
}
