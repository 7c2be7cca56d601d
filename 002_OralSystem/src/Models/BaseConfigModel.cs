/*
 * Holds one configuration entry (code, selection number, name, price, type, unit) as a bindable
 * model and keeps NameLogogram derived from ModelName. Every setter raises PropertyChanged through
 * the ObservableObject base reached via CustomModelBase, so bound views refresh. Most setters skip
 * the notification when the new value equals the old one, but ModelNum raises it on every
 * assignment. Setting ModelName first recomputes NameLogogram and only then announces ModelName,
 * so listeners already see the derived value updated.
 */
using OralSystem.Helpers;

namespace OralSystem.Models
{
    /// <summary>
    /// 基础配置
    /// </summary>
    public class BaseConfigModel : CustomModelBase
    {
        private double _modelID;
        /// <summary>
        /// 基础配置编码
        /// </summary>
        public double ModelID
        {
            get
            {
                return _modelID;
            }
            set
            {
                if (_modelID != value)
                {
                    _modelID = value;
                    RaisePropertyChanged("ModelID");
                }
            }
        }

        private int _modelNum;
        /// <summary>
        /// 基础配置Num选中标识
        /// </summary>
        public int ModelNum
        {
            get
            {
                return _modelNum;
            }
            set
            {
                // No equality check here: assigning the current value again still raises ModelNum,
                // so a view bound to it refreshes on every write.
                _modelNum = value;
                RaisePropertyChanged("ModelNum");
            }
        }

        private string _modelName;
        /// <summary>
        /// 基础配置名称
        /// </summary>
        public string ModelName
        {
            get
            {
                return _modelName;
            }
            set
            {
                if (_modelName != value)
                {
                    _modelName = value;

                    // Runs before the ModelName notification, so handlers of that notification
                    // already find the matching NameLogogram. NameLogogram raises its own
                    // notification only if its value differs.
                    SetNameLogogram();

                    RaisePropertyChanged("ModelName");
                }
            }
        }

        private string _nameLogogram;
        /// <summary>
        /// 基础配置名称简拼
        /// </summary>
        public string NameLogogram
        {
            get
            {
                return _nameLogogram;
            }
            set
            {
                if (_nameLogogram != value)
                {
                    _nameLogogram = value;
                    RaisePropertyChanged("NameLogogram");
                }
            }
        }

        private double _modelPrice;
        /// <summary>
        /// 基础配置价格
        /// </summary>
        public double ModelPrice
        {
            get
            {
                return _modelPrice;
            }
            set
            {
                if (_modelPrice != value)
                {
                    _modelPrice = value;
                    RaisePropertyChanged("ModelPrice");
                }
            }
        }

        private string _modelType;
        /// <summary>
        /// 基础配置类型
        /// </summary>
        public string ModelType
        {
            get
            {
                return _modelType;
            }
            set
            {
                if (_modelType != value)
                {
                    _modelType = value;
                    RaisePropertyChanged("ModelType");
                }
            }
        }

        private string _modelUnit;
        /// <summary>
        /// 基础配置单位
        /// </summary>
        public string ModelUnit
        {
            get
            {
                return _modelUnit;
            }
            set
            {
                if (_modelUnit != value)
                {
                    _modelUnit = value;
                    RaisePropertyChanged("ModelUnit");
                }
            }
        }

        private void SetNameLogogram()
        {
            // The ModelName setter is the only caller, since the method is private and the class
            // is not partial. Writing through the NameLogogram property rather than its field
            // makes the change visible to bindings.
            NameLogogram = ChangeWordEncodeHelper.GetFirstPY(ModelName);
        }
    }
}
