/*
 * Keeps the prescription list and opens the add and edit dialogs. The list is reloaded from the
 * database on construction and whenever a patient change, or a prescription insert, delete or
 * update message arrives. Both commands check permissions first, and add also requires a current
 * treatment record.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM.Commands;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    class PrescriptionRootVM : WorkspaceViewModel
    {
        #region Properties

        /// <summary>
        /// The setter raises change notification, so the binding picks up each fresh collection
        /// that InitDataSource assigns.
        /// </summary>
        public ObservableCollection<PrescriptionInfoModel> PrescriptionInfoList
        {
            get { return prescriptionInfolList; }
            set
            {
                prescriptionInfolList = value;
                this.OnPropertyChanged("PrescriptionInfoList");
            }
        }
        private ObservableCollection<PrescriptionInfoModel> prescriptionInfolList = new ObservableCollection<PrescriptionInfoModel>();
        #endregion

        public PrescriptionRootVM()
        {
            SetMessage();
            InitDataSource();
        }



        #region 数据初始化
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitDataSource()
        {
            // A new collection replaces the old one, so rows are not appended twice on reload.
            PrescriptionInfoList = new ObservableCollection<PrescriptionInfoModel>();
            // Sorting is ascending on the date-time string, so the order is a string comparison,
            // not a date comparison.
            var list = from p in PrescriptionHelper.GetDataListFromDB()
                       orderby p.PrescriptionDatetimeStr
                       select p;
            foreach (PrescriptionInfoModel model in list)
            {
                PrescriptionInfoList.Add(model);
            }
        }

        /// <summary>
        /// 消息注册
        /// </summary>
        private void SetMessage()
        {
            // Each of the four messages triggers a full reload; InsertCompleted is the message
            // sent by AddPrescriptionInfoVM after a successful save.
            Messenger.Default.Register<object>(this, AppMessageHelper.PatientMessageTypes.ChangePatient, (p) =>
            {
                InitDataSource();
            });

            Messenger.Default.Register<object>(this, AppMessageHelper.PrescriptionMessageTypes.InsertCompleted, (p) =>
            {
                InitDataSource();
            });

            Messenger.Default.Register<object>(this, AppMessageHelper.PrescriptionMessageTypes.DeleteCompleted, (p) =>
            {
                InitDataSource();
            });

            Messenger.Default.Register<object>(this, AppMessageHelper.PrescriptionMessageTypes.UpdateCompleted, (p) =>
            {
                InitDataSource();
            });
        }

        #endregion

        #region 命令
        /// <summary>
        /// 编辑命令
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                if (editCommand == null)
                    editCommand = new DelegateCommand<PrescriptionInfoModel>(
                        p =>
                        {
                            if (p != null)
                            {
                                // The dialog works on the object returned by ReflectHelper.Copy,
                                // not on the row p that is bound in the list.
                                PrescriptionInfoModel model = (PrescriptionInfoModel)ReflectHelper.Copy(p);
                                // A prescription without a doctor cannot be checked against the
                                // specified-doctor permission, so nothing opens and no prompt is
                                // shown.
                                if (model != null && model.Doctor != null)
                                {
                                    // The doctor's ID goes in as text, to be matched by the
                                    // specified-doctor permission.
                                    if (AuthorityHelper.ValidateAllOrSpecified("修改所有的处方信息", "修改指定医生的处方信息", model.Doctor.ID.ToString()))
                                    {
                                        EditPrescriptionInfoVM viewModel = new EditPrescriptionInfoVM();
                                        // The lines are fetched from the database by the
                                        // prescription ID converted to a string.
                                        viewModel.MedicineModellList_add = PrescriptionHelper.GetDataListFromDB_Detail(model.PrescriptionID.ToString());
                                        viewModel.CurrentPrescriptionInfoModel = model;
                                        MVVM.ViewBaseHelper.UIVisualService.ShowDialog("EditPrescriptionInfoView", viewModel);
                                    }
                                }
                            }
                        });
                return editCommand;
            }
        }
        private DelegateCommand<PrescriptionInfoModel> editCommand;


        /// <summary>
        /// 添加命令
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null)
                    addCommand = new DelegateCommand(
                        () =>
                        {
                            // Without a current treatment record, a prompt is shown and no
                            // permission check is made.
                            if (!PatientHelper.IsCurrentTreatInfoNull())
                            {
                                // The two-argument form carries no doctor ID, since no doctor has
                                // been chosen yet.
                                if (AuthorityHelper.ValidateAllOrSpecified("新增所有医生的处方信息", "新增指定医生的处方信息"))
                                {
                                    MVVM.ViewBaseHelper.UIVisualService.ShowDialog("AddPrescriptionInfoView", new AddPrescriptionInfoVM());
                                }
                            }
                            else
                            {
                                AppPromptHelper.PromptNullTreatmentInfo();
                            }
                        }
                           );
                return addCommand;
            }
        }
        private DelegateCommand addCommand;


        #endregion


    }
}
