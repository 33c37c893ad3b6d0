/*
 * Supplies this application's release history: the constructor fills the inherited ReleaseNotes
 * list with the single note that NewVersion builds.
 */
using System;
using System.Collections.Generic;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace Syretia.Cerium.Syretia
{
    public class SyretiaReleaseNotes : ReleaseNotesBase
    {
        public SyretiaReleaseNotes()
        {
            // Assigning a new list replaces whatever ReleaseNotes held before, leaving exactly one
            // note.
            ReleaseNotes = new List<ReleaseNote>
            {
                NewVersion()
            };
        }

        private static ReleaseNote NewVersion()
        {
            // Version 0.0.1, with a single item of type NewFeature.
            return new ReleaseNote(new Version(0, 0, 1), new List<ReleaseNoteItem>
            {
                new ReleaseNoteItem("Initial Release.", ReleaseNoteItemType.NewFeature, true, true, true)
            });
        }
    }
}
