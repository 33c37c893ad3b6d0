/*
 * Abstract per-tenant configuration. Subclasses set names, themes and platform product ids, and
 * they implement navigation animation, release notes and the storefront check. ProductPlatformId
 * picks the iOS or Android id from Device.RuntimePlatform on every read, giving "Unknown"
 * elsewhere.
 */
namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	using System.Text;
	using Xamarin.Forms;

	public abstract class TenantConfig
	{
		private string _productPlatformId;

		public abstract bool EnableAnimationOnNavigation { get; }

		public abstract ReleaseNotesBase ReleaseNotes { get; }

		public abstract bool CanOpenStorefront();

		public string ClientName { get; protected set; }

		public string ApplicationTitle { get; protected set; }

		public string ProjectElement { get; protected set; }

		/// <summary>
		/// Getters are private, so callers reach these ids only through ProductPlatformId.
		/// </summary>
		protected string AndroidProductPlatformId { private get; set; }

		protected string iOSProductPlatformId { private get; set; }

		public string ProductPlatformId
		{
			get
			{
				// need this instance as the device isnt available at app start
				_productPlatformId = GetValueForPlatform();
				return _productPlatformId;
			}
		}

		private string GetValueForPlatform() =>
			Device.RuntimePlatform switch
			{
				Device.iOS => iOSProductPlatformId,
				Device.Android => AndroidProductPlatformId,
				_ => "Unknown"
			};

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			// The result reads like "Product Platform Id: a; Client Name: b; Application Title: c;
			// ".
			builder.AppendFormat("Product Platform Id: {0}; ", ProductPlatformId);
			builder.AppendFormat("Client Name: {0}; ", ClientName);
			builder.AppendFormat("Application Title: {0}; ", ApplicationTitle);

			return builder.ToString();
		}

		public PlatformTheme DroidTheme { get; protected set; }

		public PlatformTheme iOSTheme { get; protected set; }

		public PlatformTheme WinPhoneTheme { get; protected set; }
	}
}
