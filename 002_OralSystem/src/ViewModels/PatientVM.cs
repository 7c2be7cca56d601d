/*
 * Patient workspace with two tab areas. Index picks one of eight per-patient pages shown in
 * Content, and Index2 picks one of three list pages shown in Content2. Each setter clears its area
 * and builds a new view model only when the user holds that page's permission, so a refused
 * permission leaves the area empty. Pages after the first need a selected patient. Commands open
 * dialogs to add a patient, register another visit for the current patient, and book a reservation
 * prefilled from the current treatment or patient.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM.Commands;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System.Windows;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 患者管理类的父类
    /// </summary>
    public class PatientVM : WorkspaceViewModel
    {
        /// <summary>
        /// TabControl内容绑定属性
        /// </summary>
        private object content;

        public object Content
        {
            get
            {
                return content;
            }
            set
            {

                // Reassigning the same reference is ignored and raises no event.
                if (content == value)
                {
                    return;
                }
                content = value;
                OnPropertyChanged("Content");
            }
        }

        private int index;
        /// <summary>
        /// TabControl的index
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
                OnPropertyChanged("Index");
                // Index 0 (PatientInfoVM) needs no selected patient. For the others, with no
                // selected patient the new index is stored and announced, but the earlier page
                // stays in Content.
                if (index > 0)
                {
                    if (PatientHelper.IsSelectPatientNull())
                    {
                        return;
                    }
                }
                // Content is cleared before the switch, so a denied permission or an unknown index
                // shows nothing instead of the previous page. Example: Index 2 without "查看收费"
                // leaves Content null.
                Content = null;
                switch (Index)
                {
                    case 0:
                        Content = new PatientInfoVM();
                        break;
                    case 1:
                        Content = new DispsalInfoRootVM();
                        break;
                    case 2:
                        if (AuthorityHelper.ValidateAuthority("查看收费"))
                        {
                            Content = new ChargeRootVM();
                        }
                        break;
                    case 3:
                        if (AuthorityHelper.ValidateAuthority("查看影像信息"))
                        {
                            Content = new ScreenageRootVM();
                        }
                        break;
                    case 4:
                        if (AuthorityHelper.ValidateAllOrSpecified("查看所有的病例", "查看指定医生的病例"))
                        {
                            Content = new CaseRootVM();
                        }
                        break;
                    case 5:
                        if (AuthorityHelper.ValidateAllOrSpecified("查看所有的外加工信息", "查看指定医生的外加工信息"))
                        {
                            Content = new FactoryRootVM();
                        }
                        break;
                    case 6:
                        if (AuthorityHelper.ValidateAllOrSpecified("查看所有的回访信息", "查看指定人员的回访信息"))
                        {
                            Content = new VisitRootVM();
                        }
                        break;
                    case 7:
                        if (AuthorityHelper.ValidateAllOrSpecified("查看所有的处方信息", "查看指定医生的处方信息"))
                        {
                            Content = new PrescriptionRootVM();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private int index2;
        /// <summary>
        /// TabControl的index
        /// </summary>
        public int Index2
        {
            get
            {
                return index2;
            }
            set
            {
                // Unlike Index, Index2 needs no selected patient.
                index2 = value;
                OnPropertyChanged("Index2");
                // Content2 is cleared first, so a refused permission leaves the list area empty.
                Content2 = null;
                switch (Index2)
                {
                    case 0:
                        if (AuthorityHelper.ValidateAuthority("查看所有的预约信息"))
                        {
                            Content2 = new LatePatientVM();
                        }
                        break;
                    case 1:
                        if (AuthorityHelper.ValidateAllOrSpecified("查看所有就诊登记信息", "查看指定医生的就诊登记信息"))
                        {
                            Content2 = new TreatmentRegisterVM();
                        }
                        break;
                    case 2:
                        if (AuthorityHelper.ValidateAllOrSpecified("查看所有患者信息", "查看指定医生的患者信息"))
                        {
                            Content2 = new AllPeopleVM2();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private object content2;

        public object Content2
        {
            get
            {
                return content2;
            }
            set
            {

                if (content2 == value)
                {
                    return;
                }
                content2 = value;
                OnPropertyChanged("Content2");
            }
        }
        private DelegateCommand addPatientCommand;
        /// <summary>
        /// 添加患者命令
        /// </summary>
        public ICommand AddPatientCommand
        {
            get
            {
                if (addPatientCommand == null)
                {
                    addPatientCommand = new DelegateCommand(() =>
                    {
                        if (AuthorityHelper.ValidateAllOrSpecified("新增所有患者信息", "新增指定医生的患者信息"))
                        {
                            // A fresh AddPatientVM is created for each dialog, and it builds its
                            // own empty patient.
                            UIVisualService.ShowDialog("AddPatient", new AddPatientVM());
                        }
                    });
                }
                return addPatientCommand;
            }
        }
        private DelegateCommand _againTreatCommand;
        /// <summary>
        /// 再次就诊命令
        /// </summary>
        public ICommand AgainTreatCommand
        {
            get
            {
                if (_againTreatCommand == null)
                {
                    _againTreatCommand = new DelegateCommand(() =>
                    {
                        if (AuthorityHelper.ValidateAllOrSpecified("新增所有就诊登记信息", "新增指定医生的就诊登记信息"))
                        {
                            // Nothing happens without a current patient. The dialog gets
                            // ReflectHelper.Copy of the patient, and the doctor defaults to
                            // GetInitSelectedEmployee.
                            if (PatientHelper.CurrentPatient != null)
                            {
                                var patient = ReflectHelper.Copy(PatientHelper.CurrentPatient) as PatientModel;
                                UIVisualService.ShowDialog("AgainTreatView", new AgainTreatVM()
                                {
                                    Info = new TreatmentInfoModel()
                                    {
                                        Patient = patient,
                                        Doctor = EmployeeHelper.GetInitSelectedEmployee()
                                    }
                                });
                            }
                        }
                    });
                }
                return _againTreatCommand;
            }
        }
        private DelegateCommand _reservationCommand;
        /// <summary>
        /// 医生预约命令
        /// </summary>
        public ICommand ReservationCommand
        {
            get
            {
                if (_reservationCommand == null)
                {
                    _reservationCommand = new DelegateCommand(() =>
                    {
                        // Only the permission for all doctors' reservations is checked here.
                        if (AuthorityHelper.ValidateAuthority("新增所有医生的预约信息"))
                        {
                            // A current treatment takes priority: the patient details and dentist
                            // come from it. With only a current patient, the default selected
                            // employee is the dentist; with neither, PromptNullTreatmentInfo is
                            // shown.
                            if (!PatientHelper.IsCurrentTreatInfoNull())
                            {
                                UIVisualService.ShowDialog("ReservationInfoView", new AddReservationVM()
                                {
                                    CurrentInfoModel = new Reservation_Model()
                                    {
                                        reservation_event = "请选择",
                                        reservation_status = "未到达",
                                        reservation_patient = PatientHelper.CurrentTreatInfo.Patient.BaseInfo.Name,
                                        reservation_sex = PatientHelper.CurrentTreatInfo.Patient.BaseInfo.Sex,
                                        reservation_phone = PatientHelper.CurrentTreatInfo.Patient.BaseInfo.Phone,
                                        reservation_dentist = PatientHelper.CurrentTreatInfo.Doctor
                                    }
                                });
                            }
                            else if (!PatientHelper.IsCurrentPatientNull())
                            {
                                UIVisualService.ShowDialog("ReservationInfoView", new AddReservationVM()
                                {
                                    CurrentInfoModel = new Reservation_Model()
                                    {
                                        reservation_event = "请选择",
                                        reservation_status = "未到达",
                                        reservation_patient = PatientHelper.CurrentPatient.BaseInfo.Name,
                                        reservation_sex = PatientHelper.CurrentPatient.BaseInfo.Sex,
                                        reservation_phone = PatientHelper.CurrentPatient.BaseInfo.Phone,
                                        reservation_dentist = EmployeeHelper.GetInitSelectedEmployee()
                                    }
                                });
                            }
                            else
                            {
                                AppPromptHelper.PromptNullTreatmentInfo();
                            }
                        }
                    });
                }
                return _reservationCommand;
            }
        }

        public PatientVM()
        {
            // The setters run even for the value 0 that index already holds, so PatientInfoVM and
            // TreatmentRegisterVM are built during construction, subject to the latter's
            // permission.
            Index = 0;
            Index2 = 1;
        }
    }
}
