/*
 * Serves as the base for small type-list editor dialogs. It exposes InfoList and three commands
 * whose callbacks are empty virtual hooks for subclasses to fill in. Each command is built on
 * first read and then reused. SaveCommand hands its Window parameter to the callback, and
 * DeleteCommand hands over its parameter as object. The constructor's InitDataSource is private
 * and empty, so a subclass must fill InfoList in its own constructor.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using System.Windows.Input;
using System.Windows;
using OralSystem.Models;
using MVVM.ViewBaseHelper;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using MVVM.Commands;

namespace OralSystem.ViewModels
{
    public class BaseTypeSettingVM : ViewModelBase
    {
        private DelegateCommand<Window> saveCommand;
        private DelegateCommand addCommand;
        private DelegateCommand<object> deleteCommand;

        /// <summary>
        /// Items are typed as BaseTypeModel so that one grid binding can hold any subclass's item
        /// type; subclasses cast the items back when they save them.
        /// </summary>
        private ObservableCollection<BaseTypeModel> infoList = new ObservableCollection<BaseTypeModel>();

        public ObservableCollection<BaseTypeModel> InfoList
        {
            get
            {
                return infoList;
            }
            set
            {
                infoList = value;
                // Replacing the whole collection raises a change notice, so a subclass can swap in
                // a new list after construction.
                RaisePropertyChanged("InfoList");
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    // The generic parameter means the command passes its parameter on typed as
                    // Window.
                    saveCommand = new DelegateCommand<Window>(SaveCommandCallback);
                }
                return saveCommand;
            }
        }

        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null)
                {
                    addCommand = new DelegateCommand(AddCommandCallback);
                }
                return addCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                if (deleteCommand == null)
                {
                    // The parameter stays untyped here, and each subclass casts it to its own item
                    // type.
                    deleteCommand = new DelegateCommand<object>(DeleteCommandCallback);
                }
                return deleteCommand;
            }
        }


        protected virtual void AddCommandCallback()
        {
        }

        protected virtual void DeleteCommandCallback(object obj)
        {
        }

        protected virtual void SaveCommandCallback(Window obj)
        {
        }

        public BaseTypeSettingVM()
        {
            InitDataSource();
        }
        private void InitDataSource()
        {
        }

        /// <summary>
        /// This method is not virtual and has an empty body, so nothing registers messages through
        /// this base class.
        /// </summary>
        public void SetMessage()
        {
        }


    }
}
