/*
 * Fills the inherited ReleaseNotes list with one release note for version 0.0.1, built by
 * NewVersion.
 */
using System.Collections.Generic;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace Syretia.Cerium.Branerex
{
    public class BranerexReleaseNotes : ReleaseNotesBase
    {
        public BranerexReleaseNotes()
        {
            // Each instance gets its own new list holding the single note.
            ReleaseNotes = new List<ReleaseNote> { NewVersion() };
        }

        private static ReleaseNote NewVersion()
        {
            // The one item sets appliesToDroid, appliesToWin and appliesToIos to true, marking the
            // initial release as a new feature.
            return new ReleaseNote(
                version: new System.Version("0.0.1"),
                allReleaseNoteItems: new List<ReleaseNoteItem>()
                {
                    new ReleaseNoteItem(description: "Initial Release.", type: ReleaseNoteItemType.NewFeature, appliesToDroid: true, appliesToWin: true, appliesToIos: true)
                });
        }
    }
}
