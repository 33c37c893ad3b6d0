namespace Syretia.Samarium.Resourcing
{
    using Xamarin.Forms;

    /// <summary>
    /// Reads the application's resources by key, and the images the Samarium screens show.
    /// </summary>
    public static class SyretiaResources
    {
        /// <summary>
        /// The resource under the key, or the type's default when the application has none.
        /// </summary>
        public static T Get<T>(string key)
        {
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var value) && value is T typed)
                return typed;

            return default(T);
        }

        /// <summary>
        /// Each image is the file of its own name in the app's assets.
        /// </summary>
        public static class Imaging
        {
            public static ImageSource HomeIcon => Image(nameof(HomeIcon));
            public static ImageSource ProfileIcon => Image(nameof(ProfileIcon));
            public static ImageSource AgreementIcon => Image(nameof(AgreementIcon));
            public static ImageSource UploadsIcon => Image(nameof(UploadsIcon));
            public static ImageSource LogoutIcon => Image(nameof(LogoutIcon));
            public static ImageSource MainMenuLogoutIcon => Image(nameof(MainMenuLogoutIcon));
            public static ImageSource MainMenuHeaderBackground => Image(nameof(MainMenuHeaderBackground));
            public static ImageSource MainMenuLogo => Image(nameof(MainMenuLogo));
            public static ImageSource Statusbarbackground => Image(nameof(Statusbarbackground));
            public static ImageSource AssistAccident => Image(nameof(AssistAccident));
            public static ImageSource AssistRoadside => Image(nameof(AssistRoadside));
            public static ImageSource AssistMedical => Image(nameof(AssistMedical));
            public static ImageSource AssistHome => Image(nameof(AssistHome));
            public static ImageSource AssistDrive => Image(nameof(AssistDrive));
            public static ImageSource AssistWindscreen => Image(nameof(AssistWindscreen));

            private static ImageSource Image(string name) => ImageSource.FromFile(name + ".png");
        }
    }
}
