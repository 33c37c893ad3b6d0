/*
 * Registers the VALDERO tenant's configuration, a new application state and the default settings
 * with the shared composition root, all through the single Init call.
 */
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts.Dtos;
using CalveTor.Nitrogen.Common;

namespace Syretia.Cerium.VALDERO
{
    public static class TenantCompositionRoot
	{
		public static void Init()
		{
            try
            {
                // Register Application Information as specialized types
                CompositionRoot.RegisterApplicationInformation(new VALDEROTenantConfig(), new CeriumApplicationState(), CeriumSettings.DefaultSettings());
            }
            catch (System.Exception exc)
            {
                // Init does not rethrow, so it returns normally; the innermost exception's
                // message, stack trace and source are read into locals.
                var bie = exc.GetBaseException();
                var msg = bie.Message;
                var stack = bie.StackTrace;
                var src = bie.Source;
            }
        }
	}
}
