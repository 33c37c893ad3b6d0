// Stand-in for Plugin.Messaging.IEmailTask of the Xam.Plugins.Messaging package: the e-mail
// composer of the device, as far as the code calls it (whether it can send, and send).
namespace Plugin.Messaging
{
    public interface IEmailTask
    {
        bool CanSendEmail { get; }

        void SendEmail(string to, string subject, string message);
    }
}
