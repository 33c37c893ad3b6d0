using Xamarin.Forms;

namespace Syretia.Samarium.CustomEffects
{
    /// <summary>
    /// Casts a shadow under the element; the platform's ShadowEffect draws it.
    /// </summary>
    public class Shadow : RoutingEffect
    {
        public Shadow() : base("Syretia.ShadowEffect")
        {
        }

        public EffectFlow Flow { get; set; }
    }
}
