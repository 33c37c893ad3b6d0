/*
 * Shared base for the app's view models: each instance resolves the styling and resource services
 * from the shared container and sets a platform-dependent base padding.
 */
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts;
using Xamarin.Forms;

namespace CalveTor.Silicon.ViewModels
{
    public abstract class SiliconViewModelBase: NitrogenViewModelBase
    {
        /// <summary>
        /// All three constants are 10. On a platform other than these three, Device.OnPlatform runs
        /// none of the actions and BasePadding stays 0.
        /// </summary>
        private const int IOsPadding = 10;
        private const int WinPhonePadding = 10;
        private const int AndroidPadding = 10;
        
        private int _basePadding;

        /// <summary>
        /// Every read calls the helper again; nothing is stored here.
        /// </summary>
        public ImageSource SyretiaImage
        {
            get { return AssetResourceHelper.GetImageSource("syretia_logo.png"); }
                    }

        public IStylingResourceService StylingResource { get; private set; }

        public IResourceService Resources { get; private set; }

        protected SiliconViewModelBase()
        {
            StylingResource = Container.Current.Resolve<IStylingResourceService>();
            Resources = Container.Current.Resolve<IResourceService>();
            
            Device.OnPlatform(
                iOS: () => BasePadding = IOsPadding,
                Android: () => BasePadding = AndroidPadding,
                WinPhone: () => BasePadding = WinPhonePadding);
        }

        public int BasePadding
        {
            get
            {
                return _basePadding;
            }
            private set
            {
                _basePadding = value;
                RaisePropertyChanged(() => BasePadding);
            }
        }

        /// <summary>
        /// Read from tenant configuration on each access, with no change notification.
        /// </summary>
        public string ApplicationTitle => App.TenantConfig.ApplicationTitle;
    }
}
