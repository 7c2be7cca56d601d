/*
 * Edits which functions each role may use. The constructor loads only after the permission check
 * passes. It first builds ConfigList, the full function catalogue grouped by FunctionType, and
 * then loads the roles and selects the first one. ConfigList is the shared state:
 * SetSelectedFunction writes each role's functions into it as IsSelected marks, and
 * ChangeSelectedFunctioon reads those marks back into SelectedRole before Save sends the role to
 * the database. Because the marks live on ConfigList items, the catalogue must exist before any
 * role is marked. Choosing a role also recomputes IsAdmin from the role's name.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM.Commands;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 权限管理的VM
    /// </summary>
    internal class AuthorityManagementVM : BaseCommandVM_CRUD
    {
        #region 属性
        #region selectedRole
        /// <summary>
        /// Starts as an empty role so bindings have a non-null target; InitDataSource replaces it
        /// when roles load.
        /// </summary>
        private AuthorityRoleModel _selectedRole = new AuthorityRoleModel();

        public AuthorityRoleModel SelectedRole
        {
            get { return _selectedRole; }
            set
            {
                _selectedRole = value;
                // Recomputed on every assignment, so a null role or any other name clears IsAdmin.
                if (_selectedRole != null && _selectedRole.RoleName == "院长")
                    this.IsAdmin = true;
                else
                    this.IsAdmin = false;
                this.RaisePropertyChanged("SelectedRole");
            }
        }

        #endregion

        #region RoleList
        private ObservableCollection<AuthorityRoleModel> _roleList = new ObservableCollection<AuthorityRoleModel>();

        public ObservableCollection<AuthorityRoleModel> RoleList
        {
            get { return _roleList; }
            set { _roleList = value; this.RaisePropertyChanged("RoleList"); }
        }
        #endregion

        #region SelectionChangedCommand

        private DelegateCommand<object> _selectionChangedCommand;

        public ICommand SelectionChangedCommand
        {
            get
            {
                // Created once on first access; later reads return the same command instance.
                if (_selectionChangedCommand == null)
                    _selectionChangedCommand = new DelegateCommand<object>(
                        p =>
                        {
                            // Any other parameter, including null, is ignored, so the previous
                            // role and its marks stay as they were.
                            if (p is AuthorityRoleModel)
                            {
                                // Assigning through the property also updates IsAdmin before the
                                // marks are rewritten.
                                this.SelectedRole = p as AuthorityRoleModel;
                                //设置已选中的功能
                                this.SetSelectedFunction((p as AuthorityRoleModel).FunctionModelList);
                            }
                   
                        });

                return _selectionChangedCommand;
            }
        }

        #endregion

        #region ConfigList
        private ObservableCollection<AuthorityConfigModel> _configList = new ObservableCollection<AuthorityConfigModel>();

        public ObservableCollection<AuthorityConfigModel> ConfigList
        {
            get { return _configList; }
            set { _configList = value; this.RaisePropertyChanged("ConfigList"); }
        }

        #endregion

        #region isAdmin
        //院长默认为全权限，不可更改
        private bool _isAdmin;

        public bool IsAdmin
        {
            get { return _isAdmin; }
            set { _isAdmin = value; this.RaisePropertyChanged("IsAdmin"); }
        }

        #endregion
        #endregion

        #region 构造函数

        public AuthorityManagementVM()
        {
            // When the check fails nothing is loaded: both lists stay empty and
            // IsValidateEditExcute is not set here.
            if (AuthorityHelper.ValidateAuthority("配置权限管理", "权限不足，请联系管理员！"))
            {
                this.InitDataSource();
                this.IsValidateEditExcute = true;
            }
        }
        #endregion

        #region 初始化数据
        private void InitDataSource()
        {
            // Must run first, because SetSelectedFunction marks items that live in ConfigList.
            this.InitConfigList();//先初始化配置列表
            //权限列表数据
            RoleList = AuthorityHelper.GetInfoFromDB();
            // A null or empty result leaves SelectedRole at its default empty role and no function
            // marked.
            if(RoleList!=null&&RoleList.Count>0)
            {
                // The first role's functions are marked, then the role is selected, which also
                // sets IsAdmin from its name.
                this.SetSelectedFunction(RoleList[0].FunctionModelList);
                this.SelectedRole = RoleList[0];
            }
        }

        /// <summary>
        /// 设置选中的功能
        /// </summary>
        /// <param name="functionList"></param>
        private void SetSelectedFunction(ObservableCollection<AuthorityFunctionModel> functionList)
        {
            //现将所有的IsSelected设置为false
            foreach (AuthorityConfigModel model in this.ConfigList)
                model.IsSelected = false;


            // Matching is by FunctionID, not by reference, so the role's objects can differ from
            // the catalogue's. Example: the role holds IDs 3 and 7, group A has 3, and group B has
            // 7 and 9; then 3 and 7 end up selected and 9 stays false from the reset above.
            foreach (AuthorityFunctionModel selectedFunction in functionList)
            {
                //将已选中的置为True
                foreach (AuthorityConfigModel configModel in this.ConfigList)
                {
                    // An error is caught per group and logged, and the loop goes on with the next
                    // group.
                    try
                    {
                        ObservableCollection<AuthorityFunctionModel> list = configModel.FunctionModelList;//获得配置列表中每个子项的功能列表
                        var queryResult = from p in list where p.FunctionID == selectedFunction.FunctionID select p;//查找到当前配置项中是否包含  选中的当前项

                        foreach (AuthorityFunctionModel entire in queryResult)
                        {
                            entire.IsSelected = true;
                        }

                    }
                    catch (Exception ex)
                    {
                        LogHelper.CreateLog("权限管理出错", ex);
                    }
                }
            }
        }

        /// <summary>
        /// 初始化配置列表
        /// </summary>
        private void InitConfigList()
        {
            try
            {
                // A new collection goes through the setter, which notifies bindings of the
                // replacement.
                this.ConfigList = new ObservableCollection<AuthorityConfigModel>();

                //根据type类型为 标题栏，排序栏分组：AuthorityFunctionModel-->大分组：AuthorityConfigModel(有标题栏（type）属性)-->子分组
                var groupResult = AuthorityHelper.GetInfoFromDB_config().GroupBy(p => p.FunctionType);
                // GroupBy yields one group per distinct FunctionType in order of first appearance,
                // and items keep their source order within each group.
                foreach (var group in groupResult)
                {
                    AuthorityConfigModel configModel = new AuthorityConfigModel()
                    {
                        FunctionType = group.Key,
                        FunctionModelList = new ObservableCollection<AuthorityFunctionModel>()
                    };

                    foreach (AuthorityFunctionModel model in group)
                    {
                        configModel.FunctionModelList.Add(model);
                    }

                    this.ConfigList.Add(configModel);
                }
            }
            catch (Exception ex)
            {
                // On failure the groups already added stay in ConfigList, so the catalogue can be
                // partial.
                LogHelper.CreateLog("初始化病例模板出错", ex);
            }
        }
        #endregion

        #region 基类要重写的函数
        /// <summary>
        /// The role's function list is rebuilt from the checkbox marks before Update, so the saved
        /// role matches what is shown on screen.
        /// </summary>
        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            if (this.SelectedRole == null)
            {
                AppPromptHelper.Prompt("请选择要保存的职位信息！");
                return;
            }
            //修改权限配置信息
            this.ChangeSelectedFunctioon();

            // After a successful update, the signed-in employee's authority list is reloaded for
            // their position, so edits to that position's role take effect in this session.
            if (AuthorityHelper.Update(this.SelectedRole))
            {
                //同时还需要修改当前职位的权限信息
                if (EmployeeHelper.CurrentEmployee != null)
                {
                    EmployeeHelper.CurrentEmployee.AuthorityList = AuthorityHelper.GetInfoFromDB_function(EmployeeHelper.CurrentEmployee.Position);
                }

                AppPromptHelper.PromptSaveSuccessfully();
            }
            else
            {
                AppPromptHelper.PromptSaveFailed();
            }
        }

        protected override void DeleteCommandCallback(object p)
        {
            // A role exists only through its function rows, so saving it with none deletes it from
            // the database; a new role with no name yet was never saved.
            if (p is AuthorityRoleModel)
            {
                AuthorityRoleModel role = p as AuthorityRoleModel;
                // On failure the role stays in RoleList and a prompt is shown.
                if (string.IsNullOrEmpty(role.RoleName) || AuthorityHelper.Update(new AuthorityRoleModel() { RoleName = role.RoleName, FunctionModelList = new ObservableCollection<AuthorityFunctionModel>() }))
                {
                    RoleList.Remove(role);
                }
                else
                {
                    AppPromptHelper.DeleteFailed();
                }
            }
        }

        protected override void AddCommandCallback()
        {
            // The new role has no name and is not saved until Save is run with it selected.
            this.RoleList.Add(new AuthorityRoleModel()
            {
                OnlyRead = false,
                FunctionModelList = new ObservableCollection<AuthorityFunctionModel>()
            });
        }

        /// <summary>
        /// 修改权限配置信息
        /// </summary>
        private void ChangeSelectedFunctioon()
        {
            // If either value is null, the role keeps its old list, and Save sends that list
            // unchanged.
            if (SelectedRole != null && SelectedRole.FunctionModelList != null)
            {
                // Cleared and refilled with the catalogue's own objects, so the role ends up
                // holding references to ConfigList items. Example: with 3 and 9 checked, the list
                // becomes [3, 9] in group order.
                SelectedRole.FunctionModelList.Clear();
                foreach (AuthorityConfigModel model1 in this.ConfigList)
                {
                    foreach (AuthorityFunctionModel model2 in model1.FunctionModelList)
                    {
                        if (model2.IsSelected)
                        {
                            SelectedRole.FunctionModelList.Add(model2);
                        }
                    }
                }
            }
        }
        #endregion

    }
}
