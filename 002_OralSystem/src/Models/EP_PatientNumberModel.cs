/*
 * Holds one row of the emergency visit statistics per doctor: the doctor's ID and name, two visit
 * counts, a total count, a total price and a date string. Apart from DoctorID, each setter raises
 * a change only when the value differs.
 */
namespace OralSystem.Models
{
    /// <summary>
    /// 信息管理：急救接待就诊人数统计
    /// </summary>
    public class EP_PatientNumberModel:CustomModelBase
    {
        /// <summary>
        /// DoctorID is a double here, and its setter has no equality check, so assigning the same
        /// ID again still raises DoctorID.
        /// </summary>
        private double _doctorID;
        public double DoctorID
        {
            get
            {
                return _doctorID;
            }
            set
            {
                _doctorID = value;
                RaisePropertyChanged("DoctorID");
            }
        }
        private string _doctorName;
        public string DoctorName
        {
            get
            {
                return _doctorName;
            }
            set
            {
                if (_doctorName != value)
                {
                    _doctorName = value;
                    RaisePropertyChanged("DoctorName");
                }
            }
        }
        private int _firstNumber;
        public int FirstNumber
        {
            get
            {
                return _firstNumber;
            }
            set
            {
                if (_firstNumber != value)
                {
                    _firstNumber = value;
                    RaisePropertyChanged("FirstNumber");
                }
            }
        }
        private int _secondNumber;
        public int SecondNumber
        {
            get
            {
                return _secondNumber;
            }
            set
            {
                if (_secondNumber != value)
                {
                    _secondNumber = value;
                    RaisePropertyChanged("SecondNumber");
                }
            }
        }
        /// <summary>
        /// Stored, not computed: nothing here adds FirstNumber and SecondNumber, so a caller that
        /// sets 3 and 4 must also set TotalNumber to 7 itself.
        /// </summary>
        private int _totalNumber;
        public int TotalNumber
        {
            get
            {
                return _totalNumber;
            }
            set
            {
                if (_totalNumber != value)
                {
                    _totalNumber = value;
                    RaisePropertyChanged("TotalNumber");
                }
            }
        }

        /// <summary>
        /// Money held as a double and compared exactly before notifying.
        /// </summary>
        private double _totalPrice;
        public double TotalPrice
        {
            get { return _totalPrice; }
            set 
            {
                if (_totalPrice != value)
                {
                    _totalPrice = value;
                    RaisePropertyChanged("TotalPrice");
                }
            }
        }

        /// <summary>
        /// A plain string, so no date format is enforced here, unlike the normalizing date setters
        /// in other models.
        /// </summary>
        private string _date;
        public string Date
        {
            get
            {
                return _date;
            }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                }
            }
        }
    }
}
