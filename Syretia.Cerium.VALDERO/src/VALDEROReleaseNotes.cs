/*
 * Supplies the tenant's release history to the ReleaseNotesBase type by filling its ReleaseNotes
 * list when an instance is constructed.
 */
using System.Collections.Generic;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace Syretia.Cerium.VALDERO
{
    public class VALDEROReleaseNotes : ReleaseNotesBase
    {
        public VALDEROReleaseNotes()
        {
            // Each instance builds its own list, holding just the one note returned by NewVersion.
            ReleaseNotes = new List<ReleaseNote>
            {
                NewVersion()
            };
        }

        private static ReleaseNote NewVersion()
        {
            // Version 0.0.1 with a single "NewFeature" item.
            return new ReleaseNote(new System.Version(major: 0, minor: 0, build: 1), new List<ReleaseNoteItem>
            {
                new ReleaseNoteItem("Initial Release.", ReleaseNoteItemType.NewFeature)
            });
        }
    }
}
