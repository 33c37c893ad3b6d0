using Syretia.Samarium.Resourcing;
using Xamarin.Forms;

namespace Syretia.Samarium.Controls
{
    /// <summary>
    /// The top bar while a service request is open: its reference and details beside the menu
    /// button.
    /// </summary>
    public class SyretiaCaseDetailsToolbar : SyretiaToolbar
    {
        public SyretiaCaseDetailsToolbar(string caseReference, string caseDetail)
        {
            IconAction = Services.UIService.TriggerMainMenu();
            var color = SyretiaResources.Get<Color>("SamariumPrimaryTextColor");
            Children.Add(new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new Label { Text = caseReference, TextColor = color, FontAttributes = FontAttributes.Bold },
                    new Label { Text = caseDetail, TextColor = color }
                }
            });
        }
    }
}
