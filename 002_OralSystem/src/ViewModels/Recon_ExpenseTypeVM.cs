/*
 * Shows expense statistics grouped by type for the inherited StartTime and EndTime. The data is
 * loaded at construction and replaced on each query.
 */
using OralSystem.Models;
using OralSystem.Helpers;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using MVVM.ViewBaseHelper;
using MVVM.Commands;
using System.Windows;

namespace OralSystem.ViewModels
{
    public class Recon_ExpenseTypeVM : BaseSatisticsVM 
    {
        #region variale
        private ObservableCollection<ExpendModel> _infoList;

        public ObservableCollection<ExpendModel> InfoList
        {
            get
            {
                return _infoList;
            }
            set
            {
                _infoList = value;
                RaisePropertyChanged("InfoList");
            }
        }
        #endregion

        public Recon_ExpenseTypeVM()
        {
            //如果有导出权限，显示导出按钮
            CanExportExccel = AuthorityHelper.ValidateAuthorityNoPrompt("导出统计的Excel");
            // This load uses the inherited date bounds as they stand at construction; this class
            // sets no defaults of its own.
            InfoList = ExpendHelper.QueryStatisticsByType(StartTime,EndTime);
        }
        protected override void QueryCommandCallback(Window obj)
        {
            // The base callback runs before the reload.
            base.QueryCommandCallback(obj);
            InfoList = ExpendHelper.QueryStatisticsByType(StartTime, EndTime);
        }


    }
}
