// Stand-in for XamForms.Controls.Calendar's DateTimeEventArgs: the day a DateClicked event is about.
using System;

namespace XamForms.Controls
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTime DateTime { get; set; }
    }
}
