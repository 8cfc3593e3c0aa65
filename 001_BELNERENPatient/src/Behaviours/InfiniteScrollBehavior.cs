using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BELNEREN.Patient.Behaviours
{
    /// <summary>Runs LoadMoreCommand when the last item of the list appears.</summary>
    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(InfiniteScrollBehavior));

        public ICommand LoadMoreCommand
        {
            get => (ICommand)GetValue(LoadMoreCommandProperty);
            set => SetValue(LoadMoreCommandProperty, value);
        }

        protected override void OnAttachedTo(ListView list)
        {
            base.OnAttachedTo(list);
            // Behaviors do not inherit the binding context; take the list's so that
            // {Binding LoadMoreCommand} reaches the page's view model.
            BindingContext = list.BindingContext;
            list.BindingContextChanged += OnListBindingContextChanged;
            list.ItemAppearing += OnItemAppearing;
        }

        protected override void OnDetachingFrom(ListView list)
        {
            list.BindingContextChanged -= OnListBindingContextChanged;
            list.ItemAppearing -= OnItemAppearing;
            base.OnDetachingFrom(list);
        }

        private void OnListBindingContextChanged(object sender, EventArgs e)
            => BindingContext = ((ListView)sender).BindingContext;

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = ((ListView)sender).ItemsSource as IEnumerable;
            if (items == null || e.Item != items.Cast<object>().LastOrDefault())
                return;
            if (LoadMoreCommand?.CanExecute(null) == true)
                LoadMoreCommand.Execute(null);
        }
    }
}
