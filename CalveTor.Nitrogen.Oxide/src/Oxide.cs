/*
 * Static entry point that registers authentication in the container and keeps token state fresh in
 * the background. Init must run first. It registers the settings and AuthenticationService, then
 * starts either a token-refresh loop or an hourly expired-account cleanup timer. Both timer paths
 * delete expired accounts and then broadcast a token-status event. The other members read through
 * to IAuthenticationService, which is resolved fresh on every call.
 */
using System;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Oxide.Contracts.Messages;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Oxide.Services;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;

namespace CalveTor.Nitrogen.Oxide
{
    public static class Oxide
    {
        public static void  Init(OAuth2Settings oAuth2Settings)
        {
            // The passed settings are registered only when none exist yet, so a second Init call
            // keeps the first settings and the resolve below reads those, not the new argument.
            if (!Container.Current.IsRegistered<OAuth2Settings>())
            {
                Container.Current.Register(() => oAuth2Settings);
            }

            Container.Current.Register<IAuthenticationService, AuthenticationService>();


            var settings = Container.Current.Resolve<OAuth2Settings>();

            if(settings.AutoRefreshToken)
            {
                // Starts one refresh immediately without waiting. With a positive interval a
                // repeating timer follows and the hourly cleanup timer is skipped. For example,
                // AutoRefreshToken true with interval 0 refreshes once and then falls through to
                // the hourly cleanup timer.
                AutoRefreshOxideTokenAsync();
                if (settings.AutoRefreshTokenIntervalInSeconds > 0)
                {
                    CreateSelfRefreshingTimer(settings);
                    return;
                }
			}

            CreateCleanExpiredAccountsTimer();
        }
        private static void CreateSelfRefreshingTimer(OAuth2Settings settings)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The callback always returns true, so the timer repeats at this interval
                    // indefinitely, and the catch covers only failures while starting it.
                    Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(settings.AutoRefreshTokenIntervalInSeconds),
                        AutoRefreshOxideTokenAsync);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            });
        }
        private static void CreateCleanExpiredAccountsTimer()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    Xamarin.Forms.Device.StartTimer(TimeSpan.FromHours(1),
                        CleanExpiredAccountsTimerLapsed);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            });
        }
        /// <summary>
        /// Synchronous despite its name: it queues the work on the thread pool and returns true at
        /// once so a StartTimer loop continues. The refresh is awaited before expired accounts are
        /// deleted, so the event reflects the token after the refresh. The task is passed to
        /// ContinueWithSafely rather than awaited.
        /// </summary>
        private static bool AutoRefreshOxideTokenAsync()
        {
            Task.Run(async () =>
            {
                var authenticationService = Container.Current.Resolve<IAuthenticationService>();
                await authenticationService.RefreshTokenAsync().ConfigureAwait(false);

                authenticationService.DeleteExpiredAccounts();
                
                SendPeriodicOxideTokenEvent();
            }).ContinueWithSafely();


            return true;
        }
        /// <summary>
        /// Runs cleanup and the status event synchronously, and returning true keeps the hourly
        /// timer alive.
        /// </summary>
        private static bool CleanExpiredAccountsTimerLapsed()
        {
            var authenticationService = Container.Current.Resolve<IAuthenticationService>();
            authenticationService.DeleteExpiredAccounts();
            SendPeriodicOxideTokenEvent();
             return true;
        }
        
        
        /// <summary>
        /// Checks only that the access token string is non-empty; its expiry is not examined.
        /// </summary>
        public static bool HasValidToken()
        {
            return IsLoggedIn;
        }

        /// <summary>
        /// Gets the logged in user's access token.
        /// </summary>
        /// <value>The logged in user's access token.</value>
        public static string LoggedInAccessToken => Container.Current.Resolve<IAuthenticationService>().AccessToken;

        /// <summary>
        /// Gets the logged in user's username.
        /// </summary>
        /// <value>The logged in user's username.</value>
        public static string LoggedInUsername => Container.Current.Resolve<IAuthenticationService>().Username;

        /// <summary>
        /// Gets the logged in user's identity token.
        /// </summary>
        /// <value>The logged in user's identity token.</value>
        public static string LoggedInIdentityToken => Container.Current.Resolve<IAuthenticationService>().IdentityToken;

        /// <summary>
        /// Determines whether if a user is logged in or not.
        /// </summary>
        /// <value><c>true</c> if logged in; otherwise, <c>false</c>.</value>
        public static bool IsLoggedIn =>
            !string.IsNullOrEmpty(Container.Current.Resolve<IAuthenticationService>().AccessToken);

        /// <summary>
        /// Gets the logged in user's subject id.
        /// </summary>
        /// <value>The logged in user's subject id.</value>
        public static string LoggedInSubjectId => Claims.ValueOf("sub");

        /// <summary>
        /// Logs out the logged in user.
        /// </summary>
        public static void Logout()
        {
            Container.Current.Resolve<IAuthenticationService>().LogOut();
        }

        /// <summary>
        /// Sends exactly one of the two events, chosen by IsLoggedIn at the moment of the call.
        /// </summary>
        private static void SendPeriodicOxideTokenEvent()
        {
            if (HasValidToken())
            {
                Messaging.Send(new OxideUserHasValidTokenEvent());
                return;
            }

            Messaging.Send(new NoOxideUserTokenEvent());
        }
    }
}
