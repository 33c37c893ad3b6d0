/*
 * Passes version lookup and store opening straight through to the platform implementation that the
 * Xamarin.Forms DependencyService supplies; it adds no logic of its own.
 */
using CalveTor.Nitrogen.Common.Contracts;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Services
{
    public class ApplicationService : IApplicationService, IApplicationPlatformService
    {
        private readonly IApplicationPlatformService _platformService;

        public ApplicationService()
        {
            // Resolved once, at construction, and every method below calls through this one
            // instance.
            _platformService = DependencyService.Get<IApplicationPlatformService>();
        }
        
        
        
        public string GetVersionNumber()
        {
            return _platformService.GetVersionNumber();
        }

        public bool OpenStorefront(string storeUrl)
        {
            return _platformService.OpenStorefront(storeUrl);
        }
    }
}
