/*
 * Byte-backed filter modes, numbered from None as 0 to Equals as 3.
 */
namespace CalveTor.Nitrogen.Common
{
	public enum AutoCompleteFilterMode : byte
	{
		None,

		StartsWith,

		Contains,

		Equals
	}
}
