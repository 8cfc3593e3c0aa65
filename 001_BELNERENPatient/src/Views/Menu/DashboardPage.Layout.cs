/*
 * Builds the dashboard page's whole view tree in code. InitializeComponent makes a gradient root
 * grid with three rows: a 60-unit header, a star-sized body and a 60-unit helpline. It fills those
 * rows from the Create* helpers. Two bodies are built, one stacked and one side by side, and both
 * are placed in the same middle row; the two fields keep references to them. Every dynamic value
 * comes through bindings on property paths of the inherited BindingContext. Styles, colors,
 * margins and a converter are read from Application.Current.Resources, which must already hold
 * those keys when the page is built.
 */
using CarouselView.FormsPlugin.Abstractions;
using BELNEREN.Patient.CustomRenderers;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Menu
{
    [ExcludeFromCoverage]
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Portrait-style body: visits on top (45%) and ads with action buttons below (55%). It is
        /// assigned once in InitializeComponent.
        /// </summary>
        private Grid GridVertical;
        /// <summary>
        /// Landscape-style body: visits on the left (55%) and ads with action buttons on the right
        /// (45%). It occupies the same root row as GridVertical.
        /// </summary>
        private Grid GridHorizontal;

        /// <summary>
        /// Stands in for XAML-generated setup, so the partial class must call it before using the
        /// fields. The page Title is bound one-way to Name. The navigation bar is hidden, so iOS
        /// gets 20 units of top padding instead. Children are added in a fixed order, and a Grid
        /// draws later children above earlier ones. That means GridHorizontal sits above
        /// GridVertical and both share row 1.
        /// </summary>
        private void InitializeComponent()
        {
            SetBinding(TitleProperty, new Binding("Name", BindingMode.OneWay));
            ClassId = "DashboardPage";
            NavigationPage.SetHasNavigationBar(this, false);
            if (Device.RuntimePlatform == Device.iOS)
                Padding = new Thickness(0, 20, 0, 0);

            var root = new GradientLayout
            {
                ColorsList = "#f8f8f8,#dcdcdc,#f8f8f8",
                Mode = GradientColorGridMode.ToBottomRight
            };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            root.Children.Add(CreateHeader());

            GridVertical = CreateVerticalLayout();
            root.Children.Add(GridVertical);

            GridHorizontal = CreateHorizontalLayout();
            root.Children.Add(GridHorizontal);

            root.Children.Add(CreateHelpline());

            Content = root;
        }

        /// <summary>
        /// Header row with four columns sized 0.4*, 1*, Auto and 0.25*. Star columns split whatever
        /// width the Auto column leaves, in proportion to their weights (total 1.65). For example,
        /// 330 spare units become 80, 200 and 50 for the menu, name and logo columns.
        /// </summary>
        private Grid CreateHeader()
        {
            var header = new Grid();
            Grid.SetRow(header, 0);
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.4, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.25, GridUnitType.Star) });

            // The tap recognizer sits on the whole column-0 grid, so a tap anywhere in that cell
            // runs OpenMenuCommand, not only a tap on the icon.
            var menuGrid = new Grid { AutomationId = "OpenMenuDashboardPage" };
            Grid.SetColumn(menuGrid, 0);
            var menuTap = new TapGestureRecognizer();
            menuTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenMenuCommand");
            menuGrid.GestureRecognizers.Add(menuTap);
            var menuIconGrid = new Grid { Padding = new Thickness(10, 0, 10, 0) };
            // The icon is sized per device idiom: 20 units on phones and 50 on tablets, in both
            // directions.
            menuIconGrid.Children.Add(new SvgCachedImage
            {
                Aspect = Aspect.AspectFit,
                BitmapOptimizations = true,
                HorizontalOptions = LayoutOptions.Center,
                Source = ToImageSource("resource://NorneTra.Resources.menu.svg"),
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = IdiomSize(20, 50),
                WidthRequest = IdiomSize(20, 50)
            });
            menuGrid.Children.Add(menuIconGrid);
            header.Children.Add(menuGrid);

            var nameGrid = new Grid
            {
                Padding = new Thickness(2, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(nameGrid, 1);
            // Shows the same Name value that the page Title binds to.
            var nameLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name", BindingMode.OneWay));
            nameGrid.Children.Add(nameLabel);
            header.Children.Add(nameGrid);

            // Has no children; it only fills the Auto column with its 5-unit vertical margin.
            var spacerGrid = new Grid
            {
                Margin = new Thickness(0, 5),
                Padding = new Thickness(0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(spacerGrid, 2);
            header.Children.Add(spacerGrid);

            // The logo takes the remaining 0.25* column. AspectFit with centering keeps it
            // unstretched inside the 4/6 side padding.
            var logoGrid = new Grid { Padding = new Thickness(4, 0, 6, 0) };
            Grid.SetColumn(logoGrid, 3);
            logoGrid.Children.Add(new CachedImage
            {
                Aspect = Aspect.AspectFit,
                BitmapOptimizations = true,
                HorizontalOptions = LayoutOptions.Center,
                Source = ToImageSource("ic_belneren_s"),
                VerticalOptions = LayoutOptions.Center
            });
            header.Children.Add(logoGrid);

            return header;
        }

        /// <summary>
        /// Row heights 0.45* and 0.55* sum to 1, so they are direct fractions of the body height.
        /// For example, 500 units split into 225 and 275. The padding comes from the
        /// DefaultLayoutMargin resource, which must be a Thickness or the cast throws.
        /// </summary>
        private Grid CreateVerticalLayout()
        {
            var layout = new Grid { Padding = (Thickness)FindResource("DefaultLayoutMargin") };
            Grid.SetRow(layout, 1);
            layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.45, GridUnitType.Star) });
            layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.55, GridUnitType.Star) });

            var visitsOuter = new Grid { Padding = new Thickness(0, 0, 0, 5) };
            Grid.SetRow(visitsOuter, 0);
            // The frame has zero padding and a 15-unit corner radius. The background image is cut
            // with a 15-unit RoundedTransformation so its corners line up with the frame on both
            // platforms.
            var visitsFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#7F1F1B"),
                CornerRadius = 15f
            };
            var visitsContent = new Grid();
            var background = new CachedImage
            {
                Aspect = Aspect.Fill,
                BitmapOptimizations = true,
                Source = ToImageSource("bck_dashboard")
            };
            // OnPlatform<double> is converted to double for the current platform at this point.
            // Both platforms give 15.
            background.Transformations.Add(new RoundedTransformation
            {
                Radius = (double)new OnPlatform<double> { Android = 15, iOS = 15 }
            });
            visitsContent.Children.Add(background);

            // Three rows: Auto for the title, then 0.8* and 0.2* of the rest. Only rows 0 and 1
            // get content here, so row 2 just reserves the bottom fifth.
            var visitsGrid = new Grid { RowSpacing = 0 };
            visitsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            visitsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.8, GridUnitType.Star) });
            visitsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.2, GridUnitType.Star) });
            visitsGrid.Children.Add(CreateVisitsTitle(new Thickness(10, 10, 0, 1)));

            var visitsCarouselGrid = new Grid();
            Grid.SetRow(visitsCarouselGrid, 1);
            // Items come from CarouselItemSource. Arrows and indicators are both off, so moving
            // between visits is by swipe only. Transitions are not animated.
            var visitsCarousel = new CarouselViewControl
            {
                Margin = new Thickness(10, 10, 10, 2),
                AnimateTransition = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IndicatorsShape = IndicatorsShape.Circle,
                ShowIndicators = false,
                InterPageSpacing = 10,
                Orientation = CarouselViewOrientation.Horizontal,
                ShowArrows = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = CreateVisitsTemplate()
            };
            visitsCarousel.SetBinding(CarouselViewControl.ItemsSourceProperty, "CarouselItemSource");
            visitsCarouselGrid.Children.Add(visitsCarousel);
            // The empty-state label goes into the same cell after the carousel, so it draws on top
            // of it whenever its trigger makes it visible.
            visitsCarouselGrid.Children.Add(CreateNoVisitsLabel());
            visitsGrid.Children.Add(visitsCarouselGrid);

            visitsContent.Children.Add(visitsGrid);
            visitsFrame.Content = visitsContent;
            visitsOuter.Children.Add(visitsFrame);
            layout.Children.Add(visitsOuter);

            var lowerOuter = new Grid { Padding = new Thickness(0, 5, 0, 5) };
            Grid.SetRow(lowerOuter, 1);
            var lowerInner = new Grid();
            var lowerGrid = new Grid { RowSpacing = 0 };
            lowerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.8, GridUnitType.Star) });
            lowerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.2, GridUnitType.Star) });

            // The ads carousel binds its ItemsSource to AdsCarouselTemplateViewModels and its
            // Position to CarouselAdPosition. These are the same paths the horizontal layout's ads
            // carousel uses, so both read one shared view-model position.
            var adsGrid = new Grid
            {
                Padding = new Thickness(3),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(adsGrid, 0);
            var adsCarousel = new CarouselViewControl
            {
                AnimateTransition = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IndicatorsShape = IndicatorsShape.Circle,
                InterPageSpacing = 10,
                Orientation = CarouselViewOrientation.Horizontal,
                ShowArrows = false,
                ShowIndicators = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = CreateVerticalAdTemplate()
            };
            adsCarousel.SetBinding(CarouselViewControl.ItemsSourceProperty, "AdsCarouselTemplateViewModels");
            adsCarousel.SetBinding(CarouselViewControl.PositionProperty, "CarouselAdPosition");
            adsGrid.Children.Add(adsCarousel);
            lowerGrid.Children.Add(adsGrid);

            // The upper-case labels and phone font size 12 are the only differences from the
            // horizontal layout's buttons. The helper puts them in row 1 (0.2*) under the ads.
            lowerGrid.Children.Add(CreateActionButtons("ZAMÓW RECEPTĘ", "UMÓW WIZYTĘ", 12));

            lowerInner.Children.Add(lowerGrid);
            lowerOuter.Children.Add(lowerInner);
            layout.Children.Add(lowerOuter);

            return layout;
        }

        /// <summary>
        /// Mirrors CreateVerticalLayout with columns instead of rows. The visits frame takes its
        /// look from the BoxStyle resource, the background image is not rounded, and the visits
        /// carousel shows arrows. A third row holds a button that opens all appointments.
        /// </summary>
        private Grid CreateHorizontalLayout()
        {
            var layout = new Grid { Padding = (Thickness)FindResource("DefaultLayoutMargin") };
            Grid.SetRow(layout, 1);
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.55, GridUnitType.Star) });
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.45, GridUnitType.Star) });

            var visitsOuter = new Grid { Padding = new Thickness(0, 0, 0, 5) };
            Grid.SetColumn(visitsOuter, 0);
            // Padding and BackgroundColor are set directly, and values set on the element take
            // precedence over BoxStyle setters for the same properties.
            var visitsFrame = new Frame
            {
                Padding = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.DarkRed,
                Style = (Style)FindResource("BoxStyle")
            };
            var visitsContent = new Grid();
            visitsContent.Children.Add(new CachedImage
            {
                Aspect = Aspect.Fill,
                BitmapOptimizations = true,
                Source = ToImageSource("bck_dashboard")
            });

            var visitsGrid = new Grid { RowSpacing = 0 };
            visitsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            visitsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.8, GridUnitType.Star) });
            // Unlike the vertical layout's 0.2* row, this Auto row holds the all-visits button and
            // takes only the button's height.
            visitsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            visitsGrid.Children.Add(CreateVisitsTitle(new Thickness(10, 10, 0, 3)));

            var visitsCarouselGrid = new Grid { BackgroundColor = Color.Transparent };
            Grid.SetRow(visitsCarouselGrid, 1);
            // VerticalOptions.Start places the carousel at the top of its 0.8* row, where the
            // vertical layout uses FillAndExpand.
            var visitsCarousel = new CarouselViewControl
            {
                AnimateTransition = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IndicatorsShape = IndicatorsShape.Circle,
                InterPageSpacing = 10,
                Orientation = CarouselViewOrientation.Horizontal,
                ShowArrows = true,
                ShowIndicators = false,
                VerticalOptions = LayoutOptions.Start,
                ItemTemplate = CreateVisitsTemplate()
            };
            visitsCarousel.SetBinding(CarouselViewControl.ItemsSourceProperty, "CarouselItemSource");
            visitsCarouselGrid.Children.Add(visitsCarousel);
            visitsCarouselGrid.Children.Add(CreateNoVisitsLabel());
            visitsGrid.Children.Add(visitsCarouselGrid);

            var allVisitsGrid = new Grid { BackgroundColor = Color.Transparent };
            Grid.SetRow(allVisitsGrid, 2);
            // Runs AllAppointmentCommand. The font is 11 units on phones and 22 on tablets, and
            // the background color comes from the DarkRed resource.
            var allVisitsButton = new RoundedButton
            {
                AutomationId = "AllAppointmentDashboardPage",
                BackgroundColor = (Color)FindResource("DarkRed"),
                BorderRadius = 15,
                Text = "Zobacz wszystkie wizyty",
                TextColor = Color.White,
                FontSize = IdiomSize(11, 22)
            };
            allVisitsButton.SetBinding(Button.CommandProperty, "AllAppointmentCommand");
            allVisitsGrid.Children.Add(allVisitsButton);
            visitsGrid.Children.Add(allVisitsGrid);

            visitsContent.Children.Add(visitsGrid);
            visitsFrame.Content = visitsContent;
            visitsOuter.Children.Add(visitsFrame);
            layout.Children.Add(visitsOuter);

            var rightOuter = new Grid { Padding = new Thickness(2, 0, 0, 5) };
            Grid.SetColumn(rightOuter, 1);
            var rightInner = new Grid();
            var rightGrid = new Grid { RowSpacing = 0 };
            rightGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.8, GridUnitType.Star) });
            // The 0.8* row holds the ads. The Auto row takes the natural height of the action
            // buttons placed there by CreateActionButtons.
            rightGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var adsGrid = new Grid
            {
                Padding = new Thickness(3),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(adsGrid, 0);
            // Leaves InterPageSpacing and Orientation at their defaults and does not animate
            // transitions. Item, position and template wiring otherwise match the vertical ads
            // carousel.
            var adsCarousel = new CarouselViewControl
            {
                AnimateTransition = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IndicatorsShape = IndicatorsShape.Circle,
                ShowIndicators = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = CreateHorizontalAdTemplate()
            };
            adsCarousel.SetBinding(CarouselViewControl.ItemsSourceProperty, "AdsCarouselTemplateViewModels");
            adsCarousel.SetBinding(CarouselViewControl.PositionProperty, "CarouselAdPosition");
            adsGrid.Children.Add(adsCarousel);
            rightGrid.Children.Add(adsGrid);

            // Title-case labels and phone font size 11 are passed to the shared button builder.
            rightGrid.Children.Add(CreateActionButtons("Zamów Receptę", "Umów wizytę", 11));

            rightInner.Children.Add(rightGrid);
            rightOuter.Children.Add(rightInner);
            layout.Children.Add(rightOuter);

            return layout;
        }

        /// <summary>
        /// Goes in root row 2, which is fixed at 60 units. The outer grid's margin comes from
        /// DefaultLayoutMargin and adds 5 units of padding above and 10 below. The frame is
        /// bottom-aligned with VerticalOptions.End.
        /// </summary>
        private Grid CreateHelpline()
        {
            var helplineOuter = new Grid
            {
                Margin = (Thickness)FindResource("DefaultLayoutMargin"),
                Padding = new Thickness(0, 5, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(helplineOuter, 2);

            // The tap recognizer is on the white frame itself, so a tap on the caption, number or
            // icon runs OpenDialerCommand.
            var helplineFrame = new Frame
            {
                Padding = new Thickness(0),
                AutomationId = "OpenDialerHorizontalDashboardPage",
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                Style = (Style)FindResource("BoxStyle"),
                VerticalOptions = LayoutOptions.End
            };
            // No command parameter is passed, so the displayed number text never reaches the
            // command.
            var dialerTap = new TapGestureRecognizer();
            dialerTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenDialerCommand");
            helplineFrame.GestureRecognizers.Add(dialerTap);

            var helplineGrid = new Grid { HeightRequest = 60 };
            // Weights 0.25, 0.45 and 0.3 sum to 1. On a 300-unit width the caption, number and
            // icon columns get 75, 135 and 90 units.
            helplineGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.25, GridUnitType.Star) });
            helplineGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.45, GridUnitType.Star) });
            helplineGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) });

            var captionGrid = new Grid();
            Grid.SetColumn(captionGrid, 0);
            // End alignment pushes the caption against the number column so the two read together.
            var captionStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Center
            };
            captionStack.Children.Add(new Label
            {
                Margin = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                Text = "Infolinia",
                TextColor = (Color)FindResource("DarkRed"),
                FontSize = IdiomSize(15, 25)
            });
            captionGrid.Children.Add(captionStack);
            helplineGrid.Children.Add(captionGrid);

            var numberGrid = new Grid();
            Grid.SetColumn(numberGrid, 1);
            // The number is fixed text for display only. It is bold and centered, at 20 units on
            // phones and 25 on tablets.
            numberGrid.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                Text = "22 000 00 00",
                TextColor = (Color)FindResource("DarkRed"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = IdiomSize(20, 25)
            });
            helplineGrid.Children.Add(numberGrid);

            var phoneIconGrid = new Grid();
            Grid.SetColumn(phoneIconGrid, 2);
            // The phone icon is held at a fixed width of 24 with no idiom scaling, unlike the
            // header icons.
            phoneIconGrid.Children.Add(new SvgCachedImage
            {
                Aspect = Aspect.AspectFit,
                BitmapOptimizations = true,
                HorizontalOptions = LayoutOptions.Center,
                Source = ToImageSource("resource://NorneTra.Resources.phone.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 24
            });
            helplineGrid.Children.Add(phoneIconGrid);

            helplineFrame.Content = helplineGrid;
            helplineOuter.Children.Add(helplineFrame);
            return helplineOuter;
        }

        /// <summary>
        /// Static so both layouts can share it. Only the padding differs between callers (bottom 1
        /// versus 3). The result is placed at row 0, column 0 of the caller's grid, whose first row
        /// is Auto so it takes the title's height.
        /// </summary>
        private static Grid CreateVisitsTitle(Thickness padding)
        {
            var titleRow = new Grid();
            Grid.SetRow(titleRow, 0);
            var titleGrid = new Grid { Padding = padding };
            Grid.SetColumn(titleGrid, 0);
            var titleStack = new StackLayout
            {
                Padding = new Thickness(5),
                Orientation = StackOrientation.Horizontal
            };
            // The calendar icon uses the same 20/50 idiom sizing as the header menu icon, aligned
            // to the top left beside the white title.
            titleStack.Children.Add(new SvgCachedImage
            {
                Aspect = Aspect.AspectFit,
                BitmapOptimizations = true,
                HorizontalOptions = LayoutOptions.Start,
                Source = ToImageSource("resource://NorneTra.Resources.calendar.svg"),
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = IdiomSize(20, 50),
                WidthRequest = IdiomSize(20, 50)
            });
            titleStack.Children.Add(new Label
            {
                Text = "Najbliższe wizyty",
                TextColor = Color.White,
                FontSize = IdiomSize(16, 26)
            });
            titleGrid.Children.Add(titleStack);
            titleRow.Children.Add(titleGrid);
            return titleRow;
        }

        /// <summary>
        /// Starts hidden. It is shown only while the DataTrigger matches, meaning the
        /// EnumerableCountConverter resource has turned CarouselItemSource into a value equal to
        /// "0". When the source later gains items the trigger stops matching, its setter is undone,
        /// and IsVisible returns to false.
        /// </summary>
        private static Label CreateNoVisitsLabel()
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                Text = "Brak zarejestrowanych wizyt",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = IdiomSize(15, 28)
            };
            // The converter is looked up once, while the trigger is built. A missing or wrongly
            // typed EnumerableCountConverter resource fails here rather than at binding time.
            var emptyTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("CarouselItemSource", converter: (IValueConverter)FindResource("EnumerableCountConverter")),
                Value = "0"
            };
            emptyTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            label.Triggers.Add(emptyTrigger);
            return label;
        }

        /// <summary>
        /// No ColumnDefinitions are added. The grid creates a column for each index used, so the
        /// two buttons split the width evenly. The returned grid is placed in row 1 of the caller's
        /// grid.
        /// </summary>
        private static Grid CreateActionButtons(string prescriptionText, string scheduleText, double phoneFontSize)
        {
            var buttonsGrid = new Grid { BackgroundColor = Color.Transparent };
            Grid.SetRow(buttonsGrid, 1);

            var prescriptionGrid = new Grid();
            Grid.SetColumn(prescriptionGrid, 0);
            // Automation IDs and command paths are fixed for both layouts. Only the label text and
            // the phone font size vary per caller.
            prescriptionGrid.Children.Add(CreateActionButton("RedirectToCallForReceipt", "CallPrescriptionListCommand", prescriptionText, phoneFontSize));
            buttonsGrid.Children.Add(prescriptionGrid);

            var scheduleGrid = new Grid();
            Grid.SetColumn(scheduleGrid, 1);
            scheduleGrid.Children.Add(CreateActionButton("RedirectToCallForScheduleVisit", "CallSchedulesListCommand", scheduleText, phoneFontSize));
            buttonsGrid.Children.Add(scheduleGrid);

            return buttonsGrid;
        }

        /// <summary>
        /// The phone font comes from the caller, and tablets always get 22. For example, the
        /// vertical layout passes 12, giving 12 on a phone and 22 on a tablet. The command is
        /// resolved by path against the inherited BindingContext.
        /// </summary>
        private static RoundedButton CreateActionButton(string automationId, string commandPath, string text, double phoneFontSize)
        {
            var button = new RoundedButton
            {
                AutomationId = automationId,
                BackgroundColor = Color.White,
                BorderRadius = 2,
                Text = text,
                FontAttributes = FontAttributes.Bold,
                TextColor = (Color)FindResource("DarkRed"),
                FontSize = IdiomSize(phoneFontSize, 22)
            };
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }

        /// <summary>
        /// The OnIdiom&lt;double&gt; is converted to double at call time using the current
        /// Device.Idiom. For example, IdiomSize(16, 26) yields 16 on a phone and 26 on a tablet.
        /// </summary>
        private static double IdiomSize(double phone, double tablet)
        {
            return new OnIdiom<double> { Phone = phone, Tablet = tablet };
        }

        private static ImageSource ToImageSource(string source)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
        }

        /// <summary>
        /// Reads straight from the application-level ResourceDictionary. A missing key throws
        /// rather than returning null, and callers cast the result to Thickness, Style, Color or
        /// IValueConverter, so a value of the wrong type throws InvalidCastException.
        /// </summary>
        private static object FindResource(string key)
        {
            return Application.Current.Resources[key];
        }
    }
}
