/*
 * Binds the page to the given view model, takes its title from it, and keeps a cancellation source
 * that is made new on each appearance and cancelled on disappearance.
 */
using System.Threading;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Guillotine.Shared.Models;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;

namespace Guillotine.Views
{
    public partial class FCFSConfirmPage : ContentPage
    {
		CancellationTokenSource _cts;
        public FCFSConfirmPage (FCFSConfirmViewModel vm)
        {
            VM = vm;
            InitializeComponent ();
			Title = VM.Title;
		}
		protected FCFSConfirmViewModel VM
		{
			get => BindingContext as FCFSConfirmViewModel;
			set => BindingContext = value;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			_cts = new CancellationTokenSource();

		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Skips cancelling when the page never appeared or the source is already cancelled.
			if(_cts?.IsCancellationRequested == false)
			{
				_cts.Cancel();
			}

		}
    }
}
