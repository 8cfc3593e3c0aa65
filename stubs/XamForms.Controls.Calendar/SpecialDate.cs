// Stand-in for XamForms.Controls.Calendar's SpecialDate: a day the calendar marks with its own
// background; a day that is not Selectable cannot be tapped.
using System;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class SpecialDate
    {
        public SpecialDate(DateTime date)
        {
            Date = date;
        }

        public DateTime Date { get; set; }
        public Color BackgroundColor { get; set; } = Color.Default;
        public bool Selectable { get; set; }
    }
}
