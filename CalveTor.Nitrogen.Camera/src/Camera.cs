/*
 * Registers CameraService in the shared container as the implementation resolved for
 * ICameraService.
 */
using CalveTor.Nitrogen.Camera.Services;
using CalveTor.Nitrogen.Common.Data.Container;

namespace CalveTor.Nitrogen.Camera
{
    public static class Camera
    {
        public static void Init()
        {
            Container.Current.Register<ICameraService, CameraService>();
        }
    }
}
