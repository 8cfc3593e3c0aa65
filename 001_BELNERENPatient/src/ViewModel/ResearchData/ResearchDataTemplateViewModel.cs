/*
 * Wraps one Document for a list row, together with its kind and whether a download can be offered.
 * The download flag is derived from the document's path each time Research is set, so callers set
 * Research and not IsDownloadVisible.
 */
using Acr.UserDialogs;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.ResearchData
{
    public class ResearchDataTemplateViewModel : BaseViewModel
    {
        /// <summary>
        /// A field with no change notification; the list view model sets it in an object
        /// initializer, and later changes are not sent to the view.
        /// </summary>
        public DocumentType DocumentType;
        private bool _isDownloadVisible;
        private Document _research;

        public ResearchDataTemplateViewModel(IDeviceService deviceService, INavigationService navigationService, IUserDialogs userDialogs)
            : base(deviceService, navigationService, userDialogs)
        {
        }

        [ExcludeFromCoverage]
        public bool IsDownloadVisible
        {
            get
            {
                return _isDownloadVisible;
            }
            set
            {
                _isDownloadVisible = value;
                RaisePropertyChanged(() => IsDownloadVisible);
            }
        }

        [ExcludeFromCoverage]
        public Document Research
        {
            get
            {
                return _research;

            }
            set
            {
                _research = value;
                // The value must be non-null because path is read at once. A document with a null
                // path hides the download, and IsDownloadVisible is notified before Research
                // itself.
                IsDownloadVisible = value.path != null;
                RaisePropertyChanged(() => Research);
            }
        }
    }
}
