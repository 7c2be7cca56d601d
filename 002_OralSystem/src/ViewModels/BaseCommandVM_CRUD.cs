/*
 * Base view model for list screens that exposes query, save, add, edit, delete, delete-all and
 * print commands. Each command is created on its first read and reused afterwards. It forwards its
 * parameter to a protected virtual callback that does nothing here, so a screen overrides only the
 * callbacks it needs. NeedSave is a bindable flag with no logic attached in this class.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;


namespace OralSystem.ViewModels
{
    /// <summary>
    /// 基本增删改查操作视图模型
    /// </summary>
    public class BaseCommandVM_CRUD : CustomViewModelBase
    {
        /// <summary>
        /// 需要点击保存按钮
        /// </summary>
        private bool _needSave = false;
        public bool NeedSave
        {
            get { return _needSave; }
            set
            {
                // There is no equality check, so every assignment raises the notification, even
                // with the same value.
                _needSave = value;
                RaisePropertyChanged("NeedSave");
            }
        }
               

        RelayCommand<Window> _queryCommand;
        public ICommand QueryCommand
        {
            get
            {
                // Created lazily so that bindings reading the property repeatedly get the same
                // command instance; no can-execute predicate is given, so every command here is
                // always enabled.
                if (_queryCommand == null)
                {
                    _queryCommand = new RelayCommand<Window>(QueryCommandCallback);
                }

                return _queryCommand;
            }
        }

        RelayCommand<FrameworkElement> saveCommand;
        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    saveCommand = new RelayCommand<FrameworkElement>(SaveCommandCallback);
                }

                return saveCommand;
            }
        }

        RelayCommand addCommand;
        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null)
                {
                    // Add takes no parameter, so any command parameter given in XAML is ignored.
                    addCommand = new RelayCommand(AddCommandCallback);

                }
                return addCommand;
            }
        }

        RelayCommand<object> editCommand;
        public ICommand EditCommand
        {
            get
            {
                if (editCommand == null)
                {
                    editCommand = new RelayCommand<object>(EditCommandCallback);
                }

                return editCommand;
            }
        }

        RelayCommand<object> deleteCommand;
        public ICommand DeleteCommand
        {
            get
            {
                if (deleteCommand == null)
                {
                    deleteCommand = new RelayCommand<object>(DeleteCommandCallback);
                }
                return deleteCommand;
            }
        }
        RelayCommand<object> deleteAllCommand;
        public ICommand DeleteAllCommand
        {
            get
            {
                if (deleteAllCommand == null)
                {
                    deleteAllCommand = new RelayCommand<object>(DeleteAllCommandCallback);
                }
                return deleteAllCommand;
            }
        }

        RelayCommand<object> _printCommand;
        public ICommand PrintCommand
        {
            get
            {
                if (_printCommand == null)
                {
                    _printCommand = new RelayCommand<object>(PrintCommandCallback);
                }

                return _printCommand;
            }
        }

        /// <summary>
        /// Query receives a Window, save a FrameworkElement, add no parameter, and the others an
        /// untyped object, as fixed by each command's type argument.
        /// </summary>
        protected virtual void QueryCommandCallback(Window obj)
        {
        }
        protected virtual void AddCommandCallback()
        {
        }
        protected virtual void DeleteCommandCallback(object obj)
        {
        }
        protected virtual void DeleteAllCommandCallback(object obj)
        {
        }
        protected virtual void SaveCommandCallback(FrameworkElement obj)
        {
        }
        protected virtual void EditCommandCallback(object obj)
        {
        }
        protected virtual void PrintCommandCallback(object obj)
        {
        }      
    }
}
