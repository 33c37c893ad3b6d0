/*
 * Scrolls a ListView so that each newly added descendant bound to a WorkflowPacketStatusGroup is
 * brought to the top, with animation; all other descendants are ignored.
 */
using Xamarin.Forms;
using CalveTor.Nitrogen.Carbonite.Portable.Controls;

namespace CalveTor.Nitrogen.Carbonite.Portable.Behaviors
{
	public class ScrollToTopBehavior : Behavior<ListView>
	{
		protected override void OnAttachedTo(ListView bindable)
		{
			bindable.DescendantAdded += OnDescendantAdded;
			base.OnAttachedTo(bindable);
		}

		protected override void OnDetachingFrom(ListView bindable)
		{
			bindable.DescendantAdded -= OnDescendantAdded;
			base.OnDetachingFrom(bindable);
		}

		private void OnDescendantAdded(object sender, ElementEventArgs e)
		{
			var view = sender as ListView;
			if (view == null)
			{
				return;
			}

			// Only group rows trigger a scroll, so ordinary item cells added below them leave the
			// position alone.
			if (!(e.Element.BindingContext is WorkflowPacketStatusGroup))
			{
				return;
			}

			view.ScrollTo(e.Element.BindingContext, ScrollToPosition.Start, true);
		}
	}
}
