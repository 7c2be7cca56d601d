/*
 * Adds three DataGrid commands to the CRUD base. Each command is created lazily as a RelayCommand
 * that forwards its parameter to a virtual callback. The loaded callback adds line numbers to the
 * grid by default, and the lost-focus and loading-row callbacks are empty hooks for subclasses to
 * override.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    public class BaseDataGridCommandVM : BaseCommandVM_CRUD
    {
        #region DataGridLoadingRowCommand
        private RelayCommand<object> _dataGridLoadingRowCommand;
        public ICommand DataGridLoadingRowCommand
        {
            get
            {
                // Built once and then reused, so the view always binds to the same instance.
                if (_dataGridLoadingRowCommand == null) _dataGridLoadingRowCommand = new RelayCommand<object>(DataGridLoadingRowCommandCallback);
                return _dataGridLoadingRowCommand;
            }
        }
        #endregion

        #region DataGridLoadedCommand
        private RelayCommand<object> _dataGridLoadedCommandCommand;
        public ICommand DataGridLoadedCommand
        {
            get
            {
                if (_dataGridLoadedCommandCommand == null) _dataGridLoadedCommandCommand = new RelayCommand<object>(DataGridLoadedCommandCallback);
                return _dataGridLoadedCommandCommand;
            }
        }
        /// <summary>
        /// An override that doesn't call the base method loses the line numbers.
        /// </summary>
        protected virtual void DataGridLoadedCommandCallback(object obj)
        {
            DataGridHelper.CreateLineNumber(obj);
        }
        #endregion

        #region LostFocusCommand

        private RelayCommand<object> _lostFocusCommand;
        public ICommand DataGridLostFocusCommand
        {
            get
            {
                if (null == _lostFocusCommand)
                {
                    _lostFocusCommand = new RelayCommand<object>(LostFocusCommandCallback);
                }
                return _lostFocusCommand;
            }
        }

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        protected virtual void LostFocusCommandCallback(object obj)
        {
        }
        #endregion

        /// <summary>
        /// Empty hook; the loading-row command reaches a subclass only through an override.
        /// </summary>
        protected virtual void DataGridLoadingRowCommandCallback(object obj)
        {
        }
    }
}
