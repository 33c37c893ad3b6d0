// Stand-in for Android.App.Dialog and Android.App.AlertDialog (with its Builder) of Mono.Android.
// The host's screen shows Xamarin.Forms pages and their alerts; an Android dialog has no place on
// it, so Show puts the dialog's title and message in the device log (standard error).
using System;
using Android.Content;

namespace Android.App
{
    public class Dialog
    {
        protected Dialog(Context context)
        {
        }

        public void Show()
        {
            OnShow();
        }

        protected virtual void OnShow()
        {
        }
    }

    public class AlertDialog : Dialog
    {
        readonly string _title;
        readonly string _message;

        AlertDialog(Context context, string title, string message) : base(context)
        {
            _title = title;
            _message = message;
        }

        protected override void OnShow()
        {
            Console.Error.WriteLine($"[Android] AlertDialog: {_title}{Environment.NewLine}{_message}");
        }

        public class Builder
        {
            readonly Context _context;
            string _title;
            string _message;

            public Builder(Context context)
            {
                _context = context;
            }

            public Builder SetTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _message = message;
                return this;
            }

            public AlertDialog Create() => new AlertDialog(_context, _title, _message);
        }
    }
}
