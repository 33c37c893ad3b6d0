// Stand-in for Rg.Plugins.Popup.Enums.MoveAnimationOptions of the Rg.Plugins.Popup package: where
// an animated popup comes in from and goes out to (the XAML sets PositionIn/PositionOut="Center").
namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom,
    }
}
