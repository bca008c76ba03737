/*
 * Code-behind for a XAML view compiled at build time, whose constructor only loads the
 * markup-defined layout.
 */
using Guillotine.Shared.Extensions;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamRosterPopup
    {
        public TeamRosterPopup()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
