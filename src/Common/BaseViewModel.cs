using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WeltaRel.Common
{
    /// <summary>
    /// Raises PropertyChanged for the view's bindings; without a name, the caller's own property
    /// is the one reported.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
