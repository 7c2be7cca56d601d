/*
 * Holds a bindable list of type settings and calls the virtual InitDataSource from its
 * constructor. A derived override therefore runs before the derived constructor body, although
 * derived field initializers have already run.
 */
using OralSystem.Models;
using System.Collections.ObjectModel;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 诊疗项目配置
    /// </summary>
    public class BaseTypeSettingVM2 : BaseDataGridCommandVM
    {
        #region Property
        private ObservableCollection<BaseTypeModel> infoList = new ObservableCollection<BaseTypeModel>();
        public ObservableCollection<BaseTypeModel> InfoList
        {
            get { return infoList; }
            set
            {
                infoList = value;
                this.RaisePropertyChanged("InfoList");
            }
        }
        #endregion

        public BaseTypeSettingVM2()
        {
            // Dispatches to the most derived override during construction.
            InitDataSource();
        }

        protected virtual void InitDataSource()
        {

        }
    }
}
