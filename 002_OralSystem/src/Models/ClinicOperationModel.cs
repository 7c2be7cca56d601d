
/*
 * Adds a type label to a chart point, so points of different kinds can be told apart.
 */
namespace OralSystem.Models
{
    /// <summary>
    /// 诊所运营Model类
    /// </summary>
    public class ClinicOperationModel : BaseChartDataModel
    {
        private string _typeName;
        /// <summary>
        /// 类型（收入/支出/人数）
        /// </summary>
        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; RaisePropertyChanged("TypeName"); }
        }
    }
}
