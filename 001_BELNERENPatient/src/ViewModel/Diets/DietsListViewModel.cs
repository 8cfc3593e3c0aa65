/*
 * Loads diets from IDietService as soon as it is built and wraps each one in a
 * DietsListTemplateViewModel. It keeps two lists: FullList, an unfiltered snapshot, and Diets, the
 * bound collection. Setting SearchedText rebuilds Diets from FullList by diet name. Selecting an
 * item starts its download without keeping the selection, and IsHelperVisible reports whether the
 * load produced no rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Diets
{
    public class DietsListViewModel : BaseViewModel
    {
        private readonly IDietService dietService;
        private RelayCommand _goBackCommand;
        private RelayCommand _searchCommand;
        /// <summary>
        /// Filled once after loading and left unchanged by searching, so each search starts from
        /// the full set rather than from the previous result.
        /// </summary>
        public List<DietsListTemplateViewModel> FullList;
        private ObservableCollection<DietsListTemplateViewModel> _diets;
        private DietsListTemplateViewModel _dietSelected;
        private bool _isHelperVisible;
        private string _searchedText;

        public DietsListViewModel(IDeviceService deviceService,
                                  INavigationService navigationService,
                                  IUserDialogs userDialogs,
                                  IDietService dietService)
            : base(deviceService, navigationService, userDialogs)
        {
            this.dietService = dietService;
            // OnPrepareView is async void, so the constructor returns before the diets arrive;
            // Diets is assigned later and bindings update through property change.
            OnPrepareView();
        }

        #region Public properties
        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        [ExcludeFromCoverage]
        public RelayCommand SearchCommand => _searchCommand ?? (_searchCommand = new RelayCommand(ExecuteSearchCommand));

        #endregion

        #region Diet download
        private async void DownloadDiet(Models.APIModels.DietDto diet)
        {
            await dietService.DownloadDiet(diet);
        }

        #endregion

        #region Private functions
        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }

        /// <summary>
        /// Case-insensitive substring match on each diet's FullName; for example "keto" keeps a
        /// diet named "Dieta Keto". Until loading finishes FullList is null and nothing happens. If
        /// a name or the search text is null, the exception is logged and the full list is shown
        /// instead.
        /// </summary>
        private void ExecuteSearchCommand()
        {
            try
            {
                if (FullList != null)
                {
                    Diets = new ObservableCollection<DietsListTemplateViewModel>(FullList.Where(s => s.Diet.FullName.ToLower().Contains(SearchedText.ToLower())));
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
                Diets = new ObservableCollection<DietsListTemplateViewModel>(FullList);
            }
        }

        async private void OnPrepareView()
        {
            try
            {
                // The setter runs the search while FullList is still null, so this only resets the
                // text.
                SearchedText = string.Empty;
                using (UserDialogs.Loading())
                {
                    var dietsResponse = await dietService.GetUserDiets();
                    // An empty collection is assigned even when the response or its content is
                    // missing, so the count check below has a list to read.
                    Diets = new ObservableCollection<DietsListTemplateViewModel>();
                    if (dietsResponse != null && dietsResponse.Data != null && dietsResponse.Data.content != null)
                    {
                        foreach (var diet in dietsResponse.Data.content)
                        {
                            Diets.Add(new DietsListTemplateViewModel(DeviceService, NavigationService, UserDialogs, dietService) { Diet = diet });
                        }
                    }
                    // ToList copies the current rows, so FullList keeps them after Diets is
                    // replaced by a filtered collection.
                    FullList = Diets.ToList();
                }
                if (Diets.Count == 0)
                {
                    IsHelperVisible = true;
                }
                else
                {
                    IsHelperVisible = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
            RaisePropertyChanged(() => Diets);
        }
        #endregion


        [ExcludeFromCoverage]
        public ObservableCollection<DietsListTemplateViewModel> Diets { get => _diets; set { _diets = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public DietsListTemplateViewModel DietSelected
        {
            get => _dietSelected;
            set
            {
                // The backing field stays null so no row remains selected; raising the change
                // clears the view's selection, and the same diet can be tapped again.
                _dietSelected = null;
                if (value != null)
                {
                    DownloadDiet(value.Diet);
                }
                RaisePropertyChanged();
            }
        }
        [ExcludeFromCoverage]
        public bool IsHelperVisible { get => _isHelperVisible; set { _isHelperVisible = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public string SearchedText { get => _searchedText; set { _searchedText = value; ExecuteSearchCommand(); RaisePropertyChanged(); } }
    }
}
