namespace CalveTor.Nitrogen.Camera.Droid
{
    /// <summary>
    /// Ids of the library's Android resources: the camera layout and its views.
    /// </summary>
    public partial class Resource
    {
        public partial class Id
        {
            public const int takePhotoButton = 0x7f080000;
            public const int textureView = 0x7f080001;
        }

        public partial class Layout
        {
            public const int CameraLayout = 0x7f0b0000;
        }
    }
}
