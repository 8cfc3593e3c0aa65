/*
 * Wraps one DietDto as a row of a diet list, exposing it for binding along with a command that
 * asks the injected IDietService to download it. DietsListViewModel creates one instance per diet
 * and assigns Diet right after construction.
 */
using System;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Diets
{

    public class DietsListTemplateViewModel : BaseViewModel
    {
        private DietDto diet;
        private RelayCommand downloadCommand;
        private readonly IDietService dietService;

        public DietsListTemplateViewModel(IDeviceService deviceService,
                                          INavigationService navigationService,
                                          IUserDialogs userDialogs,
                                          IDietService dietService)
            : base(deviceService, navigationService, userDialogs)
        {
            this.dietService = dietService;
        }

        [ExcludeFromCoverage]
        public DietDto Diet
        {
            get { return diet; }
            set
            {
                // Raising the change lets a row that was bound before Diet was assigned refresh
                // once the diet arrives.
                diet = value; RaisePropertyChanged();
            }
        }

        /// <summary>Every diet on the list can be downloaded, so its PDF icon is always shown.</summary>
        [ExcludeFromCoverage]
        public bool IsDownloadVisible => true;

        [ExcludeFromCoverage]
        public RelayCommand DownloadCommand { get { return downloadCommand ?? (downloadCommand = new RelayCommand(ExecuteDownloadCommand)); } }

        /// <summary>
        /// A row without a diet does nothing. DownloadDiet's returned task is not awaited here, so
        /// only exceptions thrown before it returns reach this catch, and they are dropped.
        /// </summary>
        private void ExecuteDownloadCommand()
        {
            try
            {
                if (Diet != null)
                {
                    dietService.DownloadDiet(Diet);
                }
            }
            catch (Exception) { }
        }

    }
}
