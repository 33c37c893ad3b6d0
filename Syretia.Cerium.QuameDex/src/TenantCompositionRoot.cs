using System;

using CalveTor.Nitrogen.Common;

using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts.Dtos;

namespace Syretia.Cerium.QuameDex
{
	public static class TenantCompositionRoot
	{
		/// <summary>
		/// Initialize the Dependency Injection (DI) container, registering all instances from PCL Common or any platform specific
		/// dependencies.
		/// </summary>
		public static void Init ()
		{
			try {
                // All three application-information objects are created fresh on each call and
                // handed over in this order: tenant config, application state, then default
                // settings.
                CompositionRoot.RegisterApplicationInformation (new SyretiaTenantConfig (), new CeriumApplicationState (), CeriumSettings.DefaultSettings ());
			} catch (Exception ex) {
				// The innermost exception is taken so the details below describe the root failure
				// rather than a wrapper.
				var baseException = ex.GetBaseException ();
				string msg = baseException.Message;
				string stackTrace = baseException.StackTrace;
				string source = baseException.Source;
			}
		}
	}
}
