/*
 * A side-menu element with two bindable string properties, Icon and Title, whose values are copied
 * into the IconView image and TitleView label declared in the XAML. Each property's static change
 * callback casts the sender back to MenuItemView and calls a virtual hook, so subclasses can
 * change how updates are applied.
 */
using Xamarin.Common;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Elements
{
    /// <summary>
    /// Side menu item view.
    /// </summary>
    [ExcludeFromCoverage]
    public partial class MenuItemView : ContentView
    {
        /// <summary>
        /// Defaults to an empty string with one-way binding; the change callback runs only when a
        /// new value is set, so the default alone never touches IconView.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(MenuItemView), string.Empty, defaultBindingMode: BindingMode.OneWay, propertyChanged: IconChanged);
        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        protected virtual void OnIconChanged(string oldValue)
        {
            // A string assigned to Source is implicitly converted to an ImageSource, read as a URI
            // or a file name.
            this.IconView.Source = this.Icon;
        }

        private static void IconChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            // The cast holds because the property is registered with MenuItemView as its declaring
            // type.
            var control = (MenuItemView)bindableObject;
            control.OnIconChanged(control.Icon);
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(MenuItemView), string.Empty, defaultBindingMode: BindingMode.OneWay, propertyChanged: TitleChanged);
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        protected virtual void OnTitleChanged(string oldValue)
        {
            this.TitleView.Text = this.Title;
        }

        private static void TitleChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            var control = (MenuItemView)bindableObject;
            control.OnTitleChanged(control.Title);
        }

        public MenuItemView()
        {
            // Assigns IconView and TitleView, which the change hooks use.
            InitializeComponent();
        }
    }
}
