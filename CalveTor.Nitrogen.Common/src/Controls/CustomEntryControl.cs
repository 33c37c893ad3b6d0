/*
 * Declares an Entry subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Controls
{
	public class CustomEntryControl : Entry
	{
	}
}
