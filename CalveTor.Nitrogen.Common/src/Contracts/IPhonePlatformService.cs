/*
 * Platform call that dials a phone number given as a string.
 */
namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IPhonePlatformService
	{
		void Dial(string number);
	}
}
