/*
 * Host for the common query tabs. Setting Index builds a new child view model (patient info for 0,
 * process content for 1) and publishes it through Content. The constructor opens tab 0.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using System;

namespace OralSystem.ViewModels
{
    class CommonQueryRootVM : CustomViewModelBase
    {
        private int index;
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                RaisePropertyChanged("Index");
                // Each set of 0 or 1 creates a fresh child, so reselecting a tab drops its earlier
                // filters and results; other values keep the current Content.
                switch (Index)
                {
                    case 0:
                        Content = new CQ_PatientInfoVM();
                        break;
                    case 1:
                        Content = new CQ_ProcessContentVM();
                        break;
                    default:
                        break;
                }
            }
        }

        private ViewModelBase _content;
        public ViewModelBase Content
        {
            get { return _content; }
            set
            {               
                // Assigning the same instance again raises no change notification.
                if (_content != value)
                {
                    _content = value;
                    RaisePropertyChanged("Content");
                }
            }
        }

        public CommonQueryRootVM()
        {
            Index = 0;
        }
    }
}
