/*
 * Page constructor that binds a new FreeAgencyPickupVM and sets the date picker range by platform.
 * On iOS the range runs from today to seven days ahead, and list taps are resolved by position to
 * a row whose item is passed to SetFaabForPickup. On other platforms the range runs from tomorrow
 * to eight days ahead.
 */
using Guillotine.Models;
using Guillotine.Shared.Models;
using Guillotine.Shared.ViewModels;
using Guillotine.Utility;
using Guillotine.ViewModels;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
	public partial class FAABLandingPage : ContentPage
	{
		public FAABLandingPage()
		{
			InitializeComponent();
			var vm = new FreeAgencyPickupVM();
			this.BindingContext = vm;

			//Adjustments for iOS
			if (Device.RuntimePlatform == Device.iOS)
			{
				datePicker.MinimumDate = DateTime.Today;
				datePicker.MaximumDate = DateTime.Today.AddDays(7);

				freeAgentListTapRecognizer.Tapped += (sender, e) =>
					{
						// Maps the tap point to a list row; taps that land outside a data row do
						// not yield RowInfo and are ignored.
						var pos = e.GetPosition(FreeAgentListView);
						var pInfo = FreeAgentListView.GetBindingRowDataByPoint(pos);
						if (pInfo is RowInfo rInfo)
						{
							// If the row data is not a FreeAgentForPickup, `as` yields null and
							// the command still runs, with a null parameter.
							var faab = rInfo.RowData as FreeAgentForPickup;
							(this.BindingContext as FreeAgencyPickupVM).SetFaabForPickup.Execute(faab);
						}
					};
			}
			else
			{
				datePicker.MinimumDate = DateTime.Today.AddDays(1);
				datePicker.MaximumDate = DateTime.Today.AddDays(8);
			}
			
		}
	}
}
