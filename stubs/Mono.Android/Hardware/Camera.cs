// Stand-in for Android.Hardware.Camera of Mono.Android. This device has no camera: Open fails as
// Android's does when no camera can be connected, so no Camera object is ever made.
using System;
using Android.Graphics;

namespace Android.Hardware
{
    public enum CameraFacing
    {
        Back = 0,
        Front = 1,
    }

    public sealed class Camera
    {
        Camera()
        {
        }

        public static Camera Open(int cameraId)
        {
            throw new InvalidOperationException("Fail to connect to camera service: this device has no camera.");
        }

        public void SetPreviewTexture(SurfaceTexture surfaceTexture)
        {
        }

        public void SetDisplayOrientation(int degrees)
        {
        }

        public void StartPreview()
        {
        }

        public void StopPreview()
        {
        }

        public void Release()
        {
        }
    }
}
