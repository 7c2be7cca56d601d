/*
 * Shared base for category rows in editable grids, made of a numeric code and a name. Because it
 * derives from BaseDataGridModel, each notification below also sets IsChanged. The equality checks
 * mean that reassigning an identical code or name leaves a clean row clean.
 */
namespace OralSystem.Models
{
    /// <summary>
    /// 类别基类
    /// </summary>
    public class BaseTypeModel : BaseDataGridModel
    {
        #region 类别
        private double _typeID;
        /// <summary>
        /// 类别编码
        /// </summary>
        public double TypeID
        {
            get { return _typeID; }
            set
            {
                if (_typeID != value)
                {
                    _typeID = value;
                    RaisePropertyChanged("TypeID");
                }
            }
        }
        private string _typeName;
        /// <summary>
        /// 类别名称
        /// </summary>
        public string TypeName
        {
            get { return _typeName; }
            set
            {
                if (_typeName != value)
                {
                    _typeName = value;
                    RaisePropertyChanged("TypeName");
                }
            }
        }
        #endregion
    }
}
