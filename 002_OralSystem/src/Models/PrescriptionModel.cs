/*
 * Models prescriptions on three levels. MedicineModel is one drug row, PrescriptionDetailModel
 * pairs a medicine with a count and keeps a line total, and PrescriptionInfoModel groups detail
 * lines with a prescription ID, date text, total, state and doctor. All three derive from
 * CustomModelBase and call its RaisePropertyChanged from every setter. Only the detail line
 * computes a value: its TotalPrice is the medicine's DefaultSalePrice times MedicineCount.
 */
using System.Collections.ObjectModel;

namespace OralSystem.Models
{
    /// <summary>
    /// oral_medicines表
    /// </summary>
    public class MedicineModel:CustomModelBase
    {
        /// <summary>
        /// The string fields start as empty strings rather than null, so a fresh medicine binds as
        /// blank text.
        /// </summary>
        private string medicineEncode = string.Empty;

        public string MedicineEncode
        {
            get { return medicineEncode; }
            set { 
                medicineEncode = value;
                RaisePropertyChanged("MedicineEncode");
            }
        }

        private int medicineNum;

        public int MedicineNum
        {
            get { return medicineNum; }
            set { 
                medicineNum = value;
                RaisePropertyChanged("MedicineNum");
            }
        }

        private string medicineCode = string.Empty;

        public string MedicineCode
        {
            get { return medicineCode; }
            set { 
                medicineCode = value;
                RaisePropertyChanged("MedicineCode");
            }
        }

        private string medicineName = string.Empty;

        public string MedicineName
        {
            get { return medicineName; }
            set { 
                medicineName = value;
                RaisePropertyChanged("MedicineName");
            }
        }

        private string specifications = string.Empty;

        public string Specifications
        {
            get { return specifications; }
            set { 
                specifications = value;
                RaisePropertyChanged("Specifications");
            }
        }

        private string unit = string.Empty;

        public string Unit
        {
            get { return unit; }
            set { 
                unit = value;
                RaisePropertyChanged("Unit");
            }
        }

        private string medicineType = string.Empty;

        public string MedicineType
        {
            get { return medicineType; }
            set { 
                medicineType = value;
                RaisePropertyChanged("MedicineType");
            }
        }

        private string directionForUse = string.Empty;

        public string DirectionForUse
        {
            get { return directionForUse; }
            set { 
                directionForUse = value;
                RaisePropertyChanged("DirectionForUse");
            }
        }

        /// <summary>
        /// DefaultSalePrice is the unit price that PrescriptionDetailModel multiplies by its count.
        /// </summary>
        private double defaultSalePrice;

        public double DefaultSalePrice
        {
            get { return defaultSalePrice; }
            set { 
                defaultSalePrice = value;
                RaisePropertyChanged("DefaultSalePrice");
            }
        }

        /// <summary>
        /// IsSelected is a nullable bool that starts at false; null is also accepted as a third
        /// state.
        /// </summary>
        private bool? isSelected = false;
        /// <summary>
        /// 在药品选择页面扩展的属性
        /// </summary>
        public bool? IsSelected
        {
            get { return isSelected; }
            set {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }

    /// <summary>
    /// 处方明细
    /// </summary>
    public class PrescriptionDetailModel : CustomModelBase
    {
        private double _prescriptionID;

        public double PrescriptionID
        {
            get { return _prescriptionID; }
            set { 
                _prescriptionID = value;
                RaisePropertyChanged("PrescriptionID");
            }
        }

        private MedicineModel medicine;

        public MedicineModel Medicine
        {
            get { return medicine; }
            set { 
                // Replacing the medicine recalculates the line total before the Medicine
                // notification; setting it to null leaves the previous TotalPrice in place.
                medicine = value;

                //重新计算总数
                this.SetTotalPrice();

                RaisePropertyChanged("Medicine");
            }
        }

        private int medicineCount;

        public int MedicineCount
        {
            get { return medicineCount; }
            set { 
                // This repeats the recalculation done for Medicine. With no medicine assigned, the
                // count is stored but TotalPrice keeps its old value.
                medicineCount = value;

                //重新计算总数
                this.SetTotalPrice();

                RaisePropertyChanged("MedicineCount");
            }
        }

        private double totalPrice;

        /// <summary>
        /// TotalPrice can be set directly, but the next Medicine or MedicineCount assignment that
        /// has a medicine overwrites it.
        /// </summary>
        public double TotalPrice
        {
            get { return totalPrice; }
            set { 
                totalPrice = value;
                RaisePropertyChanged("TotalPrice");
            }
        }

        /// <summary>
        /// 收费情况：有数据库绑定
        /// </summary>
        private string prescriptionState = "未收费";

        /// <summary>
        /// Each detail line keeps its own charge state, starting at 未收费, separate from the
        /// PrescriptionInfoModel state.
        /// </summary>
        public string PrescriptionState
        {
            get { return prescriptionState; }
            set
            {
                prescriptionState = value;
                RaisePropertyChanged("PrescriptionState");
            }
        }

        private void SetTotalPrice()
        {
            // DefaultSalePrice 12.5 and MedicineCount 3 give 37.5. This runs only from the two
            // setters, so a later change to the medicine's DefaultSalePrice is not reflected until
            // one of them is set again.
            if (Medicine != null)
                TotalPrice = Medicine.DefaultSalePrice * MedicineCount;
        }
    }

    /// <summary>
    /// 保存处方信息，但是也保存着药品明细
    /// </summary>
    class PrescriptionInfoModel : CustomModelBase
    {
        private double _prescriptionID;

        public double PrescriptionID
        {
            get { return _prescriptionID; }
            set { 
                _prescriptionID = value;
                RaisePropertyChanged("PrescriptionID");
            }
        }

        private string prescriptionDatetimeStr = string.Empty;

        public string PrescriptionDatetimeStr
        {
            get { return prescriptionDatetimeStr; }
            set { 
                prescriptionDatetimeStr = value;
                RaisePropertyChanged("PrescriptionDatetimeStr");
            }
        }

        private double totalPrice;

        /// <summary>
        /// This TotalPrice is stored on its own and is not summed from DetailList, so callers must
        /// keep it consistent with the detail lines.
        /// </summary>
        public double TotalPrice
        {
            get { return totalPrice; }
            set { 
                totalPrice = value;
                RaisePropertyChanged("TotalPrice");
            }
        }

        private ObservableCollection<PrescriptionDetailModel> detailList;

        /// <summary>
        /// DetailList starts null and must be assigned before items can be added. Replacing it
        /// raises DetailList, while changes inside the collection are reported by the
        /// ObservableCollection itself.
        /// </summary>
        public ObservableCollection<PrescriptionDetailModel> DetailList
        {
            get { return detailList; }
            set { 
                detailList = value;
                RaisePropertyChanged("DetailList");
            }
        }

        /// <summary>
        /// 收费情况：有数据库绑定，
        /// </summary>
        private string prescriptionState="未收费";

        /// <summary>
        /// Starts as 未收费; any string is accepted.
        /// </summary>
        public string PrescriptionState
        {
            get { return prescriptionState; }
            set
            {
                prescriptionState = value;
                RaisePropertyChanged("PrescriptionState");
            }
        }
        
        private EmployeeModel doctor;

        public EmployeeModel Doctor
        {
            get { return doctor; }
            set { 
                doctor = value;
                RaisePropertyChanged("Doctor");
            }
        }
    }
}
