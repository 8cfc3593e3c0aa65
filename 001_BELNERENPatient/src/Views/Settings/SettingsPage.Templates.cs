/*
 * Loads the settings page from its XAML at runtime and builds, in code, a ViewCell showing two
 * bold, word-wrapping labels bound to the company and name properties of the cell's item. The
 * labels sit in a padded horizontal stack wrapped in a grid.
 */
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Settings
{
    [ExcludeFromCoverage]
    [XamlFilePath("Views\\Settings\\SettingsPage.xaml")]
    public partial class SettingsPage : ContentPage
    {
        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::BELNEREN.Patient.Views.Settings.SettingsPage));
        }

        private sealed class CompanyCellTemplate
        {
            internal object[] parentValues;
            internal SettingsPage root;

            /// <summary>
            /// Each call creates new views, so no cell shares controls with another.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var companyLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                // The path resolves against the binding context inherited from the ViewCell.
                companyLabel.SetBinding(Label.TextProperty, "company");

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                nameLabel.SetBinding(Label.TextProperty, "name");

                var stack = new StackLayout
                {
                    Padding = new Thickness(8),
                    Orientation = StackOrientation.Horizontal
                };
                // The order of adding sets the display order, so the company shows before the
                // name.
                stack.Children.Add(companyLabel);
                stack.Children.Add(nameLabel);

                var grid = new Grid();
                grid.Children.Add(stack);

                return new ViewCell { View = grid };
            }
        }
    }
}
