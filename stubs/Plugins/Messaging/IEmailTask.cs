// Stand-in for Plugin.Messaging.IEmailTask of the Xam.Plugins.Messaging package: the e-mail
// composer of the device. Nothing here sends mail; only the member that the code calls is declared.
namespace Plugin.Messaging
{
    public interface IEmailTask
    {
        void SendEmail(string to, string subject, string message);
    }
}
