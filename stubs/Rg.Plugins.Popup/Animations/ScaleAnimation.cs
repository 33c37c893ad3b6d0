// Stand-in for Rg.Plugins.Popup.Animations.ScaleAnimation of the Rg.Plugins.Popup package, the only
// popup animation the apps use. There is nothing to draw here, so it only holds what the XAML sets;
// a popup is on screen as soon as it is pushed and gone as soon as it is popped.
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Center;

        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Center;

        /// <summary>Scale the content starts from when the popup comes in.</summary>
        public double ScaleIn { get; set; } = 1;

        /// <summary>Scale the content ends at when the popup goes out.</summary>
        public double ScaleOut { get; set; } = 1;

        /// <summary>Milliseconds.</summary>
        public uint DurationIn { get; set; }

        /// <summary>Milliseconds.</summary>
        public uint DurationOut { get; set; }

        public Easing EasingIn { get; set; } = Easing.Linear;

        public Easing EasingOut { get; set; } = Easing.Linear;

        /// <summary>Whether the dimmed background fades with the popup.</summary>
        public bool HasBackgroundAnimation { get; set; }
    }
}
