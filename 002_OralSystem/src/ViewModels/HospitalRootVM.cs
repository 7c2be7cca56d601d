/*
 * Shows the clinic's single information record and saves it. The record is loaded through
 * HospitalHelper.GetInfoFromDB on construction. EditCommand toggles IsEdit only for users holding
 * the 修改诊所信息 permission, and SaveCommand writes the whole model back with HospitalHelper.Update,
 * then prompts success or failure.
 */
using MVVM.Commands;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 诊所信息的根VM
    /// </summary>
    class HospitalRootVM : WorkspaceViewModel
    {
        #region 属性

        /// <summary>
        /// 诊所信息实体
        /// </summary>
        private HospitalModel currentInfoModel = new HospitalModel();

        /// <summary>
        /// 诊所信息实体
        /// </summary>
        public HospitalModel CurrentInfoModel
        {
            get { return currentInfoModel; }
            set
            {
                currentInfoModel = value;
                OnPropertyChanged("CurrentInfoModel");
            }
        }

        /// <summary>
        /// EditCommand toggles this rather than setting it, so a second click by a permitted user
        /// turns it back off.
        /// </summary>
        private bool _isEdit;

        public bool IsEdit
        {
            get { return _isEdit; }
            set
            {
                _isEdit = value;
                OnPropertyChanged("IsEdit");
            }
        }
        #endregion

        #region 构造函数
        public HospitalRootVM()
        {
            InitDataSource();
        }
        #endregion

        #region 方法
        /// <summary>
        /// 从数据库中获取诊所基本信息
        /// </summary>
        private void InitDataSource()
        {
            // Replaces the model as a whole and raises the CurrentInfoModel notification, so
            // bindings pick up the loaded object.
            CurrentInfoModel = HospitalHelper.GetInfoFromDB();
        }

        #endregion

        #region 命令

        private DelegateCommand saveCommand;
        /// <summary>
        /// 保存诊所信息的命令
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                    saveCommand = new DelegateCommand(
                        () =>
                        {
                            // A null model skips saving, with no prompt of any kind.
                            if (CurrentInfoModel != null)
                            {
                                if (HospitalHelper.Update(CurrentInfoModel))
                                {
                                    AppPromptHelper.PromptSaveSuccessfully();
                                }
                                else
                                {
                                    AppPromptHelper.PromptSaveFailed();
                                }
                            }
                        });
                return saveCommand;
            }
        }


        private DelegateCommand editCommand;
        /// <summary>
        /// 编辑诊所信息的命令
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                if (editCommand == null)
                    editCommand = new DelegateCommand(
                        () =>
                        {
                            // The second argument is the message for a failed check. When the
                            // check fails, IsEdit is left unchanged.
                            if (AuthorityHelper.ValidateAuthority("修改诊所信息", "权限不足，请联系管理员！"))
                            {
                                IsEdit = !IsEdit;
                            }
                        });
                return editCommand;
            }
        }
        #endregion
    }
}
