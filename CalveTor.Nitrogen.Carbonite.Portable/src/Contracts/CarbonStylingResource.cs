/*
 * Builds a ResourceDictionary from an ICarbonStylingResource by reflection. Every runtime method
 * of the concrete type that returns StylingResourceItem is invoked with no arguments. Null items
 * are skipped, keyed items go in under their key, and unkeyed items go in twice: as an implicit
 * style and under the simple name of the target type.
 */
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	internal static class CarbonStylingResourceExtensions
	{
		internal static ResourceDictionary GetResourceDictionary(this ICarbonStylingResource res)
		{
			var rd = new ResourceDictionary();

			// GetRuntimeMethods also finds non-public methods, and Invoke passes no arguments, so
			// each matching method must take no parameters.
			foreach (var pi in res.GetType().GetRuntimeMethods().Where(m => m.ReturnType == typeof(StylingResourceItem)))
			{
				AddIfNotNull(rd, (StylingResourceItem)pi.Invoke(res, null));
			}

			return rd;
		}

		private static void AddIfNotNull(ResourceDictionary resourceDictionary, StylingResourceItem stylingResourceItem)
		{
			if (stylingResourceItem == null)
			{
				return;
			}

			if (string.IsNullOrWhiteSpace(stylingResourceItem.Key))
			{
				// Example: an unkeyed Style targeting Button becomes the implicit Button style and
				// is also stored under "Button".
				resourceDictionary.Add(stylingResourceItem.Style);

				var name = stylingResourceItem.Style.TargetType.Name;
				resourceDictionary.Add(name, stylingResourceItem.Style);
			}
			else
			{
				resourceDictionary.Add(stylingResourceItem.Key, stylingResourceItem.Style);
			}
		}
	}

	public class StylingResourceItem
	{
		public string Key;
		public Style Style;

		public StylingResourceItem(string key, Style style)
		{
			this.Key = key;
			this.Style = style;
		}
	}
}
