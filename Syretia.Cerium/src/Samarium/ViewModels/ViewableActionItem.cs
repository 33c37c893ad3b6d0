using System.Windows.Input;
using System.Xml.Serialization;
using Syretia.Cerium.Contracts.Messages.Events;
using Xamarin.Forms;

namespace Syretia.Samarium.ViewModels
{
    /// <summary>
    /// An actionable shown as a row with an icon and a description; tapping it announces it.
    /// </summary>
    public class ViewableActionItem : Actionable
    {
        public ImageSource Icon { get; set; }

        public string Description { get; set; }

        [XmlIgnore]
        public ICommand ActionItemCommand => new Command(() => CalveTor.Nitrogen.Common.Helpers.Messaging.Send(new ActionItemClickEvent(this)));
    }
}
