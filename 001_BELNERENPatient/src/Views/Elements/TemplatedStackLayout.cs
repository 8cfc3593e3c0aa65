/*
 * Builds one view per item from ItemTemplate, each bound to its item, and stacks them. Setting
 * either ItemsSource or ItemTemplate rebuilds all children. An ItemsSource that raises
 * CollectionChanged is watched, so any add, remove or reset in it rebuilds them too.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Elements
{
    /// <summary>A stack with one child per item of ItemsSource, made from ItemTemplate with the item as its binding context.</summary>
    [ExcludeFromCoverage]
    public class TemplatedStackLayout : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(TemplatedStackLayout), propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(TemplatedStackLayout), propertyChanged: (bindable, oldValue, newValue) => ((TemplatedStackLayout)bindable).Rebuild());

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

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var layout = (TemplatedStackLayout)bindable;
            // Unsubscribing the old collection stops it from rebuilding this layout after it has
            // been replaced.
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= layout.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += layout.OnItemsChanged;
            layout.Rebuild();
        }

        /// <summary>
        /// Any change, even a single added item, discards and recreates every child, so the cost
        /// grows with the list size.
        /// </summary>
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            // Children are cleared first, so a null source or template leaves an empty stack
            // rather than stale views.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                // CreateContent makes a fresh view for each item; a template whose root is not a
                // View makes this cast throw.
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}
