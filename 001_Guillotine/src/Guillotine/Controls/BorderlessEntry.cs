using Xamarin.Forms;

namespace Guillotine.Controls
{
    // Entry drawn without the platform's border (used by TradeCreatePage for the FAAB amount).
    // The border is the native renderer's business; here it is a plain Entry.
    public class BorderlessEntry : Entry
    {
    }
}
