/*
 * Hooks for a page being navigated to and navigated away from.
 */
namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IPageActions
	{
		void OnNavigatingTo();

		void OnNavigatingFrom();
	}
}
