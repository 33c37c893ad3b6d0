/*
 * Exposes one string that filtering code can match against.
 */
namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IFilterable
	{
		string FilterableValue { get; }
	}
}
