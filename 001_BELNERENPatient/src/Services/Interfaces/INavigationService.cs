using BELNEREN.Patient.Helpers;
using System;
using Xamarin.Forms;

namespace BELNEREN.Patient.Services.Interfaces {
    /// <summary>
    /// Page navigation keyed by AppPages; each key must be mapped to a page type with Configure
    /// before it is used.
    /// </summary>
    public interface INavigationService {
        string CurrentPageKey { get; }

        /// <summary>
        /// Registers the page type created when navigating to this key.
        /// </summary>
        void Configure(AppPages page, Type pageType);

        void GoBack();

        void GoForward(AppPages page);

        void GoToRoot();

        /// <summary>
        /// Sets the root NavigationPage; this must be called before any navigation method.
        /// </summary>
        void Initialize(NavigationPage navigation);

        /// <summary>
        /// Navigates to the page and clears the existing stack so back navigation cannot return to
        /// earlier pages.
        /// </summary>
        void NavigateAndClear(AppPages pageToNavigate);

        void NavigateTo(AppPages pageType, object parameter = null);

        /// <summary>
        /// Navigates to without stack.
        /// </summary>
        void NavigateToWithoutStack(AppPages pageKey, object parameter = null);

        /// <summary>
        /// Pops the modal from the navigation stack.
        /// </summary>
        void PopModal();

        /// <summary>
        /// Pushes the asynchornously the model on current page.
        /// </summary>
        void PushAsyncOnCurrent(AppPages pageType, object parameter = null);

        /// <summary>
        /// Removes the page on the navigation stack of the app.
        /// </summary>
        void RemovePageBetween();
    }
}
