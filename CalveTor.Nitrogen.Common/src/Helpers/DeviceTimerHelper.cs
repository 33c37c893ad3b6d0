using System;
using CalveTor.Nitrogen.Common.Diagnostic;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Helpers
{
    public static class DeviceTimerHelper
    {
        /// <summary>
        /// Starts a device timer whose callback can not end the application: a failure is logged
        /// and stops the timer.
        /// </summary>
        public static void StartTimerSafely(int intervalInSeconds, Func<bool> callback)
        {
            Device.StartTimer(TimeSpan.FromSeconds(intervalInSeconds), () =>
            {
                try
                {
                    return callback();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    return false;
                }
            });
        }
    }
}
