/*
 * An empty MVVM Light view model with no state or commands.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace BELNEREN.Patient.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        public MainViewModel()
        {
        }
    }
}
