using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace dordaNor.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value, nameof(IsBusy)); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value, nameof(Title)); }
        }

        public bool IsLogged { get; set; }
        public string LoggedUserData { get; set; }

        /// <summary>
        /// Stores the value and notifies; returns false, without notifying, when it is unchanged.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Runs the action (an alert) on the main thread, once the code that asked for it has
        /// finished; nothing waits for it.
        /// </summary>
        protected void Create(Func<CancellationToken?, Task> action)
        {
            Device.BeginInvokeOnMainThread(async () => await action(null));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
