namespace CalveTor.Silicon.Syretia.Droid
{
    /// <summary>
    /// Ids of the app's Android resources.
    /// </summary>
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int CalveTor_Syretia = 0x7f020000;
            public const int icon = 0x7f020001;
        }
    }
}
