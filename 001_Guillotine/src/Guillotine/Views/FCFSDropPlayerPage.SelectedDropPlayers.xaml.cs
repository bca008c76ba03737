/*
 * Gives the page a changeable collection of rostered player view models as its selected drop
 * players.
 */
using Guillotine.Shared.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FCFSDropPlayerPage : ContentPage
    {
        /// <summary>
        /// An ObservableCollection raises change notifications, so any view bound to it updates
        /// when items are added or removed.
        /// </summary>
        public ObservableCollection<RosteredPlayerViewModel> SelectedDropPlayers { get; set; }
    }
}
