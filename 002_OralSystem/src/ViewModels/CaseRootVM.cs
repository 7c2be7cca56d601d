/*
 * Shows the case records of the current context and reloads the whole list from CaseHelper when
 * the patient or selected treatment changes or a case is inserted, deleted or updated. Add needs a
 * current treatment and a permission check. Edit and delete check permission against the case's
 * doctor ID. Edit hands the dialog a ReflectHelper copy of the row. Printing renders one case, or
 * every listed case, through flow-document templates in a preview window.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Print;
using SqlConstructor;
using System.Windows.Documents;

namespace OralSystem.ViewModels
{
    class CaseRootVM : BaseCommandVM_CRUD
    {
        #region 属性
        /// <summary>
        /// Replaced as a whole on every reload rather than changed item by item.
        /// </summary>
        ObservableCollection<CaseInfoModel> infolList;
        RelayCommand<object> _printAllCommand;
        public ObservableCollection<CaseInfoModel> InfoList
        {
            get { return infolList; }
            set
            {
                infolList = value;
                RaisePropertyChanged("InfoList");
            }
        }
        #endregion

        #region 初始化
        public CaseRootVM()
        {
            SetMessage();
            InitDataSource();
        }
        void InitDataSource()
        {
            InfoList = CaseHelper.GetDataListFromDB();
        }

        void SetMessage()
        {
            // All five messages trigger the same full reload, and their payload is ignored.
            Messenger.Default.Register<object>(this, AppMessageHelper.PatientMessageTypes.ChangePatient, p =>
            {
                InitDataSource();
            });
            Messenger.Default.Register<object>(this, AppMessageHelper.TreatmentInfoMessageTypes.SelectChangeed, p =>
            {
                InitDataSource();
            });
            Messenger.Default.Register<object>(this, AppMessageHelper.CaseMessageTypes.InsertCompleted, p =>
            {
                InitDataSource();
            });
            Messenger.Default.Register<object>(this, AppMessageHelper.CaseMessageTypes.DeleteCompleted, p =>
            {
                InitDataSource();
            });
            Messenger.Default.Register<object>(this, AppMessageHelper.CaseMessageTypes.UpdateCompleted, p =>
            {
                InitDataSource();
            });
        }
        #endregion

        #region 增删改查打印（重写三个方法）
        protected override void AddCommandCallback()
        {
            base.AddCommandCallback();
            if (!PatientHelper.IsCurrentTreatInfoNull())
            {
                // No doctor ID is passed here, unlike the edit and delete checks.
                if (AuthorityHelper.ValidateAllOrSpecified("新增所有医生的病例", "新增指定医生的病例"))
                {
                    UIVisualService.ShowDialog("AddCaseInfoView", new AddCaseInfoVM());
                }
            }
            else
            {
                AppPromptHelper.PromptNullTreatmentInfo();
            }
        }
        protected override void EditCommandCallback(object p)
        {
            base.EditCommandCallback(p);
            if (p != null)
            {
                // The dialog receives the result of ReflectHelper.Copy, not the row object itself.
                var model = (CaseInfoModel)ReflectHelper.Copy(p);
                //权限验证
                if (model.Doctor != null)
                {
                    //有所有病历权限
                    if (AuthorityHelper.ValidateAllOrSpecified("修改所有的病例", "修改指定医生的病例", model.Doctor.ID.ToString()))
                    {
                        UIVisualService.ShowDialog("EditCaseInfoView", new EditCaseInfoVM() { CurrentInfoModel = model });
                    }
                }
            }
        }
        protected override void DeleteCommandCallback(object obj)
        {
            base.DeleteCommandCallback(obj);
            // A null parameter casts to null, so nothing is deleted.
            CaseInfoModel model = (CaseInfoModel)obj;
            if (model != null && model.Doctor != null)
            {
                //有所有病历权限
                if (AuthorityHelper.ValidateAllOrSpecified("删除所有病例", "删除指定医生的病例", model.Doctor.ID.ToString()))
                {
                    // Deletes by CaseEncode, then reloads the list directly.
                    CaseHelper.DeleteDataFromDB_Info(model.CaseEncode);
                    //重绑病历列表
                    InitDataSource();
                }
            }
        }
        /// <summary>
        /// 病历打印
        /// </summary>
        /// <param name="obj"></param>
        protected override void PrintCommandCallback(object obj)
        {
            base.PrintCommandCallback(obj);
            var model = new CasePrintModel()
            {
                Case = (CaseInfoModel)obj
            };
            // Single-case print uses a padding of 50 around the page.
            var win = new PrintPreviewWindow("/Print/Case/CaseFlowDoc.xaml", model, new PrintPreviewWindowSetting { PagePadding = 50 });
            win.ShowDialog();
        }
        #endregion

        #region 打印所有病历
        public ICommand PrintAllCommand
        {
            get
            {
                if (_printAllCommand == null)
                {
                    _printAllCommand = new RelayCommand<object>(PrintAllCommandCallback);
                }
                return _printAllCommand;
            }
        }
        /// <summary>
        /// Loads the header document, binds it to an empty CasePrintModel, then appends one freshly
        /// loaded section per listed case, each bound to its own case. If the header fails to load
        /// nothing is shown, and sections that fail to load are skipped.
        /// </summary>
        void PrintAllCommandCallback(object obj)
        {
            //获取抬头
            var docAll = (FlowDocument)XamlHelper.LoadXaml("/OralSystem;component/Print/Case/CaseFlowDocAll.xaml");
            if (docAll != null)
            {
                docAll.DataContext = new CasePrintModel();
                var mainSection = (Section)docAll.FindName("MainSection");
                foreach (var item in InfoList)
                {
                    var sec = (Section)XamlHelper.LoadXaml("/OralSystem;component/Print/Case/CaseMainSection.xaml");
                    if (sec != null)
                    {
                        sec.DataContext = item;
                        mainSection.Blocks.Add(sec);
                    }
                }
                var win = new PrintPreviewWindow(docAll);
                win.ShowDialog();
            }
        }
        #endregion
    }
}
