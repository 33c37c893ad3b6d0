/*
 * Shows notifications, optionally with a sound clip path, and toasts, each with a title and
 * message.
 */
namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface INotificationPlatformService
	{
		void ShowNotification(string title, string message);

		void ShowNotification(string title, string message, string soundClipPath);

		void ShowToast(string title, string message);
	}
}
