/*
 * ListViewChoicesControl subclass that adds no members and behaves as its base.
 */
using CalveTor.Nitrogen.Common.Controls;

namespace CalveTor.Nitrogen.Carbonite.Portable.Controls
{
    public class CarbonListViewChoicesControl : ListViewChoicesControl
    {
    }
}
