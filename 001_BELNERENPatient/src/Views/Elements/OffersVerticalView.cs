/*
 * Shows the offers in a ListView with one banner image per row. ItemsSource is a bindable property
 * whose change handler passes each new collection straight to the inner list. The list's selection
 * is bound two-way to AdsItemSelected on the binding context, which the list inherits from this
 * view.
 */
using System.Collections;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Elements
{
    /// <summary>
    /// The offers one under another, each as its banner image; a tap selects the offer as the
    /// page's AdsItemSelected, which opens its link.
    /// </summary>
    [ExcludeFromCoverage]
    public class OffersVerticalView : ContentView
    {
        /// <summary>
        /// The inner list holds no binding of its own to ItemsSource; it only sees collections
        /// through this handler, which runs when the value changes.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(OffersVerticalView),
                propertyChanged: (bindable, oldValue, newValue) => ((OffersVerticalView)bindable).list.ItemsSource = (IEnumerable)newValue);

        private readonly ListView list;

        public OffersVerticalView()
        {
            list = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    // AspectFit together with the list's uneven rows lets each banner keep its
                    // proportions at its own height.
                    var image = new Image { Aspect = Aspect.AspectFit, Margin = new Thickness(10, 5) };
                    image.SetBinding(Image.SourceProperty, "ImageFileName");
                    return new ViewCell { View = image };
                })
            };
            // TwoWay writes a tapped offer into AdsItemSelected and lets the view model set or
            // clear the selection back.
            list.SetBinding(ListView.SelectedItemProperty, "AdsItemSelected", BindingMode.TwoWay);
            Content = list;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
    }
}
