/*
 * Shows research results in three tabs (laboratory, RTG, USG), each bound to a collection on the
 * shared research-data view model from ViewModelLocator. The constructor starts a load that clears
 * the search text, fetches the three collections one after another, and only then builds the tab
 * control. Each appearance of the page calls RefreshState on that same view model.
 */
namespace BELNEREN.Patient.Views.ResearchData {
    using System;
    using System.Collections.Generic;
    using Xam.Plugin.TabView;
    using Xamarin.Common.Testing;
    using Xamarin.Forms;
    
    
    [ExcludeFromCoverageAttribute()]
    public partial class ResearchDataListPage : ContentPage {
        
        public ResearchDataListPage() {
            this.InitializeComponent();
            this.BindingContext = BELNEREN.Patient.ViewModel.ViewModelLocator.ResearchDataList;
            // PrepareView is async void, so the constructor returns before any data has loaded.
            this.PrepareView();
        }

        protected override async void OnAppearing() {
            base.OnAppearing();
            BELNEREN.Patient.ViewModel.ViewModelLocator.ResearchDataList.RefreshState();
        }

        private TabItem CreateTabItem(string title, string property) {
            var view = new Elements.ResearchVerticalView();
            // The binding source is set to the view model explicitly, so it doesn't depend on the
            // view's inherited context.
            view.SetBinding(Elements.ResearchVerticalView.ItemsSourceProperty, new Binding(property, BindingMode.OneWay, null, null, null, BELNEREN.Patient.ViewModel.ViewModelLocator.ResearchDataList));
            return new TabItem(title, view);
        }

        private async void PrepareView() {
            BELNEREN.Patient.ViewModel.ViewModelLocator.ResearchDataList.SearchedText = string.Empty;
            await BELNEREN.Patient.ViewModel.ViewModelLocator.ResearchDataList.GetResearches();
            await BELNEREN.Patient.ViewModel.ViewModelLocator.ResearchDataList.GetRTGs();
            await BELNEREN.Patient.ViewModel.ViewModelLocator.ResearchDataList.GetUSGs();

            // Index 0 opens the laboratory tab first.
            var control = new Xam.Plugin.TabView.TabViewControl(new List<TabItem>
            {
                CreateTabItem("Laboratorium","Researches"),
                CreateTabItem("RTG","RTGs"),
                CreateTabItem("USG","USGs")
            },0);
            control.VerticalOptions = LayoutOptions.FillAndExpand;
            control.HeaderBackgroundColor = Color.DarkRed;
            tab.Children.Add(control);
        }
    }
}
