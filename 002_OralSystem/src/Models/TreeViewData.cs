/*
 * Backs one node of a tree view: a header, a count and an expanded flag, plus three observable
 * lists of patients, treatment entries and reservations. All three lists exist from construction.
 * Each property setter raises PropertyChanged with its name whether or not the value changed.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;


namespace OralSystem.Models
{
    public class TreeViewData : INotifyPropertyChanged
    {
        private string header;
        /// <summary>
        /// Count is stored on its own and is not derived from any of the lists.
        /// </summary>
        private int count;
        private bool _isExpend;
        private ObservableCollection<PatientModel> patientList;
        private ObservableCollection<TreatmentInfoModel> _treatInfoList ;
        /// <summary>
        /// The reservation list is created in its field initializer, while the other two lists are
        /// created in the constructor.
        /// </summary>
        private ObservableCollection<Reservation_Model> _reservation_ModelList = new ObservableCollection<Reservation_Model>();

        /// <summary>
        /// 不选择医生时，Header是哪个医生，则patientList是该医生的
        /// </summary>
        public TreeViewData()
        {
            // The lists are assigned through the setters, so PropertyChanged is raised here too,
            // although no handler can be attached yet during construction.
            this.PatientList = new ObservableCollection<PatientModel>();
            //将当前段内容面板储存的是以治疗信息条目为模型的数据模型
            this.TreatInfoList = new ObservableCollection<TreatmentInfoModel>();
        }

        public string Header { get { return header; } set { header = value; OnPropertyChanged("Header"); } }
        public int Count { get { return count; } set { count = value; OnPropertyChanged("Count"); } }
        public bool IsExpend { get { return _isExpend; } set { _isExpend = value; OnPropertyChanged("IsExpend"); } }

        /// <summary>
        /// 从药品模板面板，已经医生面板传来的PatientList对象，与当前病人治疗已有的病人列表进行比对.
        /// 这里包含实时预约表格数据
        /// </summary>
        public ObservableCollection<PatientModel> PatientList 
        {
            get { return patientList; }
            set
            {
                // Replacing the list raises PatientList; changes inside the collection are
                // reported only by the collection itself. A null assignment is accepted.
                patientList = value;
                OnPropertyChanged("PatientList");
            }
        }

        /// <summary>
        /// 当前段内容面板储存的是以治疗信息条目为模型的数据模型，
        /// 可以用来保存到历史记录，并已有方法实现拷贝
        /// </summary>
        public ObservableCollection<TreatmentInfoModel> TreatInfoList 
        {
            get { return _treatInfoList; }
            set 
            {
                _treatInfoList = value;
                OnPropertyChanged("TreatInfoList");
            }
        }

        public ObservableCollection<Reservation_Model> Reservation_ModelList
        {
            get { return _reservation_ModelList; }
            set 
            {
                _reservation_ModelList = value;
                OnPropertyChanged("Reservation_ModelList");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;    //可通知属性值修改
        /// <summary>
        /// Handlers are invoked only when attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                //触发PropertyChanged事件，在客户端进行事件处理，对有指定绑定的控件进行更新
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
