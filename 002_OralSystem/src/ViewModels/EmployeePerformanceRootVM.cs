/*
 * Host for the employee performance tabs. Setting Index builds a new child view model for tabs 0
 * to 4 and exposes it through Content, and the constructor opens tab 0. Each child queries in its
 * own constructor, so every tab switch reloads data.
 */
using GalaSoft.MvvmLight;
using System;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 员工绩效
    /// </summary>
    class EmployeePerformanceRootVM : CustomViewModelBase
    {
        private int index;
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                RaisePropertyChanged("Index");
                // 0 is charge type, 1 project detail, 2 patient number, 3 workload and 4 income;
                // values outside 0 to 4 keep the current Content.
                switch (Index)
                {
                    case 0:
                        Content = new EP_ChargeTypeVM();
                        break;
                    case 1:
                        Content = new EP_ProjectDetailVM();
                        break;
                    case 2:
                        Content = new EP_PatientNumberVM();
                        break;
                    case 3:
                        Content = new EP_WorkloadVM();
                        break;
                    case 4:
                        Content = new EP_IncomeVM();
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
                // Compares references; a newly built child always differs, so each tab change
                // notifies the view.
                if (_content != value)
                {
                    _content = value;
                    RaisePropertyChanged("Content");
                }
            }
        }

        public EmployeePerformanceRootVM()
        {
            Index = 0;
        }
    }
}
