using Syretia.Samarium.Resourcing;

namespace Syretia.Samarium.Controls
{
    /// <summary>
    /// The bar of status-bar height at the top of a screen, with the button that opens the main
    /// menu.
    /// </summary>
    public class SyretiaMenubar : SyretiaToolbar
    {
        public SyretiaMenubar()
        {
            HeightRequest = SyretiaResources.Get<double>("StatusbarHeight");
        }
    }
}
