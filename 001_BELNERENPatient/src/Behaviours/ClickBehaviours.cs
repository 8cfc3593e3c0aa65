using System;
using Xamarin.Forms;

namespace BELNEREN.Patient.Behaviours
{
    /// <summary>Flashes the grid in BackgroundColor for a moment when it is tapped.</summary>
    public class GridClickBehaviour : ClickBehaviour<Grid>
    {
    }

    /// <summary>Flashes the frame in BackgroundColor for a moment when it is tapped.</summary>
    public class FrameClickBehaviour : ClickBehaviour<Frame>
    {
    }

    public abstract class ClickBehaviour<T> : Behavior<T> where T : View
    {
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(ClickBehaviour<T>), Color.Default);

        private readonly TapGestureRecognizer tap = new TapGestureRecognizer();

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        protected override void OnAttachedTo(T view)
        {
            base.OnAttachedTo(view);
            tap.Tapped += OnTapped;
            view.GestureRecognizers.Add(tap);
        }

        protected override void OnDetachingFrom(T view)
        {
            view.GestureRecognizers.Remove(tap);
            tap.Tapped -= OnTapped;
            base.OnDetachingFrom(view);
        }

        private void OnTapped(object sender, EventArgs e)
        {
            var view = (View)sender;
            var normal = view.BackgroundColor;
            view.BackgroundColor = BackgroundColor;
            Device.StartTimer(TimeSpan.FromMilliseconds(200), () =>
            {
                view.BackgroundColor = normal;
                return false;
            });
        }
    }
}
