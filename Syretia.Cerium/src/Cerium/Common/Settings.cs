/*
 * Timing intervals as const integers, with the unit given in each name.
 */
namespace Syretia.Cerium.Common
{
	public static class Settings
	{
		public const int OxideAutoRefreshTokenIntervalInHours = 1;
		public const int PeriodicSystemTasksInSeconds = 30;
        public const int SettingRefreshIntervalInHours = 24;
    }
}
