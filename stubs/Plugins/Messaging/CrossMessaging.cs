// Stand-in for Plugin.Messaging.CrossMessaging and its e-mail messenger, of the
// Xam.Plugins.Messaging package. There is no mail app here: whoever plays the device says whether
// one is there by setting CanSendEmail (it is, at first). Sending leaves the mail where the person
// can read it: a text file (To, Subject, a blank line, the body) in the Mail folder of the app's
// external files (sdcard/Android/data/<package>/files/Mail), named after the time it was sent;
// the app's log names the file.
using System;
using System.IO;

namespace Plugin.Messaging
{
    public interface IMessaging
    {
        IEmailTask EmailMessenger { get; }
    }

    public static class CrossMessaging
    {
        private static readonly Lazy<MessagingImplementation> Implementation = new Lazy<MessagingImplementation>(() => new MessagingImplementation());

        public static IMessaging Current => Implementation.Value;
    }

    public class MessagingImplementation : IMessaging
    {
        public IEmailTask EmailMessenger { get; } = new EmailMessageTask();
    }

    public class EmailMessageTask : IEmailTask
    {
        public bool CanSendEmail { get; set; } = true;

        public void SendEmail(string to, string subject, string message)
        {
            string mail = Android.App.Application.Context.GetExternalFilesDir("Mail").AbsolutePath;
            string path = Path.Combine(mail, $"{DateTime.Now:yyyyMMdd_HHmmss_fff}.txt");
            File.WriteAllText(path, $"To: {to}\nSubject: {subject}\n\n{message}");
            Console.WriteLine($"[Messaging] e-mail to {to} \"{subject}\": {path}");
        }
    }
}
