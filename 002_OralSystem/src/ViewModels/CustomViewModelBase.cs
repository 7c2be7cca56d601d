/*
 * Base for the app's view models, built on MVVM Light's ViewModelBase. It holds three bindable
 * flags and gives derived classes a SetMessage hook that is called during construction. It exports
 * a DataGrid to Excel when CanExportExccel allows it, and cleans the view model up when its view
 * unloads.
 */
using System;
using GalaSoft.MvvmLight;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using System.Windows.Controls;
using OralSystem.Helpers;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 自定义的ViewModelBase.
    /// </summary>
    public class CustomViewModelBase:ViewModelBase
    {
        private bool isAdd = false;
        public bool IsAdd 
        {
            get { return isAdd; }
            set 
            {
                isAdd = value;
                RaisePropertyChanged("IsAdd");
            }
        }

        private bool _isValidateEditExcute = false;
        public bool IsValidateEditExcute 
        {
            get { return _isValidateEditExcute; }
            set 
            {
                _isValidateEditExcute = value;
                RaisePropertyChanged("IsValidateEditExcute");
            }
        }

        private bool _isValidateScanExcute = false;
        public bool IsValidateScanExcute
        {
            get { return _isValidateScanExcute; }
            set
            {
                _isValidateScanExcute = value;
                RaisePropertyChanged("IsValidateScanExcute");
            }
        }

        public CustomViewModelBase()
            : base()
        {
            // SetMessage is virtual and runs inside the base constructor, so an override executes
            // before the derived constructor body; it sees the derived field initializers but not
            // values assigned in that body.
            SetMessage();
        }

        /// <summary>
        /// 设置消息.
        /// </summary>
        public virtual void SetMessage()
        { 
        }

        private bool _canExportExccel = true;
        /// <summary>
        /// 可以导出excel
        /// </summary>
        public bool CanExportExccel
        {
            get { return _canExportExccel; }
            // Plain property with no change notification, so changing it does not refresh
            // bindings; the export command reads it at run time.
            set { _canExportExccel = value; }
        }

        RelayCommand<DataGrid> _exportExccelCommand;
        public ICommand ExportExccelCommand
        {
            get
            {
                if (_exportExccelCommand == null)
                {
                    _exportExccelCommand = new RelayCommand<DataGrid>(ExportExccelCommandCallback);
                }

                return _exportExccelCommand;
            }
        }

        protected virtual void ExportExccelCommandCallback(DataGrid obj)
        {
            if (CanExportExccel == true)
            {
                // A null grid is ignored without a prompt.
                if (obj != null)
                {
                    string fileName = string.Empty;
                    if (obj.Tag != null)
                    {
                        fileName = obj.Tag.ToString();
                    }
                    // The file name is the grid's Tag text followed by today's date as eight
                    // digits: a Tag of "Stock" gives Stock plus yyyyMMdd, and with no Tag only the
                    // date remains.
                    fileName = fileName + DateTime.Now.ToString("yyyyMMdd");
                    ExcelHelper.ExportExcel(obj, fileName);
                }
            }
            else 
            {
                AppPromptHelper.PromptWithNoAuthority();
            }

        }




        RelayCommand<object> _unLoadedCommand;
        public ICommand UnLoadedCommand
        {
            get
            {
                if (_unLoadedCommand == null)
                {
                    _unLoadedCommand = new RelayCommand<object>(UnLoadedCommandCallback);
                }

                return _unLoadedCommand;
            }
        }

        protected virtual void UnLoadedCommandCallback(object obj)
        {
            // MVVM Light's Cleanup unregisters this view model from its messenger, so messages
            // registered through it stop arriving after unload.
            Cleanup();
        }
    }
}
