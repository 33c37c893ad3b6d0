/*
 * Event arguments that carry a single SoundFile to event handlers.
 */
using System;

namespace CalveTor.Nitrogen.Common
{
	public class SoundFinishedEventArgs : EventArgs
	{
		public SoundFinishedEventArgs(SoundFile file)
		{
			File = file;
		}
		public SoundFile File { get; set; }
	}
}
