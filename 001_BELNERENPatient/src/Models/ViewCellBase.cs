/*
 * Pairs a Xamarin.Forms ViewCell with a selection flag that starts as false.
 */
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class ViewCellBase
    {
        public ViewCell Cell { get; set; }
        public bool IsSelected { get; set; }

    }
}
