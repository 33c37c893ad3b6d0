/*
 * Registers SimpleIoc.Default as the provider behind ServiceLocator, then constructs a
 * BooleanToObjectConverter and both version-checking services without keeping any of them.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using CalveTor.Nitrogen.Common.Converters;
using CalveTor.Nitrogen.Common.Services;

namespace CalveTor.Silicon.Common
{
    internal class LinkerInclude
    {
        public LinkerInclude()
        {
            new SimpleIoc();
            // The lambda reads SimpleIoc.Default on each locator request rather than capturing one
            // instance here.
            ServiceLocator.SetLocatorProvider(() => (IServiceLocator)SimpleIoc.Default);

            InitStuff();
        }

        private void InitStuff()
        {
            new BooleanToObjectConverter<object>
            {
                FalseObject = null,
                TrueObject = null
            };
            new MockVersionCheckingService();
            new VersionCheckingService();
        }
    }
}
