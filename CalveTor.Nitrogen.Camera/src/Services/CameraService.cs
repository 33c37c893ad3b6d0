using System.Threading.Tasks;
using CalveTor.Nitrogen.Camera.Dtos;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Camera.Services
{
    /// <summary>
    /// Forwards every call to the platform implementation.
    /// </summary>
    public class CameraService : ICameraService, ICameraPlatformService
    {
        private readonly ICameraPlatformService _platformService;

        public CameraService()
        {
            // NewInstance gives this service its own platform implementation instead of
            // DependencyService's cached one. Get returns null when no platform registration
            // exists.
            _platformService = DependencyService.Get<ICameraPlatformService>(DependencyFetchTarget.NewInstance);
        }

        /// <summary>
        /// Calls the device camera to take a picture, stores it based on the save options, and returns
        /// the image path as a string.
        /// </summary>
        /// <param name="cameraData">Custom camera options</param>
        /// <returns>CameraResult with parameters from the response.</returns>
        public Task<CameraResult> TakePicture(CustomCameraData cameraData = null)
        {
            return _platformService.TakePicture(cameraData);
        }
    }
}
