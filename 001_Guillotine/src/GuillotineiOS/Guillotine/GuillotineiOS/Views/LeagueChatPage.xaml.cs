/*
 * Builds the league chat screen in code and binds every control by property name to a
 * LeagueChatViewModel, which becomes the page's BindingContext. A two-tab menu of buttons and
 * underlines takes its styles from the view model to show which tab is active. The league chat
 * list and the direct messages list sit in the same grid cell, and the view model's visibility
 * flags decide which one shows. The message input bar shows only with league chat. GroupMessages
 * turns a message's entry date into a day-level key for list group headers.
 */
using System;
using System.Globalization;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueChatPage : ContentPage
    {
        /// <summary>
        /// Holds the same view model instance that is assigned as BindingContext.
        /// </summary>
        LeagueChatViewModel _viewModel;
        public LeagueChatPage()
        {
            InitializeComponent();
            // The layout is built before the context is set. Its bindings name only a path, so
            // they resolve once BindingContext is assigned on the next line.
            BuildLayout();
            BindingContext = this._viewModel = new LeagueChatViewModel();
        }

        //Page layout and bindings to the view model
        private void BuildLayout()
        {
            var closeButton = new Button { Text = "Close" };
            // nameof keeps each binding path checked at compile time against the view model's
            // property names.
            closeButton.SetBinding(Button.CommandProperty, nameof(LeagueChatViewModel.CloseCommand));

            var leagueChatButton = new Button { Text = "League Chat" };
            leagueChatButton.SetBinding(Button.CommandProperty, nameof(LeagueChatViewModel.ShowLeagueChatMessagesCommand));
            // The tab's look comes from the view model, so the active-tab highlight follows
            // whatever the commands set.
            leagueChatButton.SetBinding(VisualElement.StyleProperty, nameof(LeagueChatViewModel.LeagueChatMenuButtonStyle));

            var directMessagesButton = new Button { Text = "Direct Messages" };
            directMessagesButton.SetBinding(Button.CommandProperty, nameof(LeagueChatViewModel.ShowDirectMessagesCommand));
            directMessagesButton.SetBinding(VisualElement.StyleProperty, nameof(LeagueChatViewModel.DirectMessagesMenuButtonStyle));

            // A 2-unit strip under each tab, styled by the view model to mark the active tab.
            var leagueChatUnderline = new BoxView { HeightRequest = 2 };
            leagueChatUnderline.SetBinding(VisualElement.StyleProperty, nameof(LeagueChatViewModel.LeagueChatMenuUnderlineStyle));

            var directMessagesUnderline = new BoxView { HeightRequest = 2 };
            directMessagesUnderline.SetBinding(VisualElement.StyleProperty, nameof(LeagueChatViewModel.DirectMessagesMenuUnderlineStyle));

            // Two equal star columns split the width evenly between the tabs. Row 0 holds the
            // buttons and row 1 the underlines.
            var menu = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            menu.Children.Add(leagueChatButton, 0, 0);
            menu.Children.Add(directMessagesButton, 1, 0);
            menu.Children.Add(leagueChatUnderline, 0, 1);
            menu.Children.Add(directMessagesUnderline, 1, 1);

            sflvLeagueChatMessages = new SfListView();
            sflvLeagueChatMessages.SetBinding(VisualElement.IsVisibleProperty, nameof(LeagueChatViewModel.ShowLeagueChatMessages));
            sflvLeagueChatMessages.SetBinding(SfListView.ItemsSourceProperty, nameof(LeagueChatViewModel.LeagueChatMessages));

            sflvDirectMessages = new SfListView();
            sflvDirectMessages.SetBinding(VisualElement.IsVisibleProperty, nameof(LeagueChatViewModel.ShowDirectMessages));
            sflvDirectMessages.SetBinding(SfListView.ItemsSourceProperty, nameof(LeagueChatViewModel.DirectMessages));
            // Only the direct messages list has a tap command. Tapping a league chat message does
            // nothing.
            sflvDirectMessages.SetBinding(SfListView.TapCommandProperty, nameof(LeagueChatViewModel.ShowDirectMessageThreadCommand));

            var messageEntry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };
            messageEntry.SetBinding(VisualElement.IsVisibleProperty, nameof(LeagueChatViewModel.ShowLeagueChatMessages));
            // TwoWay is needed here so text typed by the user flows back into the view model's
            // Message property.
            messageEntry.SetBinding(Entry.TextProperty, nameof(LeagueChatViewModel.Message), BindingMode.TwoWay);
            // Pressing return and tapping Send both run the same add-message command.
            messageEntry.SetBinding(Entry.ReturnCommandProperty, nameof(LeagueChatViewModel.AddLeagueChatMessageCommand));

            var sendButton = new Button { Text = "Send" };
            sendButton.SetBinding(VisualElement.IsVisibleProperty, nameof(LeagueChatViewModel.ShowLeagueChatMessages));
            sendButton.SetBinding(Button.CommandProperty, nameof(LeagueChatViewModel.AddLeagueChatMessageCommand));

            var inputBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { messageEntry, sendButton }
            };

            // Rows are close button, menu, message list and input bar. The star row gives the list
            // all height left over after the auto rows.
            var layout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            layout.Children.Add(closeButton, 0, 0);
            layout.Children.Add(menu, 0, 1);
            layout.Children.Add(sflvLeagueChatMessages, 0, 2);
            // Both lists occupy cell (0,2) and overlap. Only the visibility bindings keep one of
            // them hidden.
            layout.Children.Add(sflvDirectMessages, 0, 2);
            layout.Children.Add(inputBar, 0, 3);

            Content = layout;
        }

        //Setup Group Headers
        private void GroupMessages(Syncfusion.ListView.XForms.GroupingRequestEventArgs args)
        {
            // The item must be a GuillotineChatMessage, or the cast throws.
            var groupmessages = ((GuillotineChatMessage)args.ItemData).DateTimeEntered.DateTime;
            int month = groupmessages.Month;
            // Invariant culture keeps the month abbreviation the same on every device locale.
            string monthstring = CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedMonthName(month);
            // For example, month 3 and day 7 give "Mar 7, " followed by the year. The day has no
            // leading zero.
            string strAbbMonthNameABCUSGPDJ = monthstring + " " + groupmessages.Day + ", " + groupmessages.Year;
            // Key and Group are the same string, so all messages from one calendar day share a
            // header whatever their time of day.
            args.GroupResult = new GroupResult()
            {
                Key = strAbbMonthNameABCUSGPDJ,
                Group = strAbbMonthNameABCUSGPDJ
            }; 
        }
    }
}
