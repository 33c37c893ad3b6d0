/*
 * Light or dark theme, set per platform in TenantConfig.
 */
namespace CalveTor.Nitrogen.Common
{
	public enum PlatformTheme
	{
		Light,
		Dark
	}
}
