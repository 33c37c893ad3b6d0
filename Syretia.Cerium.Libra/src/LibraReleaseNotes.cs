/*
 * Builds this module's release history, which the constructor stores once in the inherited
 * ReleaseNotes list.
 */
using System;
using System.Collections.Generic;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace Syretia.Cerium.Libra
{
	public class LibraReleaseNotes : ReleaseNotesBase
	{
		public LibraReleaseNotes()
		{
			ReleaseNotes = new List<ReleaseNote> { NewVersion() };
		}

		private static ReleaseNote NewVersion()
		{
			// A single version, 0.0.1, holding one improvement item.
			return new ReleaseNote(new Version("0.0.1"), new List<ReleaseNoteItem>
				{ new ReleaseNoteItem("Initial Release.", ReleaseNoteItemType.Improvement, true, true, true) });
		}
	}
}
