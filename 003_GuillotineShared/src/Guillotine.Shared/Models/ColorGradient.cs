using System;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    // The standings, scoreboard and draft-order rows call it to shade a rank.
    public static class ColorGradient
    {
        // The color at position index of count steps going evenly from start (index 0) to end (index count - 1).
        public static Color GetGradientColor(int index, int count, Color start, Color end)
        {
            double fraction = count > 1 ? Math.Max(0, Math.Min(1, (double)index / (count - 1))) : 0;

            return new Color(start.R + (end.R - start.R) * fraction,
                             start.G + (end.G - start.G) * fraction,
                             start.B + (end.B - start.B) * fraction,
                             start.A + (end.A - start.A) * fraction);
        }
    }
}
