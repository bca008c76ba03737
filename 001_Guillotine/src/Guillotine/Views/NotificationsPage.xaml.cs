/*
 * Code-behind for a page that hosts an SfPicker. It builds the editor view for the picker's first
 * column from the picker's item template, and when the selection changes it stores the key of the
 * first selected group in the page's BookingFilterViewModel.
 */
using System;
using System.Collections;
using FastRentApp.Models;
using FastRentApp.ViewModels;
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfPicker.XForms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        private BookingFilterViewModel _viewModel;

        public NotificationsPage()
        {
            InitializeComponent();
        }

        private void sfPicker_CreateEditorControl(object sender, CreateEditorControlEventArgs e)
        {
            // Only column 0 gets a custom view; the other columns keep whatever editor the event
            // already carries.
            if (e.Column == 0)
            {
                // The template comes from the BindableLayout item template attached to the
                // incoming view; without one, the item's text is shown instead.
                var dataTemplate = BindableLayout.GetItemTemplate(e.View);
                if (dataTemplate != null)
                {
                    Xamarin.Forms.View view;
                    // A selector chooses a template for each item, with e.View as the container,
                    // or the main page when e.View is null.
                    if (dataTemplate is DataTemplateSelector selector)
                        view = (Xamarin.Forms.View)selector.SelectTemplate(e.Item, e.View ?? Application.Current.MainPage).CreateContent();
                    else
                        view = ((DataTemplate)dataTemplate).CreateContent() as Xamarin.Forms.View;
                    // When the template's content is not a View, a Label bound to the item itself
                    // (path ".") takes its place.
                    if (view == null)
                    {
                        view = new Xamarin.Forms.Label();
                        view.BindingContext = e.Item;
                        ((Xamarin.Forms.Label)view).SetBinding(Xamarin.Forms.Label.TextProperty, ".");
                    }
                    else
                    {
                        view.Parent = sfPickersample;
                        var parentValues = new object[] { e.Item, e.View };
                        BindingValueProvider pickerValueProvider = new BindingValueProvider(this);
                        // The sender becomes the converter, or null when it is not an
                        // IValueConverter; the item and original view go in as the converter
                        // parameter.
                        pickerValueProvider.Converter = sender as IValueConverter;
                        pickerValueProvider.ConverterParameter = parentValues;
                        view.SetBinding(Label.TextProperty, pickerValueProvider);
                    }
                    e.View = view;
                }
                else
                {
                    e.View = new Label { Text = e.Item.ToString() };
                }
            }
        }

        public void View_BindingContextChanged(object sender, EventArgs e)
        {
            // Reads the label's binding context into a local and does nothing more.
            var items = (sender as Xamarin.Forms.Label).BindingContext;
        }

        private void SfPickersample_SelectionChanged(object sender, Syncfusion.SfPicker.XForms.PickerSelectionChangedEventArgs e)
        {
            if (this.BindingContext is BookingFilterViewModel _b)
            {
                // The first entry of the new selection must be a GroupResult whose Key is a
                // string.
                var r = (IList)e.NewValue;

                var selection = ((GroupResult)r[0]).Key;
                _b.CurrentPickerRowSelection = (string)selection;
                this.BindingContext = _b;
            }
        }
    }
}
