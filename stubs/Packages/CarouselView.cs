// Stand-in for CarouselView.FormsPlugin (CarouselView.FormsPlugin.Abstractions): a carousel of
// pages, one per item of ItemsSource, each made from ItemTemplate (a DataTemplateSelector picks
// the template per item) with the item as its BindingContext. All pages are laid out side by
// side in a Grid (Orientation picks a row or a column, InterPageSpacing the gap), as the strip a
// swipe moves through; Position (two-way, as a swipe sets it) is the index of the current page. Indicators, arrows and the
// transition animation are the renderer's and are only kept here.
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation { Horizontal, Vertical }

    public enum IndicatorsShape { Circle, Square }

    public class CarouselViewControl : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselViewControl)bindable).OnItemsSourceChanged((IEnumerable)oldValue, (IEnumerable)newValue));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselViewControl)bindable).MakePages());

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay);

        private CarouselViewOrientation orientation;
        private int interPageSpacing;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public CarouselViewOrientation Orientation
        {
            get => orientation;
            set { orientation = value; MakePages(); }
        }

        public int InterPageSpacing
        {
            get => interPageSpacing;
            set { interPageSpacing = value; ColumnSpacing = RowSpacing = value; }
        }

        public bool AnimateTransition { get; set; }
        public IndicatorsShape IndicatorsShape { get; set; }
        public bool ShowIndicators { get; set; }
        public bool ShowArrows { get; set; }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += OnItemsChanged;
            MakePages();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => MakePages();

        private void MakePages()
        {
            Children.Clear();
            ColumnDefinitions.Clear();
            RowDefinitions.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            var index = 0;
            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var page = (View)template.CreateContent();
                page.BindingContext = item;
                if (Orientation == CarouselViewOrientation.Horizontal)
                {
                    ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    Children.Add(page, index, 0);
                }
                else
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                    Children.Add(page, 0, index);
                }
                index++;
            }
        }
    }
}
