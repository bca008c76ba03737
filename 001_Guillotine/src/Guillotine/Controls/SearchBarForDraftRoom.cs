using Xamarin.Forms;

namespace Guillotine.Controls
{
    // Player search bar of the draft room, also used by the trade, FCFS and FAAB add-player pages.
    // Its look is the native renderer's business; here it is a plain SearchBar.
    public class SearchBarForDraftRoom : SearchBar
    {
    }
}
