/*
 * Sound playback: playing a named file to get a SoundFile, media selection, transport controls,
 * volume, and current time, playing state and file.
 */
using System.Threading.Tasks;

namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface ISoundPlatformService
	{
		Task<SoundFile> PlayAsync(string filename, double volume = 0);

		SoundFile Play(string filename, double volume = 0);

		void SetMedia(string filename);

		void Play();

		void Stop();

		void Pause();

		void SetVolume(double volume);

		double CurrentTime { get; }

		bool IsPlaying { get; }

		SoundFile CurrentFile { get; }
	}
}
