namespace Syretia.Cerium.VALDERO.Droid
{
    /// <summary>
    /// Ids of the app's Android resources: the launcher activity's icon and theme.
    /// </summary>
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int icon = 0x7f020000;
        }

        public partial class Style
        {
            public const int materialTheme = 0x7f0c0000;
        }
    }
}
