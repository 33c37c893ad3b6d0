namespace CalveTor.Nitrogen.Common.Contracts
{
	/// <summary>
	/// Marks a page that may ask for the application to be ended.
	/// </summary>
	public interface IApplicationKillerPage
	{
	}
}
