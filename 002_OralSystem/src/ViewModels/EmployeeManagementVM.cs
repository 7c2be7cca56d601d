/*
 * Drives the staff list page. It loads employees, roles and positions, and saves in-place grid
 * edits for rows flagged IsChanged. The list reloads after every save and whenever
 * InsertedOrUpdate arrives through the registration in SetMessage. Deleting removes a row from the
 * database and then from the list, the query replaces the list with a name search, and losing
 * focus with unsaved edits asks whether to save. ConfigAccountCommand passes ReflectHelper.Copy of
 * the selected employee to the account dialog.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MVVM.Commands;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 账号管理页面视图模型
    /// </summary>
    public class EmployeeManagementVM : BaseDataGridCommandVM
    {
        private ObservableCollection<EmployeeModel> infolList;
        /// <summary>
        /// 信息列表
        /// </summary>
        public ObservableCollection<EmployeeModel> InfoList
        {
            get { return infolList; }
            set
            {
                infolList = value;
                RaisePropertyChanged("InfoList");
            }
        }

        private string _selectedName;
        /// <summary>
        /// 查找的员工姓名
        /// </summary>
        public string SelectedName
        {
            get { return _selectedName; }
            set
            {
                _selectedName = value;
                RaisePropertyChanged("SelectedName");
            }
        }

        private ObservableCollection<string> _roleList = new ObservableCollection<string>();
        /// <summary>
        /// 角色列表
        /// </summary>
        public ObservableCollection<string> RoleList
        {
            get { return _roleList; }
            set
            {
                _roleList = value;
                RaisePropertyChanged("RoleList");
            }
        }

        private ObservableCollection<string> _positionList = new ObservableCollection<string>();

        public ObservableCollection<string> PositionList
        {
            get { return _positionList; }
            set
            {
                _positionList = value;
                RaisePropertyChanged("PositionList");
            }
        }

        /// <summary>
        /// Raises no change notification; the constructor sets it.
        /// </summary>
        private bool _isAdmin;
        /// <summary>
        /// 是否管理员
        /// </summary>
        public bool IsAdmin
        {
            get { return _isAdmin; }
            set { _isAdmin = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public EmployeeManagementVM()
        {
            InitDataSource();
            //切换编辑方式到直接编辑模式
            IsValidateEditExcute = AuthorityHelper.ValidateAllOrSpecifiedWithNoPrompt("新增员工信息", "修改员工信息");
            // Only a current employee whose Position equals "院长" exactly is admin; no current
            // employee gives false.
            if (Helpers.EmployeeHelper.CurrentEmployee != null && Helpers.EmployeeHelper.CurrentEmployee.Position == "院长")
            {
                IsAdmin = true;
            }
            else
            {
                IsAdmin = false;
            }
        }
        /// <summary>
        /// 注册消息
        /// </summary>
        public override void SetMessage()
        {
            Messenger.Default.Register<object>(this, AppMessageHelper.AccountMessageTypes.InsertedOrUpdate, p =>
            {
                InitDataSource();
            });
        }

        #region"方法"

        private void InitDataSource()
        {
            InitInfoList();
            InitRoleList();
            InitPositionList();
        }
        private void InitRoleList()
        {
            // RoleList starts non-null, but a null set through the public setter is handled by
            // creating a collection. Otherwise the existing collection is cleared and refilled, so
            // bindings keep the same instance.
            if (RoleList == null)
            {
                RoleList = new ObservableCollection<string>();
            }
            else
            {
                RoleList.Clear();
            }
            foreach (var item in AuthorityHelper.GetRoleListFromDB())
            {
                RoleList.Add(item);
            }
        }

        private void InitPositionList()
        {
            if (PositionList == null)
            {
                PositionList = new ObservableCollection<string>();
            }
            else
            {
                PositionList.Clear();
            }
            // Positions are filled from the same role query as RoleList.
            foreach (var item in AuthorityHelper.GetRoleListFromDB())
            {
                PositionList.Add(item);
            }
        }

        /// <summary>
        /// 初始化信息列表
        /// </summary>
        private void InitInfoList()
        {
            InfoList = EmployeeHelper.GetInfoList();
        }
        /// <summary>
        /// 保存信息列表
        /// </summary>
        private void SaveInfoList()
        {
            // The leading true keeps the list non-empty, and the save counts as failed if any
            // InsertOrUpdate returns false. Example: three rows, one changed and saved, give
            // [true, true], which is success.
            var resultList = new System.Collections.Generic.List<bool>();
            resultList.Add(true);
            foreach (var item in InfoList)
            {
                if (item.IsChanged)
                {
                    resultList.Add(EmployeeHelper.InsertOrUpdate(item));
                    // The flag is cleared even when that row's save failed; the reload that
                    // follows replaces every row from the database either way.
                    item.IsChanged = false;
                }
            }
            if (resultList.Contains(false))
            {
                AppPromptHelper.PromptSaveFailed();
                // On failure the reload discards any unsaved edits still in the grid.
                InitInfoList();
            }
            else
            {
                AppPromptHelper.PromptSaveSuccessfully();
                // New rows get their IDs from the database, so a second save updates them.
                InitInfoList();
            }
        }

        #endregion

        #region"命令"

        /// <summary>
        /// 保存命令的回调方法
        /// </summary>
        protected override void SaveCommandCallback(System.Windows.FrameworkElement obj)
        {
            // Grid validation runs over the passed element, and nothing is saved unless it passes.
            if (AppValidateHelper.IsValidDataGrid(obj))
            {
                SaveInfoList();
            }
            else
            {
                AppPromptHelper.Prompt("数据无效，保存失败");
            }
        }

        /// <summary>
        /// 删除命令的回调方法
        /// </summary>
        protected override void DeleteCommandCallback(object obj)
        {
            // The row leaves the list only if the database delete succeeds.
            if (AuthorityHelper.ValidateAuthority("删除员工信息"))
            {
                // Parameters that are not an EmployeeModel are ignored.
                if (obj is EmployeeModel)
                {
                    var dataModel = obj as EmployeeModel;
                    if (EmployeeHelper.Delete(dataModel.ID.ToString()))
                    {
                        InfoList.Remove(dataModel);
                    }
                }
            }
        }

        protected override void QueryCommandCallback(Window obj)
        {
            // Null search text leaves the list unchanged; the text is trimmed, so an all-space
            // search passes an empty string.
            if (SelectedName != null)
            {
                InfoList = EmployeeHelper.GetInfoList(SelectedName.Trim(), true);
            }
        }
        /// <summary>
        /// 失去焦点执行内容
        /// </summary>
        protected override void LostFocusCommandCallback(object obj)
        {
            base.LostFocusCommandCallback(obj);
            // Any changed row triggers the question. Declining leaves the flags set, so the next
            // focus loss asks again.
            if (InfoList.Count(p => p.IsChanged) > 0)
            {
                if (AppPromptHelper.PromptWithReturn("信息已编辑，是否保存？"))
                {
                    SaveInfoList();
                }
            }
        }


        private RelayCommand<object> _configAccountCommand;
        public RelayCommand<object> ConfigAccountCommand
        {
            get
            {
                if (_configAccountCommand == null)
                {
                    _configAccountCommand = new RelayCommand<object>(p =>
                    {
                        // The parameter must be the DataGrid itself; other values, or an empty
                        // selection, do nothing.
                        if (p is DataGrid)
                        {
                            var dataGrid = p as DataGrid;
                            var model = dataGrid.SelectedItem as EmployeeModel;
                            // The permission is checked only once a row is selected.
                            if (model != null && AuthorityHelper.ValidateAuthority("配置员工账号"))
                            {
                                var parameter = ReflectHelper.Copy(model) as EmployeeModel;
                                UIVisualService.ShowDialog("ConfigAccountView", parameter);
                            }
                        }
                    });
                }
                return _configAccountCommand;
            }
        }



        #endregion
    }
}
