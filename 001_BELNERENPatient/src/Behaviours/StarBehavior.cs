using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BELNEREN.Patient.Behaviours
{
    /// <summary>
    /// One star of a rating. The stars of a page that share a GroupName form one rating, in the
    /// order they appear: starring the N-th (by a tap, or by setting IsStarred) stars the first N,
    /// clears the rest and sets Rating to N on every star of the group.
    /// </summary>
    public class StarBehavior : Behavior<View>
    {
        public static readonly BindableProperty GroupNameProperty =
            BindableProperty.Create(nameof(GroupName), typeof(string), typeof(StarBehavior), default(string));

        public static readonly BindableProperty IsStarredProperty =
            BindableProperty.Create(nameof(IsStarred), typeof(bool), typeof(StarBehavior), false, BindingMode.TwoWay, coerceValue: OnIsStarredSet);

        public static readonly BindableProperty RatingProperty =
            BindableProperty.Create(nameof(Rating), typeof(int), typeof(StarBehavior), 0, BindingMode.TwoWay);

        private readonly TapGestureRecognizer tap = new TapGestureRecognizer();
        private View view;
        private bool updating;

        public string GroupName
        {
            get => (string)GetValue(GroupNameProperty);
            set => SetValue(GroupNameProperty, value);
        }

        public bool IsStarred
        {
            get => (bool)GetValue(IsStarredProperty);
            set => SetValue(IsStarredProperty, value);
        }

        public int Rating
        {
            get => (int)GetValue(RatingProperty);
            set => SetValue(RatingProperty, value);
        }

        /// <summary>A disabled star ignores taps.</summary>
        public bool IsEnabled { get; set; } = true;

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            view = bindable;
            // Behaviors do not inherit the binding context; take the view's so that
            // {Binding Rating} reaches the page's view model.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            tap.Tapped += OnTapped;
            bindable.GestureRecognizers.Add(tap);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.GestureRecognizers.Remove(tap);
            tap.Tapped -= OnTapped;
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            view = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e)
            => BindingContext = ((View)sender).BindingContext;

        private void OnTapped(object sender, EventArgs e)
        {
            if (IsEnabled)
                Select();
        }

        /// <summary>
        /// Runs on every set, also of the value the star already has, so that starring a star
        /// that is already starred still rates the group with it.
        /// </summary>
        private static object OnIsStarredSet(BindableObject bindable, object value)
        {
            var star = (StarBehavior)bindable;
            if ((bool)value && !star.updating)
                star.Select();
            return value;
        }

        private void Select()
        {
            var group = Group();
            var rating = group.IndexOf(this) + 1;
            foreach (var star in group)
            {
                star.updating = true;
                star.IsStarred = group.IndexOf(star) < rating;
                star.Rating = rating;
                star.updating = false;
            }
        }

        /// <summary>The stars with this GroupName on the same page, in the order they appear.</summary>
        private List<StarBehavior> Group()
        {
            Element root = view;
            while (root?.Parent != null && !(root is Page))
                root = root.Parent;
            var group = Descendants(root)
                .OfType<VisualElement>()
                .SelectMany(element => element.Behaviors.OfType<StarBehavior>())
                .Where(star => star.GroupName == GroupName)
                .ToList();
            if (!group.Contains(this))
                group = new List<StarBehavior> { this };
            return group;
        }

        private static IEnumerable<Element> Descendants(Element element)
        {
            if (element == null)
                yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var descendant in Descendants(child))
                    yield return descendant;
        }
    }
}
