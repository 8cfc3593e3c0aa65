/*
 * A plain data holder for one main-menu entry: an id, a title, an icon source, a target Type and
 * an AppPages value.
 */
using System;
using BELNEREN.Patient.Helpers;

namespace BELNEREN.Patient.Views
{
    using System;
    using Plugin.Fingerprint.Abstractions;
    using Xamarin.Common.Testing;

    [ExcludeFromCoverage]
    public class MainMenuPageMenuItem
    {
        public int Id { get; set; }
        public string Title { get; set; }

        public string IconSource { get; set; }

        public Type TargetType { get; set; }

        public AppPages AppPage { get; set; }
    }
}
