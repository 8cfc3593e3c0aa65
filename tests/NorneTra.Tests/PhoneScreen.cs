using System.Collections.Generic;
using System.Linq;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Ioc;
using Phone;

namespace NorneTra.Tests
{
    /// <summary>Finding and tapping the lines of the phone's screen, and opening a page as the menu does.</summary>
    internal static class PhoneScreen
    {
        /// <summary>The number of the first screen line (below the page's header) that holds the text.</summary>
        internal static int Line(IReadOnlyList<string> screen, string text)
        {
            var line = screen.First(l => !l.StartsWith("---") && l.Contains(text));
            return int.Parse(line.Substring(0, line.IndexOf('.')).Trim());
        }

        /// <summary>Taps the first line that holds the text; returns the screen after it.</summary>
        internal static IReadOnlyList<string> Tap(IReadOnlyList<string> screen, string text)
            => Platform.Do($"tap {Line(screen, text)}");

        /// <summary>Taps the first line of the current screen that holds the text.</summary>
        internal static IReadOnlyList<string> Tap(string text) => Tap(Platform.Show(), text);

        /// <summary>Goes back to the app's first page and opens the page as the menu does.</summary>
        internal static IReadOnlyList<string> OpenFromRoot(AppPages page)
        {
            Platform.Run(() =>
            {
                var navigation = SimpleIoc.Default.GetInstance<INavigationService>();
                navigation.GoToRoot();
                navigation.NavigateTo(page);
            });
            return Platform.Show();
        }
    }
}
