/*
 * Light or dark theme; Light is first, so it is the default.
 */
namespace Syretia.Cerium.Common
{
	public enum PlatformTheme
	{
		Light,
		Dark
	}
}
