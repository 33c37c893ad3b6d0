namespace Syretia.Silicon.Fleet.Droid
{
    /// <summary>
    /// Ids of the app's Android resources.
    /// </summary>
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int icon = 0x7f020000;
        }
    }
}
