using System.Threading.Tasks;
using CalveTor.Nitrogen.Camera.Dtos;

namespace CalveTor.Nitrogen.Camera.Services
{
    /// <summary>
    /// Each platform implements this, and CameraService resolves it through DependencyService.
    /// cameraData may be null.
    /// </summary>
    public interface ICameraPlatformService
    {
        /// <summary>
        /// Calls the device camera to take a picture, stores it based on the save options, and returns
        /// the image path as a string.
        /// </summary>
        /// <param name="cameraData">Custom camera options</param>
        /// <returns>CameraResult with parameters from the response.</returns>
        Task<CameraResult> TakePicture(CustomCameraData cameraData = null);
    }
}
