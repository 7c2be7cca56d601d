/*
 * Shared base for the add and edit revisit dialogs. It holds the revisit model being edited and an
 * IsEdit flag, both raising change notifications. On construction it loads the unfiltered doctor
 * and revisit executor lists, which subclasses may replace afterwards. Saving inserts or updates
 * the model through RevisitHelper, sends InsertOrUpdateCompleted and closes the window passed as
 * the command parameter.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 回访信息视图模型
    /// </summary>
    class BaseRevisitInfoVM : BaseHasEmployeeVM
    {
        /// <summary>
        /// Starts non-null; AddVisitInfoVM may replace it with a prefilled model, and
        /// EditVisitInfoVM replaces it with the record being edited.
        /// </summary>
        private Revisit_Model currentInfoModel = new Revisit_Model();
        /// <summary>
        /// 当前回访信息模型
        /// </summary>
        public Revisit_Model CurrentInfoModel
        {
            get { return currentInfoModel; }
            set
            {
                currentInfoModel = value;
                RaisePropertyChanged("CurrentInfoModel");
            }
        }

        private bool _isEdit;

        public bool IsEdit
        {
            get { return _isEdit; }
            set
            {
                _isEdit = value;
                RaisePropertyChanged("IsEdit");
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseRevisitInfoVM()
        {
            InitDataSource();
        }

        private void InitDataSource()
        {
            DoctorList = EmployeeHelper.GetDoctorList(false, false);
            RevisitExecutorList = EmployeeHelper.GetRevisitExecutorList(false, false);
        }
        /// <summary>
        /// 保存命令回调方法
        /// </summary>
        protected override void SaveCommandCallback(System.Windows.FrameworkElement obj)
        {
            // The base class's save step runs before this class writes the revisit.
            base.SaveCommandCallback(obj);
            try
            {
                // The window closes only when the save succeeds. On failure it stays open and says
                // so; exceptions are only logged.
                if (CurrentInfoModel != null && RevisitHelper.InsertOrUpdate(CurrentInfoModel))
                {
                    AppPromptHelper.PromptSaveSuccessfully();
                    // Listeners registered for InsertOrUpdateCompleted are notified before the
                    // window closes.
                    Messenger.Default.Send<object>(null, AppMessageHelper.RevisitMessageTypes.InsertOrUpdateCompleted);
                    (obj as Window).Close();
                }
                else
                {
                    AppPromptHelper.PromptSaveFailed();
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.CreateLog("保存处方信息出错", ex);
            }
        }
    }
}
