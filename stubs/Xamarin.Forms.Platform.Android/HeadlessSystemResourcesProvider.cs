// Stand-in for the Android system resources provider of Xamarin.Forms.Platform.Android (what
// Forms.Init registers in DependencyService): the platform text styles under Device.Styles' keys.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class HeadlessSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // Application's constructor calls this once Application.Current is the new
            // application, so this is where the screen starts following its pages.
            if (Application.Current != null)
                HeadlessScreen.Attach(Application.Current);

            var resources = new ResourceDictionary();
            resources.Add(Device.Styles.TitleStyleKey, TextStyle(NamedSize.Title));
            resources.Add(Device.Styles.SubtitleStyleKey, TextStyle(NamedSize.Subtitle));
            resources.Add(Device.Styles.BodyStyleKey, TextStyle(NamedSize.Body));
            resources.Add(Device.Styles.ListItemTextStyleKey, TextStyle(NamedSize.Default));
            resources.Add(Device.Styles.ListItemDetailTextStyleKey, TextStyle(NamedSize.Small));
            resources.Add(Device.Styles.CaptionStyleKey, TextStyle(NamedSize.Caption));
            return resources;
        }

        static Style TextStyle(NamedSize size)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) });
            return style;
        }
    }
}
