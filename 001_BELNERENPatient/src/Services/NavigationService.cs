/*
 * Keeps a registry from AppPages keys to page types and drives one NavigationPage with it.
 * Initialize must be called before any member except Configure, since they all dereference the
 * stored NavigationPage. Configure must register a key before NavigateTo, NavigateToWithoutStack
 * or PushAsyncOnCurrent can build its page; an unregistered key is silently ignored. Those three
 * create a fresh page by reflection, then NavigateTo pushes it on the NavigationPage stack while
 * the other two show it modally over the current page. The remaining members pop, pop to root,
 * trim the stack or report which key the top page belongs to.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;
using BELNEREN.Patient.Services.Interfaces;
using Acr.UserDialogs;
using BELNEREN.Patient.Helpers;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Services
{
    [ExcludeFromCoverage]
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Maps each key to the page type Configure registered for it; several keys may share one
        /// type. The dictionary also serves as the lock taken by the page-building members and
        /// CurrentPageKey.
        /// </summary>
        private readonly Dictionary<AppPages, Type> _pages = new Dictionary<AppPages, Type>();
        private NavigationPage _navigation;

        /// <summary>
        /// Looks up the runtime type of the page on top and returns the first registered key with
        /// that type, as its enum name; returns null when there is no current page or the type was
        /// never registered.
        /// </summary>
        public string CurrentPageKey
        {
            get
            {
                lock (_pages)
                {
                    if (_navigation.CurrentPage is null) return null;

                    var pageType = _navigation.CurrentPage.GetType();
                    return _pages.ContainsValue(pageType)
                        ? _pages.First(p => p.Value == pageType).Key.ToString()
                        : null;
                }
            }
        }
        
        /// <summary>
        /// Adds the key or replaces its type, so a later call for the same key wins.
        /// </summary>
        public void Configure(AppPages page, Type pageType)
        {
            if (_pages.ContainsKey(page)) {

                _pages[page] = pageType;
            }
            else {
    
                _pages.Add(page, pageType);
            }
        }
        
        public async void GoBack()
        {
            await _navigation.PopAsync();
        }

        public void GoForward(AppPages page)
        {
            NavigateTo(page);
        }

        /// <summary>
        /// Pops every page above the root of the NavigationPage stack.
        /// </summary>
        public async void GoToRoot()
        {
            await _navigation.PopToRootAsync();
        }

        public void Initialize(NavigationPage navigation)
        {
            _navigation = navigation;
        }

        /// <summary>
        /// Trims the stack so the page whose ClassId equals the key's enum name ends up on top:
        /// pages between it and the top are removed, then the top page is popped. With a stack [A,
        /// B, C, D] and B as target, the index stops at 1, count is 4, removeLength is 3 - 2 = 1,
        /// so C is removed and popping D leaves B on top.
        /// </summary>
        public void NavigateAndClear(AppPages pageToNavigate)
        {
            int currentIndexOfPageToNavigate = 0;
            Page pageToFind = _navigation.Navigation.NavigationStack.FirstOrDefault(x => x.ClassId == pageToNavigate.ToString());
            // If no page matches, pageToFind is null and the loop ends with the index equal to
            // Count, so removeLength is negative, nothing is removed and only the top page is
            // popped.
            for (; currentIndexOfPageToNavigate <= _navigation.Navigation.NavigationStack.Count-1; currentIndexOfPageToNavigate++)
            {
                if (_navigation.Navigation.NavigationStack[currentIndexOfPageToNavigate] == pageToFind)
                {
                    break;
                }
            }
            int count = _navigation.Navigation.NavigationStack.Count;
            // The target is already on top, so the stack is left as it is.
            if (count - 1 == currentIndexOfPageToNavigate)
            {
                return;
            }
            else
            {
                int removeLength = (count-1) -(currentIndexOfPageToNavigate+1);
                for (int i = 0; i < removeLength; i++)
                {
                    // Removing the page just under the top each time keeps the top page in place
                    // until the final pop, so the stack shrinks from below it down toward the
                    // target.
                    _navigation.Navigation.RemovePage(_navigation.Navigation.NavigationStack[_navigation.Navigation.NavigationStack.Count - 2]);
                }
                _navigation.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Builds a new page of the registered type and pushes it on the NavigationPage stack.
        /// </summary>
        public void NavigateTo(AppPages pageKey, object parameter = null)
        {
            lock (_pages)
            {
                if (_pages.ContainsKey(pageKey)) {
                    
                    var pageType = _pages[pageKey];
                    
                    // Without a parameter a parameterless constructor is taken; otherwise one with
                    // exactly one parameter whose declared type equals the argument's runtime
                    // type, so a constructor taking a base type or interface of the argument does
                    // not match. DeclaredConstructors also lists non-public constructors.
                    var constructor = 
                        parameter is null
                        ? pageType
                            .GetTypeInfo()
                            .DeclaredConstructors
                            .FirstOrDefault(c => !c.GetParameters().Any())
                        : pageType
                            .GetTypeInfo()
                            .DeclaredConstructors
                            .FirstOrDefault(c =>
                            {
                                var parameters = c.GetParameters();
                                return parameters.Count() == 1 && parameters[0].ParameterType == parameter.GetType();
                            });

                    if (constructor == null)
                    {
                        throw new InvalidOperationException("No suitable constructor found for page " + pageKey);
                    }

                    var page = constructor.Invoke(parameter is null ? new object[] { } : new[] { parameter }) as Page;
                    var navigationStack = _navigation.Navigation.NavigationStack;
                    var currentPage = navigationStack[navigationStack.Count -1];
                    if (page != currentPage)
                    {
                        _navigation.PushAsync(page);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the page the same way as NavigateTo but shows it modally through the current
        /// page's Navigation, so it goes on the modal stack and the NavigationPage stack is left
        /// untouched.
        /// </summary>
        public void NavigateToWithoutStack(AppPages pageKey, object parameter = null)
        {
            lock (_pages)
            {
                if (_pages.ContainsKey(pageKey))
                {

                    var pageType = _pages[pageKey];

                    var constructor =
                        parameter is null
                            ? pageType
                                .GetTypeInfo()
                                .DeclaredConstructors
                                .FirstOrDefault(c => !c.GetParameters().Any())
                            : pageType
                                .GetTypeInfo()
                                .DeclaredConstructors
                                .FirstOrDefault(c =>
                                {
                                    var parameters = c.GetParameters();
                                    return parameters.Count() == 1 && parameters[0].ParameterType == parameter.GetType();
                                });
               
                    if (constructor == null)
                    {
                        throw new InvalidOperationException("No suitable constructor found for page " + pageKey);
                    }

                    var page = constructor.Invoke(parameter is null ? new object[] { } : new[] { parameter }) as Page;
                    _navigation.CurrentPage.Navigation.PushModalAsync(page);
                }
            }
        }

        /// <summary>
        /// Closes the top modal page, as opened by NavigateToWithoutStack or PushAsyncOnCurrent.
        /// </summary>
        public async void PopModal()
        {
            await _navigation.CurrentPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Same construction and modal push as NavigateToWithoutStack, except that it passes true
        /// to request an animated push.
        /// </summary>
        public void PushAsyncOnCurrent(AppPages pageKey, object parameter = null)
        {
            lock (_pages)
            {
                if (_pages.ContainsKey(pageKey))
                {

                    var pageType = _pages[pageKey];

                    var constructor =
                        parameter is null
                            ? pageType
                                .GetTypeInfo()
                                .DeclaredConstructors
                                .FirstOrDefault(c => !c.GetParameters().Any())
                            : pageType
                                .GetTypeInfo()
                                .DeclaredConstructors
                                .FirstOrDefault(c =>
                                {
                                    var parameters = c.GetParameters();
                                    return parameters.Count() == 1 && parameters[0].ParameterType == parameter.GetType();
                                });

                    if (constructor == null)
                    {
                        throw new InvalidOperationException("No suitable constructor found for page " + pageKey);
                    }

                    var page = constructor.Invoke(parameter is null ? new object[] { } : new[] { parameter }) as Page;

                    _navigation.CurrentPage.Navigation.PushModalAsync(page,true);
                }
            }
        }

        /// <summary>
        /// Removes the page directly beneath the top one, so [A, B, C] becomes [A, C]; the stack
        /// needs at least two pages.
        /// </summary>
        public void RemovePageBetween()
        {
            var navigationStack = _navigation.Navigation.NavigationStack;
            _navigation.Navigation.RemovePage(navigationStack[navigationStack.Count - 2]);
        }
    }
}
