/*
 * Button subclass that turns off Android's default elevation when created; other platforms keep
 * stock behaviour.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using static Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Button;

namespace Guillotine.Controls
{
    public class CustomButton : Button
    {

        public CustomButton()
        {
            On<Android>().RemoveElevation();
        }
    }
}
