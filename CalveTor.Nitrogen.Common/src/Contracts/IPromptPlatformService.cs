/*
 * Prompts the user about GPS; both button texts are optional and default to null.
 */
namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IPromptPlatformService
	{
		void PromptUserForGps(string caption, string text, string positiveButtonText = null, string negativeButtonText = null);
	}
}
