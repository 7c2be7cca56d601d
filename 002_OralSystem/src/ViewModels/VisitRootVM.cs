/*
 * Holds the revisit list and opens the add and edit dialogs, both of which use VisitInfoView with
 * different view models. The list is reloaded from the database on construction and on a patient
 * change, a treatment selection change, and revisit save or delete messages. Edit goes ahead only
 * when the revisit has an executor and the permission check passes for that executor's ID; add
 * requires a current treatment record.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using MVVM.Commands;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Collections.ObjectModel;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 回访主视图
    /// </summary>
    public class VisitRootVM : WorkspaceViewModel
    {
        #region 属性
        /// <summary>
        /// 回访列表
        /// </summary>
        public ObservableCollection<Revisit_Model> InfoList
        {
            get { return _infoList; }
            set
            {
                // The setter raises change notification, so each collection from RevisitHelper
                // refreshes the binding.
                _infoList = value;
                base.OnPropertyChanged("InfoList");
            }
        }
        private ObservableCollection<Revisit_Model> _infoList = new ObservableCollection<Revisit_Model>();

        #endregion
        public VisitRootVM()
        {
            SetMessage();
            InitDataSource();
        }



        private void InitDataSource()
        {
            // The collection returned by the helper is used as it is, replacing the previous one.
            InfoList = RevisitHelper.GetDataListFromDB();
        }

        private void SetMessage()
        {
            // Each of the four messages triggers a full reload from the database.
            Messenger.Default.Register<object>(this, AppMessageHelper.PatientMessageTypes.ChangePatient, (p) =>
            {
                InitDataSource();
            });

            Messenger.Default.Register<object>(this, AppMessageHelper.TreatmentInfoMessageTypes.SelectChangeed, (p) =>
            {
                InitDataSource();
            });
            Messenger.Default.Register<object>(this, AppMessageHelper.RevisitMessageTypes.InsertOrUpdateCompleted, (p) =>
            {
                InitDataSource();
            });

            Messenger.Default.Register<object>(this, AppMessageHelper.RevisitMessageTypes.DeleteCompleted, (p) =>
            {
                InitDataSource();
            });
        }

        #region 命令
        /// <summary>
        /// 编辑命令
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                if (editCommand == null)
                    editCommand = new DelegateCommand<Revisit_Model>(
                        p =>
                        {
                            if (p != null)
                            {
                                // The dialog gets the object returned by ReflectHelper.Copy, not
                                // the row p that is bound in the list.
                                Revisit_Model model = (Revisit_Model)ReflectHelper.Copy(p);
                                // A revisit without an executor cannot be checked against the
                                // specified-person permission, so nothing opens and no prompt is
                                // shown.
                                if (model.revisit_executor != null)
                                {
                                    if (AuthorityHelper.ValidateAllOrSpecified("修改所有人员的回访信息", "修改指定人员的回访信息", model.revisit_executor.ID.ToString()))
                                    {
                                        // Edit and add share the view name; only the view model
                                        // differs.
                                        MVVM.ViewBaseHelper.UIVisualService.ShowDialog("VisitInfoView", new EditVisitInfoVM(model));
                                    }
                                }
                            }
                        });
                return editCommand;
            }
        }
        private DelegateCommand<Revisit_Model> editCommand;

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
                                if (AuthorityHelper.ValidateAllOrSpecified("新增所有人员的回访信息", "新增指定人员的回访信息"))
                                {
                                    MVVM.ViewBaseHelper.UIVisualService.ShowDialog("VisitInfoView", new AddVisitInfoVM());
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
