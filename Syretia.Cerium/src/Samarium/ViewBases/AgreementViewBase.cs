/*
 * Shows HTML terms in a titled view where the bar, title, divider and web view all scroll together
 * inside a ScrollView whose content height is fixed at 5300.
 */
using Syretia.Samarium.Controls;
using Syretia.Samarium.Resourcing;
using Xamarin.Forms;

namespace Syretia.Samarium.ViewBases
{
    public abstract class AgreementViewBase : TitledViewBase
    {
        ScrollView scroll;
        public AgreementViewBase(HtmlWebViewSource content, SyretiaStatusBarType syretiaStatusBarType) : base("Terms and conditions", syretiaStatusBarType)
        {
            scroll = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };
            WebView webViewTAndC = new WebView
            {
                Source = content,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            AddContent(webViewTAndC);

            // Content is still the inherited StackLayout at this point, so it is moved into the
            // scroll before Content is replaced.
            scroll.Content = Content;
            scroll.Content.HeightRequest = 5300;

            Content = scroll;
        }

        public override void Genisis()
        {
            // Jumps back to the top without animation; the returned task is not awaited.
            scroll.ScrollToAsync(0, 0, false);
        }
    }
}
