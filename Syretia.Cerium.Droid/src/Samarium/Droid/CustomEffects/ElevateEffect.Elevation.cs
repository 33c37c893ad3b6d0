using System;

namespace Syretia.Samarium.Droid.CustomEffects
{
    public partial class ElevateEffect
    {
        /// <summary>
        /// How far the view is raised, in dp.
        /// </summary>
        private const float RaisedElevation = 4;

        /// <summary>
        /// Raises the view above its parent. A failure is written to the console, so attaching the
        /// effect never throws.
        /// </summary>
        private void UpdateElevation()
        {
            try
            {
                Container.Elevation = RaisedElevation * Container.Resources.DisplayMetrics.Density;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }
    }
}
