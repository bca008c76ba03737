/*
 * Builds in code the view for one news entry. It produces a header with a theme-dependent icon and
 * a bold name, then two labels that each show a bold fixed caption followed by bound text, then a
 * theme-coloured separator line. These are stacked vertically inside a ViewCell. All bindings use
 * paths only, so they resolve against whatever object becomes the cell's BindingContext.
 */
using System;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{   
    public partial class NewsPage : ContentPage
    {

        private sealed partial class NewsItemTemplate
        {
            /// <summary>
            /// Each call creates a brand-new set of controls and returns the ViewCell typed as
            /// object, so no cell shares a view instance with another.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var newsIcon = new ImageButton
                {
                    HeightRequest = 8d,
                    Margin = new Thickness(0, 1, 0, 0),
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(newsIcon, 0);
                // The source is chosen from the current app theme and swaps automatically when the
                // user switches between light and dark mode.
                newsIcon.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_NewsList_Light.png", "fl_icon_NewsList_Dark.png");

                var fullNameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 15d,
                    Margin = new Thickness(0, 2, 0, 0),
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(fullNameLabel, 1);
                // The path is resolved on the bound item; if that object has no FullName property,
                // the binding fails silently and the label stays empty.
                fullNameLabel.SetBinding(Label.TextProperty, "FullName");

                var header = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 10d,
                    Children = { newsIcon, fullNameLabel }
                };

                // The bound text lives in its own span so the bold caption span before it stays
                // fixed while only this part updates; the spans render concatenated on one label.
                var reportSpan = new Span { FontSize = 13d };
                reportSpan.SetBinding(Span.TextProperty, "Report");

                var reportLabel = new Label
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    FontSize = 13d,
                    VerticalOptions = LayoutOptions.Start,
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span
                            {
                                Text = "News Update: ",
                                FontAttributes = FontAttributes.Bold,
                                FontSize = 13d
                            },
                            reportSpan
                        }
                    }
                };
                Grid.SetRow(reportLabel, 1);
                Grid.SetColumn(reportLabel, 1);

                var insightSpan = new Span { FontSize = 13d };
                insightSpan.SetBinding(Span.TextProperty, "Insight");

                var insightLabel = new Label
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Start,
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span
                            {
                                Text = "Insight: ",
                                FontAttributes = FontAttributes.Bold,
                                FontSize = 13d
                            },
                            insightSpan
                        }
                    }
                };
                Grid.SetRow(insightLabel, 2);
                Grid.SetColumn(insightLabel, 1);

                // A frame with a 2-unit height request draws a thin horizontal rule; its margins
                // leave 6 units above it and 14 below before the next entry.
                var separator = new Frame
                {
                    HeightRequest = 2d,
                    Padding = new Thickness(0, 1, 0, 0),
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 6, 0, 14)
                };
                // Both keys must exist in the application resources and hold Color values; a
                // missing key makes the dictionary indexer throw, and a non-Color value makes the
                // cast throw.
                separator.SetAppThemeColor(
                    VisualElement.BackgroundColorProperty,
                    (Color)Application.Current.Resources["SystemGray4Light"],
                    (Color)Application.Current.Resources["SystemGray4Dark"]);

                // With Spacing set to 0, all vertical gaps come only from the children's margins,
                // for example the 5-unit top margin on the insight label.
                var viewCell = new ViewCell
                {
                    View = new StackLayout
                    {
                        Spacing = 0d,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness(0, 0, 0, 4),
                        Children = { header, reportLabel, insightLabel, separator }
                    }
                };

                return viewCell;
            }
        }
    }
}
