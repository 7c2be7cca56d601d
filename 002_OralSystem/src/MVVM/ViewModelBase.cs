/*
 * Gives view models property change events and one static service registry that all of them share.
 * The static constructor fills that registry with the dialog service before any ViewModelBase
 * member is first used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MVVM.Interfaces;

namespace MVVM
{
    /// <summary>
    /// Base of the workspace view models: property change notification and the shared services.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        private static readonly ServiceProvider serviceProvider = new ServiceProvider();

        static ViewModelBase()
        {
            serviceProvider.RegisterService<IUIVisualizerService>(new UIVisualizerService());
        }

        public static ServiceProvider ServiceProvider
        {
            get { return serviceProvider; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Reads the shared registry, so a service registered anywhere is seen by every view model;
        /// an unregistered type yields default(T), which is null for interfaces.
        /// </summary>
        public T GetService<T>()
        {
            return ServiceProvider.GetService<T>();
        }
    }

    /// <summary>
    /// Type → instance registry of the services the view models share.
    /// </summary>
    public class ServiceProvider
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>
        /// Keys on the type argument T, not on the object's own type, so a service is found only
        /// under the type it was registered as; registering again replaces it.
        /// </summary>
        public void RegisterService<T>(T service)
        {
            services[typeof(T)] = service;
        }

        public T GetService<T>()
        {
            object service;
            return services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
        }
    }
}
