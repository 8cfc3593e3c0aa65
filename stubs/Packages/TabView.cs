// Stand-in for Xam.Plugin.TabView: a row of header buttons, one per tab (HeaderBackgroundColor;
// the selected tab's header in bold), above the selected tab's content. Tapping a header shows
// its tab's content.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Xam.Plugin.TabView
{
    public class TabItem
    {
        public TabItem(string headerText, View content)
        {
            HeaderText = headerText;
            Content = content;
        }

        public string HeaderText { get; }
        public View Content { get; }
    }

    public class TabViewControl : ContentView
    {
        public static readonly BindableProperty HeaderBackgroundColorProperty =
            BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(TabViewControl), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((TabViewControl)bindable).ColorHeaders());

        private readonly List<TabItem> tabs;
        private readonly List<Button> headers = new List<Button>();
        private readonly ContentView body = new ContentView { VerticalOptions = LayoutOptions.FillAndExpand };

        public TabViewControl(List<TabItem> tabItems, int selectedTabIndex)
        {
            tabs = tabItems;
            var headerRow = new Grid { ColumnSpacing = 0 };
            for (var i = 0; i < tabs.Count; i++)
            {
                var index = i;
                var header = new Button { Text = tabs[i].HeaderText };
                header.Clicked += (sender, e) => Select(index);
                headers.Add(header);
                headerRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                headerRow.Children.Add(header, i, 0);
            }
            Content = new StackLayout { Spacing = 0, Children = { headerRow, body } };
            Select(selectedTabIndex);
        }

        public Color HeaderBackgroundColor
        {
            get => (Color)GetValue(HeaderBackgroundColorProperty);
            set => SetValue(HeaderBackgroundColorProperty, value);
        }

        private void ColorHeaders()
        {
            foreach (var header in headers)
                header.BackgroundColor = HeaderBackgroundColor;
        }

        private void Select(int index)
        {
            for (var i = 0; i < headers.Count; i++)
                headers[i].FontAttributes = i == index ? FontAttributes.Bold : FontAttributes.None;
            body.Content = tabs[index].Content;
        }
    }
}
