using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    // Color.GetHexString(), which the message board models call: "#RRGGBB".
    public static class ColorExtensions
    {
        public static string GetHexString(this Color color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", (int)System.Math.Round(color.R * 255), (int)System.Math.Round(color.G * 255), (int)System.Math.Round(color.B * 255));
        }
    }
}
