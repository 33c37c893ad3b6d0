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
		}

		public override ReleaseNotesBase ReleaseNotes => _releaseNotes;
	}
}
