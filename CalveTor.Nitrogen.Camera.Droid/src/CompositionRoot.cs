using CalveTor.Nitrogen.Camera.Droid.Services;
using CalveTor.Nitrogen.Camera.Services;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Camera.Droid
{
    /// <summary>
    /// Android entry point for wiring platform services.
    /// </summary>
    public static class CompositionRoot
    {
        /// <summary>
        /// Tells the <see cref="DependencyService"/> which implementations to use.
        /// </summary>
        public static void Init()
        {
            // Registration must run before shared code calls
            // DependencyService.Get<ICameraPlatformService>, or no implementation is found.
            DependencyService.Register<ICameraPlatformService, CameraPlatformService>();
        }
    }
}
