/*
 * Lists documents with a date line and a title line per row, each bound to Research.date and
 * Research.title on its item. ItemsSource on this view is forwarded to the inner ListView, and a
 * tapped item is handed to ViewModelLocator.ResearchDataList for download.
 */
using System.Collections;
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.ViewModel.ResearchData;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Elements
{
    /// <summary>
    /// Documents one under another, each with its date and title; a tap downloads the document.
    /// </summary>
    [ExcludeFromCoverage]
    public class ResearchVerticalView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ResearchVerticalView),
                propertyChanged: (bindable, oldValue, newValue) => ((ResearchVerticalView)bindable).list.ItemsSource = (IEnumerable)newValue);

        private readonly ListView list;

        public ResearchVerticalView()
        {
            list = new ListView
            {
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(() =>
                {
                    var date = new Label { FontSize = 12, TextColor = Color.Gray };
                    // Shows the date as a two-digit day and month followed by a four-digit year,
                    // separated by dots.
                    date.SetBinding(Label.TextProperty, "Research.date", stringFormat: "{0:dd.MM.yyyy}");
                    var title = new Label { TextColor = Color.Black };
                    title.SetBinding(Label.TextProperty, "Research.title");
                    return new ViewCell { View = new StackLayout { Padding = new Thickness(20, 5), Children = { date, title } } };
                })
            };
            list.ItemSelected += (sender, e) =>
            {
                // Clearing the selection below raises ItemSelected again with a null item, and
                // this return keeps that second call from downloading anything.
                if (e.SelectedItem == null)
                    return;
                // Clearing the selection lets the same row be tapped again, since ItemSelected
                // fires only when the selection changes.
                list.SelectedItem = null;
                // An item of any other type reaches the download as null through the as cast.
                ViewModelLocator.ResearchDataList.DownloadResearch(e.SelectedItem as ResearchDataTemplateViewModel);
            };
            Content = list;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
    }
}
