/*
 * Flag bits 1, 2 and 4, so Wifi combined with CellularData is 6; no member is zero.
 */
using System;

namespace CalveTor.Nitrogen.Common
{
	[Flags]
	public enum ConnectivityStatus
	{
		NotConnected = 1 << 0,

		CellularData = 1 << 1,
		Wifi = 1 << 2
	}
}
