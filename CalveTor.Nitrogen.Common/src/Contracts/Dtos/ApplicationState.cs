using CalveTor.Nitrogen.Common.Data.Container;

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	public class ApplicationState
	{
		public virtual string CurrentPage { get; set; }

		public virtual string CurrentTab { get; set; }

		public virtual bool IsResuming { get; set; }

		public virtual ApplicationVersionData VersionData { get; set; }

		/// <summary>
		/// A version check counts as done as soon as any version data is stored, whether or not it
		/// is still valid.
		/// </summary>
		public virtual bool IsVersionChecked => VersionData != null;

		public virtual bool CanShowApplicationUnusable => true;

		/// <summary>
		/// True only when version data exists, a platform id is present, the storefront can be
		/// opened, an update is available or required, and a store URL is known.
		/// </summary>
		public virtual bool CanApplicationVersionBeUpdated
		{
			get
			{
				if (VersionData == null)
				{
					return false;
				}

				bool canOpenStorefront = ApplicationInformation.Current.TenantConfig.CanOpenStorefront();
				if (ApplicationInformation.Current.ProductPlatformId != null && canOpenStorefront)
				{
					if (VersionData.IsUpdateAvailable || VersionData.IsUpdateRequired)
					{
						return !string.IsNullOrEmpty(VersionData.StoreUrl);
					}
				}

				return false;
			}
		}

		public virtual bool IsApplicationUsable
		{
			get
			{
				// Note: this library (Common) and the Nitrogen.Context library are 'above' the
				// platform specific libraries. This means that we can't simply reference the
				// GlobalContext singleton class that is defined in the platform specific libraries.
				//
				// Therefor it is 100% neccesary to resolve the ApplicationUsabilityService from the ioc container.
				var usabilityService = Container.Current.Resolve<IApplicationUsabilityService>();
				// With no usability service registered, the app is treated as usable rather than
				// blocked.
				if (usabilityService == null)
				{
					return true;
				}

				return usabilityService.IsApplicationUsable;
			}
		}
	}
}
