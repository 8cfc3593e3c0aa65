/*
 * Abstract MvvmLight ViewModelBase that receives the device, navigation and dialog services
 * through its constructor and keeps them in protected readonly fields, so every derived view model
 * reaches the platform through these interfaces.
 */
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight;
using Acr.UserDialogs;

namespace BELNEREN.Patient
{
    public abstract class BaseViewModel : ViewModelBase
    {
        #region Constant Fields

        protected readonly IDeviceService DeviceService;
        protected readonly INavigationService NavigationService;
        protected readonly IUserDialogs UserDialogs;

        #endregion

        #region Constructors

        protected BaseViewModel(IDeviceService deviceService, INavigationService navigationService, IUserDialogs userDialogs)
        {
            DeviceService = deviceService;
            NavigationService = navigationService;
            UserDialogs = userDialogs;
        }

        #endregion

    }
}
