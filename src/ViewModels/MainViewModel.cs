using KosherPhoneBurner.Utilities;
using System.ComponentModel;

namespace KosherPhoneBurner.ViewModels
{
    public class MainViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool _paymentSuccessful;
        public bool PaymentSuccessful
        {
            get => _paymentSuccessful;

            set
            {
                _paymentSuccessful = value;
                OnPropertyChanged(nameof(PaymentSuccessful));
            }
        }

        private bool _burningSuccessful;
        public bool BurningSuccessful
        {
            get => _burningSuccessful;

            set
            {
                _burningSuccessful = value;
                OnPropertyChanged(nameof(BurningSuccessful));
            }
        }
    }
}
