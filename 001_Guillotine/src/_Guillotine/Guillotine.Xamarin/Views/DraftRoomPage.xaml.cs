/*
 * Declares part of a Xamarin.Forms content page that holds a single cancellation token source
 * field.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using System.Threading;

using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class DraftRoomPage : ContentPage
    {
        private System.Threading.CancellationTokenSource cts_EventHandlers;
    }
}
