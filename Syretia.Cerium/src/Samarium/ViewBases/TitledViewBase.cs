/*
 * Adds a styled title label and then a faded divider, inset 15 on each side, after the base bar;
 * both go through the overridable AddContent, which decides where they land.
 */
using Syretia.Samarium.Controls;
using Syretia.Samarium.Resourcing;
using Xamarin.Forms;

namespace Syretia.Samarium.ViewBases
{
    public abstract class TitledViewBase : SyretiaViewBase
    {
        public TitledViewBase(string title, SyretiaStatusBarType syretiaStatusBarType) : base(syretiaStatusBarType)
        {
            AddContent(new Label { Text = title, Style = SyretiaResources.Get<Style>("PageTitleText") });
            AddContent(new BoxView
            {
                Style = SyretiaResources.Get<Style>("SecondaryDivider"),
                Opacity = .3,
                Margin = new Thickness(15, 0),
            });
        }
    }
}
