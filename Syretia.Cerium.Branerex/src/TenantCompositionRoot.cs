/*
 * Init registers a new BranerexTenantConfig, a new CeriumApplicationState and
 * CeriumSettings.DefaultSettings() with CompositionRoot; any exception from that call is caught
 * and discarded, so Init itself does not throw.
 */
using CalveTor.Nitrogen.Common;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts.Dtos;

namespace Syretia.Cerium.Branerex
{
    public static class TenantCompositionRoot
    {
        public static void Init()
        {
            try
            {
                CompositionRoot.RegisterApplicationInformation(new BranerexTenantConfig(), new CeriumApplicationState(), CeriumSettings.DefaultSettings());
            }
            catch (System.Exception)
            {
            }
        }
    }
}
