/*
 * Holds a bindable address, first set by the constructor. The setter hands the field, the new
 * value and the property's expression to ChangeAndNotify together with the PropertyChanged
 * handlers.
 */
using System.ComponentModel;

namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// The address that a MainView's browser loads.
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged
    {
        private string address;

        public MainViewModel(string url)
        {
            address = url;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Address
        {
            get { return address; }
            set { PropertyChanged.ChangeAndNotify(ref address, value, () => Address); }
        }
    }
}
