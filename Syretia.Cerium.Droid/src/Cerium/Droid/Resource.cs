namespace Syretia.Cerium.Droid
{
    /// <summary>
    /// Ids of the library's Android resources: the map pin images.
    /// </summary>
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int map_assistance_location = 0x7f020000;
            public const int map_provider_icon = 0x7f020001;
            public const int map_service_completed = 0x7f020002;
        }
    }
}
