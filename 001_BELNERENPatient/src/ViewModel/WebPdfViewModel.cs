/*
 * Holds the address of a PDF for a web view; Url is set when navigation parameters arrive or on
 * refresh, and each assignment raises a property notification for the bound view.
 */
using System.Net.Http;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.Helpers;
using Acr.UserDialogs;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Command;

namespace BELNEREN.Patient.ViewModel
{
    public class WebPdfViewModel : BaseViewModel
    {
        string _url;
        public WebPdfViewModel(IDeviceService deviceService, INavigationService navigationService, IUserDialogs userDialogs) : base(deviceService, navigationService, userDialogs)
        {
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public string Url {
            get {
                return _url;
            }
            set {
                _url = value;
                RaisePropertyChanged("Url");
            }
        }


        /// <summary>
        /// Both this and RefreshPdf only assign Url, and assigning the same address again still
        /// raises the change event.
        /// </summary>
        public void OnParametersArrived(string url)
        {
            Url = url;
        }

        public void RefreshPdf(string url)
        {
            Url = url;
        }

      }
}
