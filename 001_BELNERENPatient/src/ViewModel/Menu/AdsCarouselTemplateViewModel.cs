/*
 * Holds one ad banner for the dashboard carousel: an id, an image address and a redirect address,
 * plus a command. The ImageFileName setter stores a fixed banner base address followed by the
 * given value. As a result, the getter returns a full address rather than the name that was passed
 * in.
 */
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;

namespace BELNEREN.Patient.ViewModel.Menu
{
    public class AdsCarouselTemplateViewModel : BaseViewModel
    {
        private string _imageFileName;
        private string _redirectUrl;

        public AdsCarouselTemplateViewModel
        (
            IDeviceService deviceService,
            INavigationService navigationService,
            Acr.UserDialogs.IUserDialogs userDialogs
        ) : base(deviceService, navigationService, userDialogs)
        {
            RedirectToUrlCommand = new RelayCommand(RedirectToUrlMethod);
        }

        public int Id { get; set; }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public string ImageFileName
        {
            get => _imageFileName;

            set
            {
                // Example: setting "a.png" makes the getter return the base address followed by
                // "a.png". Setting null yields the base address alone, because interpolation
                // renders null as empty.
                _imageFileName = $"https://portal.example/assets/banners/{value}";
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public string RedirectUrl
        {
            get => _redirectUrl;

            set
            {
                _redirectUrl = value;
            }
        }

        private void RedirectToUrlMethod()
        {
        }

        public RelayCommand RedirectToUrlCommand { get; private set; }
    }
}
