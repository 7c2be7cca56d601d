/*
 * Host for the marketing tabs. Setting Index creates a new child view model for tabs 0 to 4 and
 * exposes it through Content, and the constructor opens tab 0. It derives from ViewModelBase
 * directly, unlike the other tab hosts, which use CustomViewModelBase or BaseSelectItemVM.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using OralSystem.Models;
using System;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 营销支持
    /// </summary>
    class MarketingSupportRootVM : ViewModelBase
    {
        private int index;
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                RaisePropertyChanged("Index");
                // 0 is MR_PatientSourceVM, 1 MR_PatientTypeVM, 2 MR_VIPStructureVM, 3
                // MR_SaleTypeVM and 4 MR_SaleProjectVM; other values keep the current Content.
                switch (Index)
                {
                    case 0:
                        Content = new MR_PatientSourceVM();
                        break;
                    case 1:
                        Content = new MR_PatientTypeVM();
                        break;
                    case 2:
                        Content = new MR_VIPStructureVM();
                        break;
                    case 3:
                        Content = new MR_SaleTypeVM();
                        break;
                    case 4:
                        Content = new MR_SaleProjectVM();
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
                // An equal reference skips the notification.
                if (_content != value)
                {
                    _content = value;
                    RaisePropertyChanged("Content");
                }
            }
        }

        public MarketingSupportRootVM()
        {
            Index = 0;
        }
    }
}
