// Stand-in for Android.Gms.Common.Apis of the Google Play services binding
// (Xamarin.GooglePlayServices.Base): the client of Google's APIs, a pending result and its status.
// An answer is there at once, so a result callback is called as soon as it is set.
using System;
using Android.App;
using Android.Content;

namespace Android.Gms.Common.Apis
{
    /// <summary>An API of Google Play services that a client may use.</summary>
    public class Api
    {
        internal Api()
        {
        }
    }

    /// <summary>The client of Google Play services; here there is no service to connect to.</summary>
    public class GoogleApiClient
    {
        GoogleApiClient()
        {
        }

        public void Connect()
        {
        }

        public class Builder
        {
            public Builder(Context context)
            {
            }

            public Builder AddApi(Api api)
            {
                return this;
            }

            public GoogleApiClient Build() => new GoogleApiClient();
        }
    }

    public class CommonStatusCodes
    {
        public const int Success = 0;
        public const int ResolutionRequired = 6;
    }

    public class Status
    {
        internal Status(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }

        /// <summary>
        /// Would show Google Play services' dialog that resolves the status; that dialog cannot be
        /// shown here.
        /// </summary>
        public void StartResolutionForResult(Activity activity, int requestCode)
        {
            throw new IntentSender.SendIntentException("Google Play services cannot show a resolution on this device.");
        }
    }

    public interface IResult
    {
        Status Status { get; }
    }

    public class PendingResult
    {
        readonly IResult _result;

        internal PendingResult(IResult result)
        {
            _result = result;
        }

        internal void SetResultCallback<T>(Action<T> callback) where T : class, IResult
        {
            callback((T)_result);
        }
    }

    public static class IPendingResultExtensions
    {
        public static void SetResultCallback<T>(this PendingResult result, Action<T> callback) where T : class, IResult
        {
            result.SetResultCallback(callback);
        }
    }
}
