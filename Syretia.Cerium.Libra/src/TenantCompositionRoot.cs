/*
 * Init registers the tenant configuration, a new application state and default settings with the
 * shared composition root, and catches any exception so it does not reach the caller.
 */
using System;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts.Dtos;
using CalveTor.Nitrogen.Common;

namespace Syretia.Cerium.Libra
{
	public static class TenantCompositionRoot
	{
		public static void Init()
		{
			try
			{
				CompositionRoot.RegisterApplicationInformation(new LibraTenantConfig(),
				                                               new CeriumApplicationState(),
				                                               CeriumSettings.DefaultSettings());
			}
			catch (Exception exception)
			{
				// GetBaseException follows InnerException links down to the innermost exception.
				Exception lException = exception.GetBaseException();
				var stack = lException.StackTrace;
				var message = lException.Message;
				var source = lException.Source;
			}
		}
	}
}
