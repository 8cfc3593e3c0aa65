/*
 * Adds two bindable booleans to the XamForms calendar that switch its title-bar arrows on or off.
 * Each property's change callback casts the sender back to CustomCalendar and copies the new value
 * into the inherited TitleLeftArrowIsEnabled or TitleRightArrowIsEnabled, so view-model bindings
 * can drive the arrows.
 */
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Views.Elements
{
    [ExcludeFromCoverage]
    public class CustomCalendar : XamForms.Controls.Calendar
    {
        /// <summary>
        /// Defaults to true with OneWay binding, and Xamarin.Forms calls the change callback only
        /// when the stored value really differs, so assigning true to a fresh control pushes
        /// nothing to the inherited arrow flag.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty IsLeftArrowEnabledProperty =
            Xamarin.Forms.BindableProperty.Create(
                propertyName: nameof(IsLeftArrowEnabled),
                returnType: typeof(bool),
                declaringType: typeof(CustomCalendar),
                defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
                defaultValue: true,
                propertyChanged: IsLeftArrowEnabledPropertyChanged);

        public bool IsLeftArrowEnabled { get => (bool)GetValue(IsLeftArrowEnabledProperty); set => SetValue(IsLeftArrowEnabledProperty, value); }
        protected virtual void OnIsLeftArrowEnabledChanged(bool oldValue) => TitleLeftArrowIsEnabled = IsLeftArrowEnabled;
        static void IsLeftArrowEnabledPropertyChanged(Xamarin.Forms.BindableObject bindableObject, object oldValue, object newValue) => ((CustomCalendar)bindableObject).OnIsLeftArrowEnabledChanged((bool)oldValue);

        public static readonly Xamarin.Forms.BindableProperty IsRightArrowEnabledProperty =
          Xamarin.Forms.BindableProperty.Create(
              propertyName: nameof(IsRightArrowEnabled),
              returnType: typeof(bool),
              declaringType: typeof(CustomCalendar),
              defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
              defaultValue: true,
              propertyChanged: IsRightArrowEnabledPropertyChanged);

        public bool IsRightArrowEnabled { get => (bool)GetValue(IsRightArrowEnabledProperty); set => SetValue(IsRightArrowEnabledProperty, value); }
        /// <summary>
        /// Mirrors the left-arrow logic: a change to false disables the right title arrow, and a
        /// later change back to true enables it again.
        /// </summary>
        protected virtual void OnIsRightArrowEnabledChanged(bool oldValue) => TitleRightArrowIsEnabled = IsRightArrowEnabled;
        static void IsRightArrowEnabledPropertyChanged(Xamarin.Forms.BindableObject bindableObject, object oldValue, object newValue) => ((CustomCalendar)bindableObject).OnIsRightArrowEnabledChanged((bool)oldValue);
    }
}
