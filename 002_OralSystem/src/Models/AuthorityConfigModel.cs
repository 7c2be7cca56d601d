/*
 * Models the permission screen as observable objects: AuthorityFunctionModel is one selectable
 * function entry, AuthorityConfigModel groups such entries under a function type with a group
 * checkbox, and AuthorityRoleModel holds a role's name, hospital, read-only flag, remark and its
 * own list of function entries. Every property raises RaisePropertyChanged with its own name as a
 * literal string, so a rename must change that string too or bindings stop updating. Selecting a
 * group pushes the same state down to each entry of its FunctionModelList, but a change on a
 * single entry is not passed back up to the group.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace OralSystem.Models
{
    /// <summary>
    /// 功能权限实体类
    /// </summary>
    public class AuthorityFunctionModel:ObservableObject
    {
        /// <summary>
        /// 是否选择
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// The change is raised only when the value differs, so a group cascade that sets an entry
        /// to its current state raises nothing for that entry.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }
        }
        private string _roleName;
        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName
        {
            get { return _roleName; }
            set 
            {
                if (_roleName != value)
                {
                    _roleName = value;
                    RaisePropertyChanged("RoleName");
                }
            }
        }
        private double _functionID;
        /// <summary>
        /// Held as a double, like the other IDs in these models; the inequality check in the setter
        /// is an exact floating-point comparison.
        /// </summary>
        public double FunctionID
        {
            get { return _functionID; }
            set 
            {
                if (_functionID != value)
                {
                    _functionID = value;
                    RaisePropertyChanged("FunctionID");
                }
            }
        }
        private string _functionType;
        /// <summary>
        /// 功能类型
        /// </summary>
        public string FunctionType
        {
            get { return _functionType; }
            set 
            {
                if (_functionType != value)
                {
                    _functionType = value;
                    RaisePropertyChanged("FunctionType");
                }
            }
        }
        private string _functionName;
        /// <summary>
        /// 功能名称
        /// </summary>
        public string FunctionName
        {
            get { return _functionName; }
            set 
            {
                if (_functionName != value)
                {
                    _functionName = value;
                    RaisePropertyChanged("FunctionName");
                }
            }
        }
        private string _functionDesc;
        /// <summary>
        /// 功能描述
        /// </summary>
        public string FunctionDesc
        {
            get { return _functionDesc; }
            set 
            {
                if (_functionDesc != value)
                {
                    _functionDesc = value;
                    RaisePropertyChanged("FunctionDesc");
                }
            }
        }
    }
    /// <summary>
    /// Group row for one FunctionType; FunctionModelList holds the function entries shown under it.
    /// </summary>
    class AuthorityConfigModel:ObservableObject
    {
        private string _functionType;
        public string FunctionType
        {
            get
            {
                return _functionType;
            }
            set
            {
                if (_functionType != value)
                {
                    _functionType = value;
                    RaisePropertyChanged("FunctionType");
                }
            }
        }
        
        /// <summary>
        /// Backing field of FunctionModelList despite its singular name.
        /// </summary>
        private ObservableCollection<AuthorityFunctionModel> _functionModel;

        public ObservableCollection<AuthorityFunctionModel> FunctionModelList
        {
            get 
            {
                return _functionModel;
            }
            set
            {
                if (_functionModel != value)
                {
                    _functionModel = value;
                    RaisePropertyChanged("FunctionModelList");
                }
            }
        }

        /// <summary>
        /// 是否选择
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// Unlike the other setters this one has no equality check: every assignment, even of the
        /// same value, raises IsSelected and reruns the cascade to all children.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
                // Runs after the notification, so listeners see the group change before the child
                // entries update. FunctionModelList must already be assigned here; if it is null
                // the foreach in SetChildIsSelected throws.
                SetChildIsSelected();
            }
        }

        private void SetChildIsSelected()
        {
            // Copies the group state to each entry. For example, setting the group to true over
            // three entries where one is already true raises IsSelected on the other two only. An
            // empty list makes this a no-op.
            foreach (var item in FunctionModelList)
            {
                item.IsSelected = IsSelected;
            }
        }
    }
    class AuthorityRoleModel : ObservableObject
    {
        /// <summary>
        /// A new role starts read-only until OnlyRead is set to false.
        /// </summary>
        private bool _onlyRead = true;
        public bool OnlyRead
        {
            get
            {
                return _onlyRead;
            }
            set
            {
                if (_onlyRead != value)
                {
                    _onlyRead = value;
                    RaisePropertyChanged("OnlyRead");
                }
            }
        }

        private double _hospitalID = System.Convert.ToDouble(RequestHelper.HospitalNum);
        public double HospitalID
        {
            get
            {
                return _hospitalID;
            }
            set
            {
                if (_hospitalID != value)
                {
                    _hospitalID = value;
                    RaisePropertyChanged("HospitalID");
                }
            }
        }

        private string _roleName;
        public string RoleName
        {
            get { return _roleName; }
            set 
            {
                if (_roleName != value)
                {
                    _roleName = value;
                    RaisePropertyChanged("RoleName");
                }
            }
        }
        /// <summary>
        /// This list belongs to the role and is separate from any AuthorityConfigModel group list;
        /// nothing here keeps the two in step.
        /// </summary>
        private ObservableCollection<AuthorityFunctionModel> _functionModel;

        public ObservableCollection<AuthorityFunctionModel> FunctionModelList
        {
            get
            {
                return _functionModel;
            }
            set
            {
                if (_functionModel != value)
                {
                    _functionModel = value;
                    RaisePropertyChanged("FunctionModelList");
                }
            }
        }
        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return _remark;
            }
            set
            {
                if (_remark != value)
                {
                    _remark = value;
                    RaisePropertyChanged("Remark");
                }
            }
        }
    }
}
