// Stand-in for XamForms.Controls.Calendar's Calendar: a month view. The title row holds the
// left arrow "<", the month button (StartDate in TitleLabelFormat) and the right arrow ">";
// below it, when WeekdaysShow, the weekday names from StartDay, then one button per day of the
// displayed month. A special date gets its BackgroundColor and a "*" after its number, and is
// disabled unless Selectable. Tapping a day sets SelectedDate, raises DateClicked and runs
// DateCommand with the day; an arrow shows the month before/after and runs Left/RightArrowCommand
// with its first day; the month button runs MonthYearButtonCommand with StartDate.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class Calendar : ContentView
    {
        public static readonly BindableProperty StartDateProperty = Create(nameof(StartDate), typeof(DateTime), FirstOfMonth(DateTime.Today));
        public static readonly BindableProperty SelectedDateProperty = Create(nameof(SelectedDate), typeof(DateTime?), null);
        public static readonly BindableProperty SpecialDatesProperty = Create(nameof(SpecialDates), typeof(ICollection<SpecialDate>), null);
        public static readonly BindableProperty StartDayProperty = Create(nameof(StartDay), typeof(DayOfWeek), DayOfWeek.Sunday);
        public static readonly BindableProperty WeekdaysShowProperty = Create(nameof(WeekdaysShow), typeof(bool), true);
        public static readonly BindableProperty TitleLabelFormatProperty = Create(nameof(TitleLabelFormat), typeof(string), "MMM yyyy");
        public static readonly BindableProperty DatesFontSizeProperty = Create(nameof(DatesFontSize), typeof(double), 14d);
        public static readonly BindableProperty DisabledBorderColorProperty = Create(nameof(DisabledBorderColor), typeof(Color), Color.Default);
        public static readonly BindableProperty SelectedBorderColorProperty = Create(nameof(SelectedBorderColor), typeof(Color), Color.Default);
        public static readonly BindableProperty SelectedBorderWidthProperty = Create(nameof(SelectedBorderWidth), typeof(double), 0d);
        public static readonly BindableProperty TitleLeftArrowIsEnabledProperty = Create(nameof(TitleLeftArrowIsEnabled), typeof(bool), true);
        public static readonly BindableProperty TitleRightArrowIsEnabledProperty = Create(nameof(TitleRightArrowIsEnabled), typeof(bool), true);
        public static readonly BindableProperty TitleLeftArrowTextColorProperty = Create(nameof(TitleLeftArrowTextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty TitleRightArrowTextColorProperty = Create(nameof(TitleRightArrowTextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty TitleLeftArrowBorderWidthProperty = Create(nameof(TitleLeftArrowBorderWidth), typeof(double), 0d);
        public static readonly BindableProperty TitleRightArrowBorderWidthProperty = Create(nameof(TitleRightArrowBorderWidth), typeof(double), 0d);
        public static readonly BindableProperty DateCommandProperty = Create(nameof(DateCommand), typeof(ICommand), null);
        public static readonly BindableProperty LeftArrowCommandProperty = Create(nameof(LeftArrowCommand), typeof(ICommand), null);
        public static readonly BindableProperty RightArrowCommandProperty = Create(nameof(RightArrowCommand), typeof(ICommand), null);
        public static readonly BindableProperty MonthYearButtonCommandProperty = Create(nameof(MonthYearButtonCommand), typeof(ICommand), null);

        public Calendar()
        {
            Draw();
        }

        public event EventHandler<DateTimeEventArgs> DateClicked;

        /// <summary>A day of the displayed month.</summary>
        public DateTime StartDate { get => (DateTime)GetValue(StartDateProperty); set => SetValue(StartDateProperty, value); }
        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public ICollection<SpecialDate> SpecialDates { get => (ICollection<SpecialDate>)GetValue(SpecialDatesProperty); set => SetValue(SpecialDatesProperty, value); }
        public DayOfWeek StartDay { get => (DayOfWeek)GetValue(StartDayProperty); set => SetValue(StartDayProperty, value); }
        public bool WeekdaysShow { get => (bool)GetValue(WeekdaysShowProperty); set => SetValue(WeekdaysShowProperty, value); }
        public string TitleLabelFormat { get => (string)GetValue(TitleLabelFormatProperty); set => SetValue(TitleLabelFormatProperty, value); }
        public double DatesFontSize { get => (double)GetValue(DatesFontSizeProperty); set => SetValue(DatesFontSizeProperty, value); }
        public Color DisabledBorderColor { get => (Color)GetValue(DisabledBorderColorProperty); set => SetValue(DisabledBorderColorProperty, value); }
        public Color SelectedBorderColor { get => (Color)GetValue(SelectedBorderColorProperty); set => SetValue(SelectedBorderColorProperty, value); }
        public double SelectedBorderWidth { get => (double)GetValue(SelectedBorderWidthProperty); set => SetValue(SelectedBorderWidthProperty, value); }
        public bool TitleLeftArrowIsEnabled { get => (bool)GetValue(TitleLeftArrowIsEnabledProperty); set => SetValue(TitleLeftArrowIsEnabledProperty, value); }
        public bool TitleRightArrowIsEnabled { get => (bool)GetValue(TitleRightArrowIsEnabledProperty); set => SetValue(TitleRightArrowIsEnabledProperty, value); }
        public Color TitleLeftArrowTextColor { get => (Color)GetValue(TitleLeftArrowTextColorProperty); set => SetValue(TitleLeftArrowTextColorProperty, value); }
        public Color TitleRightArrowTextColor { get => (Color)GetValue(TitleRightArrowTextColorProperty); set => SetValue(TitleRightArrowTextColorProperty, value); }
        public double TitleLeftArrowBorderWidth { get => (double)GetValue(TitleLeftArrowBorderWidthProperty); set => SetValue(TitleLeftArrowBorderWidthProperty, value); }
        public double TitleRightArrowBorderWidth { get => (double)GetValue(TitleRightArrowBorderWidthProperty); set => SetValue(TitleRightArrowBorderWidthProperty, value); }
        public ICommand DateCommand { get => (ICommand)GetValue(DateCommandProperty); set => SetValue(DateCommandProperty, value); }
        public ICommand LeftArrowCommand { get => (ICommand)GetValue(LeftArrowCommandProperty); set => SetValue(LeftArrowCommandProperty, value); }
        public ICommand RightArrowCommand { get => (ICommand)GetValue(RightArrowCommandProperty); set => SetValue(RightArrowCommandProperty, value); }
        public ICommand MonthYearButtonCommand { get => (ICommand)GetValue(MonthYearButtonCommandProperty); set => SetValue(MonthYearButtonCommandProperty, value); }

        /// <summary>Every property redraws the month, so the view always shows the current values.</summary>
        private static BindableProperty Create(string name, Type type, object defaultValue)
            => BindableProperty.Create(name, type, typeof(Calendar), defaultValue, propertyChanged: (bindable, oldValue, newValue) => ((Calendar)bindable).Draw());

        private static DateTime FirstOfMonth(DateTime date) => new DateTime(date.Year, date.Month, 1);

        private void Draw()
        {
            var first = FirstOfMonth(StartDate);

            var title = new Grid();
            title.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            title.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            title.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var left = new Button { Text = "<", IsEnabled = TitleLeftArrowIsEnabled, TextColor = TitleLeftArrowTextColor, BorderWidth = TitleLeftArrowBorderWidth };
            left.Clicked += (sender, e) => ShowMonth(first.AddMonths(-1), LeftArrowCommand);
            var month = new Button { Text = first.ToString(TitleLabelFormat, CultureInfo.CurrentCulture) };
            month.Clicked += (sender, e) => Run(MonthYearButtonCommand, StartDate);
            var right = new Button { Text = ">", IsEnabled = TitleRightArrowIsEnabled, TextColor = TitleRightArrowTextColor, BorderWidth = TitleRightArrowBorderWidth };
            right.Clicked += (sender, e) => ShowMonth(first.AddMonths(1), RightArrowCommand);
            title.Children.Add(left, 0, 0);
            title.Children.Add(month, 1, 0);
            title.Children.Add(right, 2, 0);

            var days = new Grid();
            for (var column = 0; column < 7; column++)
                days.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var row = 0;
            if (WeekdaysShow)
            {
                var names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
                for (var column = 0; column < 7; column++)
                    days.Children.Add(new Label { Text = names[((int)StartDay + column) % 7], HorizontalTextAlignment = TextAlignment.Center }, column, row);
                row++;
            }
            // Only the days of the displayed month get buttons here. The XamForms calendar also
            // fills the first and last weeks with days of the neighbouring months, coloured by
            // DatesTextColorOutsideMonth.
            for (var date = first; date.Month == first.Month; date = date.AddDays(1))
            {
                var column = ((int)date.DayOfWeek - (int)StartDay + 7) % 7;
                if (column == 0 && date != first)
                    row++;
                var special = SpecialDates?.LastOrDefault(s => s.Date.Date == date);
                // The "*" after the number marks a special date only in this stub. The XamForms
                // calendar shows a special date through that date's own colour and text settings
                // alone.
                var day = new Button
                {
                    Text = special == null ? date.Day.ToString() : date.Day + "*",
                    FontSize = DatesFontSize,
                    IsEnabled = special?.Selectable ?? true
                };
                if (special != null)
                    day.BackgroundColor = special.BackgroundColor;
                if (!day.IsEnabled)
                    day.BorderColor = DisabledBorderColor;
                else if (SelectedDate?.Date == date)
                {
                    day.BorderColor = SelectedBorderColor;
                    day.BorderWidth = SelectedBorderWidth;
                }
                var tapped = date;
                day.Clicked += (sender, e) => SelectDate(tapped);
                days.Children.Add(day, column, row);
            }

            Content = new StackLayout { Children = { title, days } };
        }

        private void SelectDate(DateTime date)
        {
            SelectedDate = date;
            DateClicked?.Invoke(this, new DateTimeEventArgs { DateTime = date });
            Run(DateCommand, date);
        }

        private void ShowMonth(DateTime first, ICommand command)
        {
            StartDate = first;
            Run(command, first);
        }

        private static void Run(ICommand command, DateTime date)
        {
            if (command != null && command.CanExecute(date))
                command.Execute(date);
        }
    }
}
