// Stand-in for the user's finger on the phone: the typed commands (tap N, type N text, pick N index,
// back, gps LAT LON, show, quit) carried out on the UI thread against the screen shown last.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;

namespace Phone
{
    internal static class Commands
    {
        public const string Help = "commands: tap N, type N text, pick N index, back, gps LAT LON, show, quit";

        /// <summary>Carries out one command line; false for quit. What the app throws is printed.</summary>
        public static bool Execute(string command, Func<IReadOnlyList<ScreenLine>> screen)
        {
            try
            {
                return Carry(command, screen);
            }
            catch (Exception ex)
            {
                Platform.Print($"[unhandled] {ex.GetType().Name}: {ex.Message}");
                Console.Error.WriteLine(ex);
                return true;
            }
        }

        private static bool Carry(string command, Func<IReadOnlyList<ScreenLine>> screen)
        {
            command = (command ?? "").Trim();
            var parts = command.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return true;
            switch (parts[0].ToLowerInvariant())
            {
                case "quit":
                case "exit":
                    return false;
                case "show":
                    return true;
                case "back":
                    Platform.Run(Back);
                    return true;
                case "gps":
                    if (parts.Length == 3
                        && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                        && double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                    {
                        StandIn.Device.Latitude = latitude;
                        StandIn.Device.Longitude = longitude;
                        Platform.Print($"[gps] {latitude.ToString(CultureInfo.InvariantCulture)}, {longitude.ToString(CultureInfo.InvariantCulture)}");
                    }
                    else
                        Platform.Print("[?] gps LAT LON, e.g. gps 52.2297 21.0122");
                    return true;
                case "tap":
                    WithLine(parts, screen(), "tap", line => line.Tap == null ? null : (Action)(() => { SwipeTo(line.Element); line.Tap(); }), tap => Platform.Run(tap));
                    return true;
                case "type":
                    var text = TextAfterNumber(command);
                    WithLine(parts, screen(), "type", line => line.Type, type => Platform.Run(() => type(text)));
                    return true;
                case "pick":
                    if (parts.Length < 3 || !int.TryParse(parts[2].Trim(), out var index))
                    {
                        Platform.Print("[?] pick N index");
                        return true;
                    }
                    WithLine(parts, screen(), "pick", line => line.Pick, pick => Platform.Run(() => pick(index)));
                    return true;
                default:
                    Platform.Print("[?] " + Help);
                    return true;
            }
        }

        /// <summary>The typed text: everything after "type N " as it was written (spaces kept).</summary>
        private static string TextAfterNumber(string command)
        {
            var rest = command.Substring(command.IndexOf("type", StringComparison.OrdinalIgnoreCase) + 4).TrimStart();
            var space = rest.IndexOfAny(new[] { ' ', '\t' });
            return space < 0 ? "" : rest.Substring(space + 1);
        }

        private static void WithLine<T>(string[] parts, IReadOnlyList<ScreenLine> screen, string verb,
            Func<ScreenLine, T> action, Action<T> run) where T : class
        {
            if (parts.Length < 2 || !int.TryParse(parts[1], out var number))
            {
                Platform.Print($"[?] {verb} N ...: N is a line number of the screen");
                return;
            }
            var line = screen.FirstOrDefault(l => l.Number == number);
            if (line == null)
            {
                Platform.Print($"[?] no line {number} on the screen");
                return;
            }
            var act = action(line);
            if (act == null)
            {
                Platform.Print(line.Enabled ? $"[?] line {number} cannot be used with {verb}" : "[disabled]");
                return;
            }
            run(act);
        }

        /// <summary>
        /// As the user swipes a carousel to a page before tapping on it: each carousel that holds the
        /// element shows the page that holds it (its Position).
        /// </summary>
        private static void SwipeTo(object element)
        {
            for (var child = element as Element; child?.Parent != null; child = child.Parent)
                if (child.Parent is CarouselViewControl carousel)
                    carousel.Position = carousel.Children.IndexOf((View)child);
        }

        /// <summary>
        /// The back key: the modal page on top is asked first and popped if it does not handle it;
        /// otherwise MainPage is asked (a NavigationPage pops); nothing left to go back to closes the app.
        /// </summary>
        private static void Back()
        {
            var app = Application.Current;
            if (app == null)
                return;
            var modals = app.NavigationProxy.ModalStack;
            if (modals.Count > 0)
            {
                var top = modals[modals.Count - 1];
                if (!top.SendBackButtonPressed())
                    _ = app.NavigationProxy.PopModalAsync();
                return;
            }
            if (app.MainPage == null || !app.MainPage.SendBackButtonPressed())
                Platform.CloseApp();
        }
    }
}
