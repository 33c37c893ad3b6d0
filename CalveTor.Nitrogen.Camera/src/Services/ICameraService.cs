namespace CalveTor.Nitrogen.Camera.Services
{
    /// <summary>
    /// Takes a picture with the device's camera.
    /// </summary>
    public interface ICameraService : ICameraPlatformService
    {
    }
}
