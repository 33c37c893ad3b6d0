using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Syretia.Cerium.Contracts.Dtos;

namespace Syretia.Cerium.Branerex
{
    /// <summary>
    /// The Branerex tenant: a tenant on the shared package with nothing of its own but its name and
    /// release notes.
    /// </summary>
    public class BranerexTenantConfig : CeriumPackageTenantConfig
    {
        private readonly BranerexReleaseNotes _releaseNotes = new BranerexReleaseNotes();

        public BranerexTenantConfig() : base("Branerex")
        {
            AndroidProductPlatformId = "e80b703f-ab66-4c46-a8d1-1f538f041ece";
        }

        public override ReleaseNotesBase ReleaseNotes => _releaseNotes;
    }
}
