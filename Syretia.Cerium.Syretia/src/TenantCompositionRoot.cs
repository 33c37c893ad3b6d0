/*
 * Registers tenant configuration, fresh application state and default settings with the shared
 * composition root when Init runs.
 */
using System;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts.Dtos;
using CalveTor.Nitrogen.Common;

namespace Syretia.Cerium.Syretia
{
    public static class TenantCompositionRoot
    {
        public static void Init()
        {
            // Exceptions are swallowed, so Init never throws.
            try
            {
                CompositionRoot.RegisterApplicationInformation(new SyretiaTenantConfig(), new CeriumApplicationState(), CeriumSettings.DefaultSettings());
            }
            catch (Exception)
            {
            }
        }
    }
}
