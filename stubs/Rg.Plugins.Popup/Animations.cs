// Stand-in for Rg.Plugins.Popup (not served here): popup animations; the text phone draws no frames, so they only hold their settings.
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    public interface IPopupAnimation
    {
    }
}

namespace Rg.Plugins.Popup.Enums
{
    /// <summary>
    /// Lacks the library's Center, Top and Right positions.
    /// </summary>
    public enum MoveAnimationOptions
    {
        Bottom,
        Left
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public abstract class BaseAnimation : IPopupAnimation
    {
        public uint DurationIn { get; set; } = 300;

        public uint DurationOut { get; set; } = 300;

        public Easing EasingIn { get; set; }

        public Easing EasingOut { get; set; }

        public bool HasBackgroundAnimation { get; set; } = true;

        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }
    }

    public class MoveAnimation : BaseAnimation
    {
    }

    public class ScaleAnimation : BaseAnimation
    {
    }
}
