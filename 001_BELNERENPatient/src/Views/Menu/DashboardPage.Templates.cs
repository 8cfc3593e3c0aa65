/*
 * Loads the dashboard page from its XAML and builds carousel item templates: one for visits, and
 * ad templates that show a cached image bound to each item's ImageFileName and send taps to
 * CallAdBrowser_onTap. The vertical and horizontal ad templates differ only in image aspect.
 */
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Views.Menu
{
    public partial class DashboardPage : ContentPage
    {
        private void __InitComponentRuntime()
        {
            // The XAML must be loaded before the FindByName lookups, because the named grids exist
            // only after loading.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::BELNEREN.Patient.Views.Menu.DashboardPage));
            this.GridVertical = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(((global::Xamarin.Forms.Element)(this)), "GridVertical");
            this.GridHorizontal = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(((global::Xamarin.Forms.Element)(this)), "GridHorizontal");
        }

        private static DataTemplate CreateVisitsTemplate()
        {
            return new DataTemplate(() => new VisitsCarouselTemplatePage());
        }

        private DataTemplate CreateAdTemplate(Aspect aspect)
        {
            // The factory runs for each item the template builds, so every item gets its own tap
            // recognizer and image.
            return new DataTemplate(() =>
            {
                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tap.Tapped += CallAdBrowser_onTap;

                var image = new CachedImage
                {
                    Aspect = aspect,
                    BitmapOptimizations = true
                };
                image.SetBinding(CachedImage.SourceProperty, "ImageFileName");

                var grid = new Grid();
                grid.GestureRecognizers.Add(tap);
                grid.Children.Add(image);
                return grid;
            });
        }

        private DataTemplate CreateVerticalAdTemplate()
        {
            // AspectFit shows the whole image, leaving empty bands if proportions differ.
            return CreateAdTemplate(Aspect.AspectFit);
        }

        private DataTemplate CreateHorizontalAdTemplate()
        {
            // AspectFill fills the area, cropping the image where proportions differ.
            return CreateAdTemplate(Aspect.AspectFill);
        }
    }
}
