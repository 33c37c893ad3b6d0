/*
 * Wraps a readable stream and paces Read so the bytes read since construction never run ahead of a
 * byte rate fixed once from the registered connectivity service; writing and changing the length
 * are refused.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;

namespace CalveTor.Nitrogen.Common
{
	/// <summary>
	/// Reads another stream no faster than the given share of the connection's bandwidth, so an
	/// upload leaves room for other traffic. With no bandwidth known, reads are not slowed.
	/// </summary>
	public class ThrottledStream : Stream
	{
		private readonly Stream _stream;
		private readonly double _bytesPerSecond;
		private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
		private long _bytesRead;

		public ThrottledStream(Stream stream, double bandwidthUtilization)
		{
			_stream = stream;
			var maxBandwidth = Container.Current.IsRegistered<IConnectivityService>() ? Container.Current.Resolve<IConnectivityService>().GetMaxBandwidthInBytesPerSecond() : 0;
			// A utilization of 0.5 on 1,000,000 B/s gives 500,000 B/s; no registered service, or
			// no known bandwidth, gives 0 and turns pacing off.
			_bytesPerSecond = maxBandwidth * bandwidthUtilization;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			var read = _stream.Read(buffer, offset, count);
			_bytesRead += read;
			if (_bytesPerSecond > 0)
			{
				// The time the bytes so far should have taken minus the time since construction:
				// 1,000,000 bytes at 500,000 B/s after 0.5 s leaves 1.5 s to sleep. Idle time
				// before reading counts as credit, and seeking does not reset the count.
				var due = TimeSpan.FromSeconds(_bytesRead / _bytesPerSecond) - _stopwatch.Elapsed;
				if (due > TimeSpan.Zero)
				{
					// Blocks the calling thread for the whole delay.
					Thread.Sleep(due);
				}
			}

			return read;
		}

		public override bool CanRead => _stream.CanRead;

		public override bool CanSeek => _stream.CanSeek;

		public override bool CanWrite => false;

		public override long Length => _stream.Length;

		public override long Position
		{
			get => _stream.Position;
			set => _stream.Position = value;
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return _stream.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_stream.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
