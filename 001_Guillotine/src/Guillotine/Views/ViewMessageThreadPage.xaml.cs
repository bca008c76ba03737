/*
 * Code-behind for a Xamarin.Forms page showing a message thread. It builds in code a DataTemplate
 * that lays out each MessageReply as a two-column grid, with the reply date and time on the left
 * and the author name followed by the body on the right. Styles and colors come from FindResource,
 * which checks the page's own resources before the application's.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Guillotine.Shared.Models;
using Guillotine.ViewModels;

namespace Guillotine.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ViewMessageThreadPage : ContentPage
  {
    public ViewMessageThreadPage()
    {
      InitializeComponent();
    }

    private DataTemplate CreateMessageReplyTemplate()
    {
      // The factory lambda runs for each templated item, so every reply gets its own views, and
      // the bindings resolve against that item's MessageReply.
      return new DataTemplate(() =>
      {
        var grid = new Grid
        {
          VerticalOptions = LayoutOptions.Start,
          Padding = new Thickness(5, 5, 5, 0),
          RowSpacing = 2
        };
        // The date column has a fixed width of 85 units, and the post column takes the rest.
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(85) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

        var dateStack = new StackLayout { Spacing = 0 };
        Grid.SetColumn(dateStack, 0);

        var dateLabel = new Label();
        // Both labels bind the same ReplyDate and split it into a date line and a time line. M has
        // no leading zero and dd always has two digits.
        dateLabel.SetBinding(Label.TextProperty, nameof(MessageReply.ReplyDate), stringFormat: "{0:M/dd/yyyy}");
        dateLabel.Style = (Style)FindResource("MessageDate");
        dateStack.Children.Add(dateLabel);

        var timeLabel = new Label();
        timeLabel.SetBinding(Label.TextProperty, nameof(MessageReply.ReplyDate), stringFormat: "{0:h:mm tt}");
        timeLabel.Style = (Style)FindResource("MessageDate");
        dateStack.Children.Add(timeLabel);

        grid.Children.Add(dateStack);

        var postLabel = new Label();
        Grid.SetColumn(postLabel, 1);
        postLabel.Style = (Style)FindResource("MessagePost");

        var formatted = new FormattedString();

        // The author span and the body span share one label, so the body text runs on right after
        // the italic author name.
        var authorSpan = new Span
        {
          FontAttributes = FontAttributes.Italic,
          TextColor = (Color)FindResource("Gray3"),
          FontSize = 14
        };
        authorSpan.SetBinding(Span.TextProperty, nameof(MessageReply.AuthorTeamNameLabel));
        formatted.Spans.Add(authorSpan);

        var bodySpan = new Span
        {
          FontAttributes = FontAttributes.None,
          TextColor = (Color)FindResource("Gray3"),
          FontSize = 14
        };
        bodySpan.SetBinding(Span.TextProperty, nameof(MessageReply.ReplyBody));
        formatted.Spans.Add(bodySpan);

        postLabel.FormattedText = formatted;
        grid.Children.Add(postLabel);

        return grid;
      });
    }

    /// <summary>
    /// When a key exists in both places, the page's value wins. The method returns null when
    /// neither has the key, and the Style casts then pass null through unchanged.
    /// </summary>
    private object FindResource(string key)
    {
      if (Resources != null && Resources.TryGetValue(key, out var value))
        return value;
      if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        return value;
      return null;
    }
  }
}
