using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Syretia.Cerium.Contracts.Dtos;

namespace Syretia.Cerium.Libra
{
	/// <summary>
	/// The Libra tenant: a tenant on the shared package with nothing of its own but its name and
	/// release notes.
	/// </summary>
	public class LibraTenantConfig : CeriumPackageTenantConfig
	{
		private readonly LibraReleaseNotes _releaseNotes = new LibraReleaseNotes();

		public LibraTenantConfig() : base("Libra")
		{
			AndroidProductPlatformId = "8dd4c228-27c7-40e2-84e4-309147ac5bc5";
		}

		public override ReleaseNotesBase ReleaseNotes => _releaseNotes;
	}
}
