/*
 * One employee row for a data grid: identity, contact details, login account and role, and the
 * list of authority functions of the employee's position. Every setter assigns the value and then
 * raises PropertyChanged with the property's name through the inherited RaisePropertyChanged, and
 * none compares with the old value first.
 */
using System.Collections.ObjectModel;

namespace OralSystem.Models
{
    /// <summary>
    /// 员工Model类
    /// </summary>
    public class EmployeeModel : BaseDataGridModel
    {
        /// <summary>
        /// ModelNum is a sequence number for display and is separate from ID; nothing here keeps
        /// the two in step.
        /// </summary>
        private int _modelNum;
        /// <summary>
        /// 序号
        /// </summary>
        public int ModelNum
        {
            get { return _modelNum; }
            set { _modelNum = value; RaisePropertyChanged("ModelNum"); }
        }

        /// <summary>
        /// ID is a double, which holds whole numbers exactly only up to 2^53, that is
        /// 9007199254740992.
        /// </summary>
        private double _iD;
        /// <summary>
        /// 员工编号
        /// </summary>
        public double ID
        {
            get { return _iD; }
            set { _iD = value; RaisePropertyChanged("ID"); }
        }

        private string _name;
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }

        /// <summary>
        /// Age is kept as text, so nothing here checks that it is a number or within any range.
        /// </summary>
        private string _age;
        /// <summary>
        /// 年龄
        /// </summary>
        public string Age
        {
            get { return _age; }
            set { _age = value; RaisePropertyChanged("Age"); }
        }

        private string _sex;
        /// <summary>
        /// 性别
        /// </summary>
        public string Sex
        {
            get { return _sex; }
            set { _sex = value; RaisePropertyChanged("Sex"); }
        }

        private string _phone;
        /// <summary>
        /// 联系电话
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; RaisePropertyChanged("Phone"); }
        }

        private string _email;
        /// <summary>
        /// 电子邮箱
        /// </summary>
        public string Email
        {
            get { return _email; }
            set { _email = value; RaisePropertyChanged("Email"); }
        }

        /// <summary>
        /// QQ, like Phone and Email, is free text with no format check here.
        /// </summary>
        private string _qQ;
        /// <summary>
        /// QQ号
        /// </summary>
        public string QQ
        {
            get { return _qQ; }
            set { _qQ = value; RaisePropertyChanged("QQ"); }
        }

        private string _position;
        /// <summary>
        /// 职位
        /// </summary>
        public string Position
        {
            get { return _position; }
            set { _position = value; RaisePropertyChanged("Position"); }
        }

        private string _account;
        /// <summary>
        /// 账号
        /// </summary>
        public string Account
        {
            get { return _account; }
            set { _account = value; RaisePropertyChanged("Account"); }
        }

        private string _passWord;
        /// <summary>
        /// 密码
        /// </summary>
        public string PassWord
        {
            get { return _passWord; }
            set { _passWord = value; RaisePropertyChanged("PassWord"); }
        }

        private string _roleName;
        /// <summary>
        /// 权限角色
        /// </summary>
        public string RoleName
        {
            get { return _roleName; }
            set { _roleName = value; RaisePropertyChanged("RoleName"); }
        }

        /// <summary>
        /// Assigning a new collection raises PropertyChanged, but adding or removing items raises
        /// only the collection's own CollectionChanged, so handlers that watch AuthorityList alone
        /// miss item changes.
        /// </summary>
        private ObservableCollection<AuthorityFunctionModel> _authorityList;
        /// <summary>
        /// 职位的权限功能
        /// </summary>
        public ObservableCollection<AuthorityFunctionModel> AuthorityList
        {
            get { return _authorityList; }
            set { _authorityList = value; RaisePropertyChanged("AuthorityList"); }
        }
    }
}
