using System;
using Syretia.Samarium.Droid.CustomEffects;
using Xamarin.Forms;

// The shared Shadow effect resolves "Syretia.ShadowEffect" to this class.
[assembly: ResolutionGroupName("Syretia")]
[assembly: ExportEffect(typeof(ShadowEffect), "ShadowEffect")]

namespace Syretia.Samarium.Droid.CustomEffects
{
    public partial class ShadowEffect
    {
        /// <summary>
        /// How far the view is raised, in dp.
        /// </summary>
        private const float ShadowElevation = 4;

        /// <summary>
        /// Raises the view above its parent, so that Android draws the shadow under it. A failure
        /// is written to the console, so attaching the effect never throws.
        /// </summary>
        private void UpdateShadow()
        {
            try
            {
                Container.Elevation = ShadowElevation * Container.Resources.DisplayMetrics.Density;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }
    }
}
