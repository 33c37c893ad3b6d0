/*
 * Shows the Xamarin.Auth OpenID login screen when an authentication view is attached on Android,
 * using OAuth2 settings from the container. When login completes, the returned account becomes the
 * active stored account and the authentication service is told of success. Failed logins and most
 * errors report a failed login instead.
 */
using Android.Content;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Oxide.Droid.Contracts;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace CalveTor.Nitrogen.Oxide.Droid.Renderers
{
    public sealed class AuthenticationViewRenderer : ViewRenderer
    {
        public AuthenticationViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);

            // A null NewElement means the view is being detached, so no login UI is started.
            if (e.NewElement == null)
            {
                return;
            }

            try
            {
                // If the context is not an Activity this is null, and the StartActivity call below
                // is skipped.
                var activity = Context as Android.App.Activity;

                var settings = Common.Data.Container.Container.Current.Resolve<OAuth2Settings>();

                var authenticator = new OpenIdAuthenticator(settings.ClientId,
                                                            settings.ClientSecret,
                                                            settings.Scope,
                                                            settings.AuthorizeUri,
                                                            settings.RedirectUri,
                                                            settings.TokenUri);

              

                // Completed runs after the login UI finishes; exceptions thrown while handling it
                // are written to the console and do not propagate back into the authenticator.
                authenticator.Completed += (sender, eventArgs) =>
                {
                    try
                    {

                        if (eventArgs.IsAuthenticated)
                        {
                            UserAuthenticated(eventArgs.Account);
                            
                        }
                        else
                        {
                            UserNotAuthenticated();
                        }

                    }
                    catch (System.Exception ex)
                    {
                        System.Console.WriteLine(ex);
                    }
                };

                authenticator.Error += (sender, args) =>
                {
                    Common.Diagnostic.Logger.LogException($"AuthenticationViewRenderer Error {args.Message}", args.Exception);
                    // Errors whose message contains "invalid_grant" are only logged and do not
                    // report a failed login.
                    if (!args.Message.Contains("invalid_grant"))
                    {
                        UserNotAuthenticated();
                    }
                };
                

                var intent = authenticator.GetUI(activity);
               
                activity?.StartActivity(intent);
            }
            catch (System.Exception ex)
            {
                // Any failure while building the authenticator or starting the activity is logged
                // and not rethrown.
                Common.Diagnostic.Logger.LogException(ex);
            }
        }

        private static void UserAuthenticated(Xamarin.Auth.Account account)
        {
            // The account is stored as active first, so listeners reacting to UserAuthenticated
            // already see the new logged-in account.
            Common.Data.Container.Container.Current.Resolve<IAccountStoreService>()
                .SetActiveUserAccount(account);
            Container.Current.Resolve<IAuthenticationService>().UserAuthenticated();
        }

        private static void UserNotAuthenticated()
        {
            Container.Current.Resolve<IAuthenticationService>().UserNotAuthenticated();
        }
    }
}
