/*
 * Pairs a sound file's name with its duration.
 */
using System;

namespace CalveTor.Nitrogen.Common
{
	public class SoundFile
	{
		public string Filename { get; set; }

		public TimeSpan Duration { get; set; }
	}
}
