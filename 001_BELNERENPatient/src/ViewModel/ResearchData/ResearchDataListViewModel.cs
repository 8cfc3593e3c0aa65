/*
 * Shows three lists of the patient's documents, tagged Research, RTG and USG, filters them by a
 * search text and starts downloads. For each kind, a full list is filled by its Get method and a
 * filtered copy is bound to the view. A search rebuilds only the copies from the full lists, so
 * filtering never drops items from the full lists. Setting SearchedText runs the search at once,
 * and SearchCommand runs the same routine. OnPrepareView, started from the constructor and again
 * by RefreshState, reads the account details to decide whether the header text is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.ResearchData
{
    public class ResearchDataListViewModel : BaseViewModel
    {
        private readonly ILoginService _loginService;
        private readonly IMedicalResearchService _medicalResearchService;
        private readonly ISettingService _settingService;
        /// <summary>
        /// Full, unfiltered lists; the constructor sets them empty so that a search before any Get
        /// call filters an empty list instead of throwing on null.
        /// </summary>
        private IList<ResearchDataTemplateViewModel> _allResearches;
        private IList<ResearchDataTemplateViewModel> _allRtGs;
        private IList<ResearchDataTemplateViewModel> _allUsGs;
        private bool _headerTextVisibility;
        /// <summary>
        /// The visible lists bound to the view stay null until a Get method or a search assigns
        /// them.
        /// </summary>
        private List<ResearchDataTemplateViewModel> _researches;
        private List<ResearchDataTemplateViewModel> _rtgs;
        private string _searchedText;
        private List<ResearchDataTemplateViewModel> _usgs;
        private RelayCommand _goBackCommand;
        private RelayCommand _searchCommand;

        public ResearchDataListViewModel(IDeviceService deviceService,
                                         INavigationService navigationService,
                                         IUserDialogs userDialogs,
                                         ISettingService settingService,
                                         IMedicalResearchService medicalResearchService,
                                         ILoginService loginService)
            : base(deviceService, navigationService, userDialogs)
        {
            _loginService = loginService;
            _medicalResearchService = medicalResearchService;
            _settingService = settingService;

            _allResearches = new List<ResearchDataTemplateViewModel>();
            _allRtGs = new List<ResearchDataTemplateViewModel>();
            _allUsGs = new List<ResearchDataTemplateViewModel>();

            // OnPrepareView is async void, so the constructor returns before the account details
            // arrive; the document lists are not loaded here.
            OnPrepareView();
        }

        [ExcludeFromCoverage]
        public bool HeaderTextVisibility
        {
            get
            {
                return _headerTextVisibility;
            }
            set
            {
                _headerTextVisibility = value;
                RaisePropertyChanged(() => HeaderTextVisibility);
            }
        }

        [ExcludeFromCoverage]
        public List<ResearchDataTemplateViewModel> Researches
        {
            get
            {
                return _researches;
            }
            set
            {
                _researches = value;
                RaisePropertyChanged(() => Researches);
            }
        }

        [ExcludeFromCoverage]
        public List<ResearchDataTemplateViewModel> RTGs
        {
            get
            {
                return _rtgs;
            }
            set
            {
                _rtgs = value;
                RaisePropertyChanged(() => RTGs);
            }
        }

        [ExcludeFromCoverage]
        public string SearchedText
        {
            get
            {
                return _searchedText;
            }
            set
            {
                _searchedText = value;
                ExecuteSearchCommand();
                RaisePropertyChanged(() => SearchedText);
            }
        }

        [ExcludeFromCoverage]
        public List<ResearchDataTemplateViewModel> USGs
        {
            get
            {
                return _usgs;
            }
            set
            {
                _usgs = value;
                RaisePropertyChanged(() => USGs);
            }
        }

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand
        {
            get { return _goBackCommand ?? (_goBackCommand = new RelayCommand(ExecuteGoBackCommand)); }
        }

        [ExcludeFromCoverage]
        public RelayCommand SearchCommand
        {
            get { return _searchCommand ?? (_searchCommand = new RelayCommand(ExecuteSearchCommand)); }
        }

        /// <summary>
        /// Acts only when the item and its Document are non-null and IsDownloadVisible is true,
        /// which means the document has a path. The Research call below resolves to the private
        /// Document overload because its argument is a Document.
        /// </summary>
        public void DownloadResearch(ResearchDataTemplateViewModel research)
        {
            if (research != null && research.Research != null)
            {
                if (research.IsDownloadVisible)
                {
                    if (research.DocumentType == DocumentType.Research)
                    {
                        DownloadResearch(research.Research);
                    }
                    else if (research.DocumentType == DocumentType.RTG)
                    {
                        // For RTG the download starts in OnAction, after the user dismisses the
                        // notice, not at once.
                        UserDialogs.Alert(new AlertConfig
                        {
                            Message =
                                "W aplikacji mobilnej dostępny jest opis. Zdjęcia RTG wydawane są w pracowni RTG niezwłocznie po ich wykonaniu.",
                            OnAction = () => { DownloadRTG(research.Research); }
                        });
                    }
                    else if (research.DocumentType == DocumentType.USG)
                    {
                        DownloadUSG(research.Research);
                    }
                }
            }
        }

        public async Task GetResearches()
        {
            // A null response, Data or content gives an empty full list, so a failed call also
            // clears documents loaded earlier.
            Response<PageDto<Document>> response = await _medicalResearchService.GetPatientsMedicalResearch("", 0, 10000);
            if (response != null && response.Data != null && response.Data.content != null)
            {
                // Each Document becomes a row view model tagged Research; setting Research in the
                // initializer also sets IsDownloadVisible from the document's path.
                _allResearches = response.Data.content
                                           .Select(x => new ResearchDataTemplateViewModel(DeviceService,
                                                                                          NavigationService,
                                                                                          UserDialogs)
                                           {
                                               Research = x,
                                               DocumentType = DocumentType.Research
                                           })
                                           .ToList();
            }
            else
            {
                _allResearches = new List<ResearchDataTemplateViewModel>();
            }
            // The visible list is a fresh copy and starts unfiltered even if SearchedText holds a
            // text; the next search narrows it.
            Researches = new List<ResearchDataTemplateViewModel>(_allResearches);
        }

        public async Task GetRTGs()
        {
            // Same flow as GetResearches, with the RTG call and the RTG tag.
            Response<PageDto<Document>> response = await _medicalResearchService.GetPatientsRTGs("", 0, 10000);
            if (response != null && response.Data != null && response.Data.content != null)
            {
                _allRtGs = response.Data.content
                                   .Select(x => new ResearchDataTemplateViewModel(DeviceService,
                                                                                  NavigationService,
                                                                                  UserDialogs)
                                   {
                                       Research = x,
                                       DocumentType = DocumentType.RTG
                                   })
                                   .ToList();
            }
            else
            {
                _allRtGs = new List<ResearchDataTemplateViewModel>();
            }
            RTGs = new List<ResearchDataTemplateViewModel>(_allRtGs);
        }

        public async Task GetUSGs()
        {
            // Same flow as GetResearches, with the USG call and the USG tag.
            Response<PageDto<Document>> response = await _medicalResearchService.GetPatientsUSGs("", 0, 10000);
            if (response != null && response.Data != null && response.Data.content != null)
            {
                _allUsGs = response.Data.content
                                   .Select(x => new ResearchDataTemplateViewModel(DeviceService,
                                                                                  NavigationService,
                                                                                  UserDialogs)
                                   {
                                       Research = x,
                                       DocumentType = DocumentType.USG
                                   })
                                   .ToList();
            }
            else
            {
                _allUsGs = new List<ResearchDataTemplateViewModel>();
            }
            USGs = new List<ResearchDataTemplateViewModel>(_allUsGs);
        }

        /// <summary>
        /// Shows a loading dialog while the account details for the stored Pesel are read, then
        /// shows the header only when the account is not verified. Any exception, such as a null
        /// response or Data, is logged and leaves HeaderTextVisibility unchanged.
        /// </summary>
        public async void OnPrepareView()
        {
            try
            {
                using (UserDialogs.Loading())
                {
                    Response<UserResponse> response = await _loginService.GetAccountDetails(_settingService.Pesel);
                    HeaderTextVisibility = !response.Data.verified;
                }
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        /// <summary>
        /// Repeats only the account check; the document lists are not reloaded.
        /// </summary>
        public void RefreshState()
        {
            OnPrepareView();
        }

        /// <summary>
        /// async void wrappers, so the public DownloadResearch returns without waiting for the
        /// download to finish.
        /// </summary>
        private async void DownloadResearch(Document document)
        {
            await _medicalResearchService.DownloadResearch(document);
        }

        private async void DownloadRTG(Document document)
        {
            await _medicalResearchService.DownloadRTG(document);
        }

        private async void DownloadUSG(Document document)
        {
            await _medicalResearchService.DownloadUSG(document);
        }

        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }

        /// <summary>
        /// A null search text is treated as empty and lowercased once, then applied to all three
        /// lists.
        /// </summary>
        private void ExecuteSearchCommand()
        {
            string text = (SearchedText ?? "").ToLower();

            SearchInResearches(text);
            SearchInRTGs(text);
            SearchInUSGs(text);
        }

        /// <summary>
        /// Titles match regardless of case because both sides are lowercased, and dates match on
        /// their formatted text. With an empty text, every item with a title or a date is kept
        /// because Contains of an empty string is true, and items with both null drop out. Example:
        /// "10:15" keeps every document dated at 10:15, on any day.
        /// </summary>
        private void SearchInResearches(string text)
        {
            try
            {
                // A null title or a null date does not match. Format example: 2023-05-04 14:30
                // becomes "2023-05-04 14:30", on the 24-hour clock.
                Researches = new List<ResearchDataTemplateViewModel>(_allResearches.Where(x => x.Research.title?.ToLower().Contains(text) == true ||
                                                                                              x.Research.date?.ToString("yyyy-MM-dd HH:mm").Contains(text) == true));
            }
            catch (Exception e)
            {
                // Any error while filtering, such as an item with a null Research, is logged, and
                // the full list is shown unfiltered instead.
                LogHelper.AddError(e);
                Researches = new List<ResearchDataTemplateViewModel>(_allResearches);
            }
        }

        private void SearchInRTGs(string text)
        {
            try
            {
                // Same matching rules as SearchInResearches, over the full RTG list.
                RTGs = new List<ResearchDataTemplateViewModel>(_allRtGs.Where(x => x.Research.title?.ToLower().Contains(text) == true ||
                                                                                   x.Research.date?.ToString("yyyy-MM-dd HH:mm").Contains(text) == true));
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
                RTGs = new List<ResearchDataTemplateViewModel>(_allRtGs);
            }
        }

        private void SearchInUSGs(string text)
        {
            try
            {
                // Same matching rules as SearchInResearches, over the full USG list.
                USGs = new List<ResearchDataTemplateViewModel>(_allUsGs.Where(x => x.Research.title?.ToLower().Contains(text) == true ||
                                                                                   x.Research.date?.ToString("yyyy-MM-dd HH:mm").Contains(text) == true));
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
                USGs = new List<ResearchDataTemplateViewModel>(_allUsGs);
            }
        }
    }
}
