/*
 * Supplies a fixed colour palette by overriding the colour properties of
 * SiliconStylingResourceBase, with one colour chosen per platform. Each property is
 * expression-bodied, so a new Color is built from its hex string on every read.
 */
using CalveTor.Silicon.Common;
using Xamarin.Forms;
namespace Syretia.Silicon.Fleet.Services
{
    public class SyretiaStylingResourceService : SiliconStylingResourceBase
    {
        private Color LightGrey => Color.FromHex("#D9D9D9");
        public override Color PrimaryColor => Color.FromHex("#FFFFFF");
        public override Color SecondaryColor => Color.FromHex("#07599F");
        public override Color AccentColor => Color.FromHex("#231F20");
        public override Color FourthColor => Color.Black;
        /// <summary>
        /// Device.OnPlatform takes iOS, Android and Windows Phone values in that order, so inputs
        /// are light grey on iOS and Android and PrimaryColor on Windows Phone.
        /// </summary>
        public override Color InputBackgroundColor => Device.OnPlatform(LightGrey, LightGrey, PrimaryColor);

        public override Color ChoicesControlBackgroundColor => LightGrey;
        /// <summary>
        /// Returns the base dictionary without adding any entries.
        /// </summary>
        public override ResourceDictionary GetResourceDictionary()
        {
            var resourceDictionary = base.GetResourceDictionary();
            return resourceDictionary;
        }
    }
}
