/*
 * Defines the attached Errors property, a read-only string list defaulting to
 * Validator.EmptyErrorsCollection, and keeps a view's BorderEffect in step with it. Whenever the
 * value changes on a View, the callback adds or removes the effect depending on whether the list
 * has any entry.
 */
using System.Collections.ObjectModel;
using System.Linq;
using BELNEREN.Patient.Effects;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Validation
{
    [ExcludeFromCoverage]
    public static class Validation
    {
        public static readonly BindableProperty ErrorsProperty = BindableProperty.CreateAttached(
            "Errors",
            typeof(ReadOnlyCollection<string>),
            typeof(Validation),
            Validator.EmptyErrorsCollection,
            propertyChanged: OnPropertyErrorsChanged);

        public static ReadOnlyCollection<string> GetErrors(BindableObject element)
        {
            return (ReadOnlyCollection<string>)element.GetValue(ErrorsProperty);
        }

        public static void SetErrors(BindableObject element, ReadOnlyCollection<string> value)
        {
            element.SetValue(ErrorsProperty, value);
        }
        
        private static void OnPropertyErrorsChanged(BindableObject element, object oldValue, object newValue)
        {
            // Non-View elements are ignored, and so is a change to or from null, so setting null
            // leaves any existing BorderEffect in place.
            if(element is not View view || 
               oldValue is null || 
               newValue is null)
                return;

            // A non-empty list adds a BorderEffect unless the view has one already. An empty list
            // removes the BorderEffect.
            if (((ReadOnlyCollection<string>) newValue).Any())
            {
                if (!view.Effects.Any(e => e is BorderEffect))
                    view.Effects.Add(new BorderEffect());
                return;
            }

            // Only the first BorderEffect found is removed; the check above keeps this callback
            // from giving a view more than one.
            var borderEffect = view.Effects.FirstOrDefault(e => e is BorderEffect);
            if(borderEffect is not null)
                view.Effects.Remove(borderEffect);
        }
    }
}
