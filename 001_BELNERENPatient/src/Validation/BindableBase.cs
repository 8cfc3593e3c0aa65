/*
 * Base for bindable objects whose SetProperty stores a new value and raises PropertyChanged only
 * when it differs by Equals, returning whether it changed; the name defaults to the calling
 * member.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BELNEREN.Patient.Validation
{
    public class BindableBase : BindableObject
    {
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
                return false;

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
