/*
 * Represents one expenditure record for a data grid, with ID, date, responsible person, type,
 * amount and payment method. The date is kept twice, as ExpendDateTime (a DateTime) and as
 * ExpendDate (a yyyy-MM-dd string), and setting ExpendDateTime rewrites the string through its
 * property.
 */
using System;

namespace OralSystem.Models
{
    public class ExpendModel:BaseDataGridModel
    {
        private double _expendID;
        public double ExpendID
        {
            get { return _expendID; }
            set 
            {
                if (_expendID != value)
                {
                    _expendID = value;
                    RaisePropertyChanged("ExpendID");
                }
            }
        }
        /// <summary>
        /// Both date fields start from the current clock when the record is created, so a new
        /// record defaults to today.
        /// </summary>
        private string _expendDate = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// 发生日期字符串
        /// </summary>
        public string ExpendDate
        {
            get { return _expendDate; }
            set
            {
                if (_expendDate != value)
                {
                    _expendDate = value;
                    RaisePropertyChanged("ExpendDate");
                }
            }
        }
        private DateTime _expendDateTime = DateTime.Now;
        /// <summary>
        /// 发生日期时间
        /// </summary>
        public DateTime ExpendDateTime
        {
            get 
            {
                return _expendDateTime; 
            }
            set 
            {
                if (_expendDateTime != value)
                {
                    _expendDateTime = value;
                    // Goes through the ExpendDate property, so ExpendDate raises its own change
                    // event before ExpendDateTime does. The link is one-way: assigning ExpendDate
                    // directly leaves ExpendDateTime unchanged.
                    ExpendDate = _expendDateTime.ToString("yyyy-MM-dd");
                    RaisePropertyChanged("ExpendDateTime");
                }
            }
        }

        /// <summary>
        /// Starts as an EmployeeModel with ID 0 rather than null, so reads of ResponsiblePerson.ID
        /// work before a person is chosen.
        /// </summary>
        private EmployeeModel _responsiblePerson = new EmployeeModel(){ID = 0};

        public EmployeeModel ResponsiblePerson
        {
            get { return _responsiblePerson; }
            set 
            {
                if (_responsiblePerson != value)
                {
                    _responsiblePerson = value;
                    RaisePropertyChanged("ResponsiblePerson");
                }
            }
        }
        /// <summary>
        /// Same pattern: a default type with TypeID 0 until a real type is assigned.
        /// </summary>
        private ExpendTypeModel _expendType=new ExpendTypeModel(){TypeID=0};
        public ExpendTypeModel ExpendType
        {
            get { return _expendType; }
            set
            {
                if (_expendType != value)
                {
                    _expendType = value;
                    RaisePropertyChanged("ExpendType");
                }
            }
        }
        private double _expend;
        public double Expend
        {
            get { return _expend; }
            set 
            {
                if (_expend != value)
                {
                    _expend = value;
                    RaisePropertyChanged("Expend");
                }
            }
        }
        /// <summary>
        /// No default, so PayType is null until set.
        /// </summary>
        private string _payType;
        public string PayType
        {
            get { return _payType; }
            set 
            {
                if (_payType != value)
                {
                    _payType = value;
                    RaisePropertyChanged("PayType");
                }
            }
        }
    }
}
