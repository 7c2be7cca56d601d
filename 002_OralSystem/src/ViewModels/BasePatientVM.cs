/*
 * Base view model for the patient add and edit dialogs. It holds the patient, the chosen main
 * doctor and the doctor list, and supplies save and cancel commands that call virtual hooks. The
 * save command validates the window passed to it, requires a real doctor, then calls SaveData and
 * closes the window only when that returns true. Subclasses put the actual storage in SaveData and
 * any cancel work in CancelCommandCallBack, which runs before the window closes.
 */
using System.Collections.ObjectModel;
using OralSystem.Models;
using OralSystem.Helpers;
using MVVM.Commands;
using System.Windows.Input;
using System.Windows;

namespace OralSystem.ViewModels
{
    public class BasePatientVM : WorkspaceViewModel
    {
        #region 构造
        public BasePatientVM()
        {
            InitDataSource();
        }
        #endregion

        #region 属性

        /// <summary>
        /// ID 0 with the name 请选择 is the placeholder for no choice, and the save command rejects
        /// any doctor with ID 0.
        /// </summary>
        private EmployeeModel selectedDoctor = new EmployeeModel() { Name = "请选择", ID = 0 };
        /// <summary>
        /// 添加病人时 选择的主治医师
        /// </summary>
        public EmployeeModel SelectedDoctor
        {
            get { return selectedDoctor; }
            set
            {
                selectedDoctor = value;
                OnPropertyChanged("SelectedDoctor");
            }
        }

        private PatientModel patient;
        /// <summary>
        /// 患者信息
        /// </summary>
        public PatientModel Patient
        {
            get { return patient; }
            set
            {
                patient = value;
                OnPropertyChanged("Patient");
            }
        }

        private ObservableCollection<EmployeeModel> doctorList;
        /// <summary>
        /// 主治医师列表
        /// </summary>
        public ObservableCollection<EmployeeModel> DoctorList
        {
            // The setter raises no property change, so a list assigned after the view has read
            // DoctorList does not reach the view.
            get { return doctorList; }
            set { doctorList = value; }
        }
        #endregion

        #region 命令
        DelegateCommand<Window> addPati;
        public ICommand SavePatientCommand
        {
            get
            {
                if (addPati == null)
                    addPati = new DelegateCommand<Window>(
                        param =>
                        {
                            // The window passed as the command parameter is checked first, and a
                            // failed check stops the save before the doctor test.
                            if (!AppValidateHelper.IsValidDependencyObject(param))
                                return;

                            if (SelectedDoctor == null || SelectedDoctor.ID == 0)
                            {
                                AppPromptHelper.Prompt("请选择医生");
                                return;
                            }

                            if (SaveData() && param != null)
                                param.Close();
                        }
                        );
                return addPati;
            }
        }

        DelegateCommand<Window> cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                    cancelCommand = new DelegateCommand<Window>(
                        param =>
                        {
                            CancelCommandCallBack();
                            
                            if (param != null)
                                param.Close();
                        }
                        );
                return cancelCommand;
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 子类可以重写此方法
        /// </summary>
        protected virtual bool SaveData()
        {
            // The base returns true, so without an override the save command just closes the
            // window.
            return true;
        }

        /// <summary>
        /// 取消命令回调
        /// </summary>
        protected virtual void CancelCommandCallBack()
        {
        }

        #endregion

        void InitDataSource()
        {
        }

    }
}
