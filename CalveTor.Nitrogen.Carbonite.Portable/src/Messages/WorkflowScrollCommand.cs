/*
 * Command carrying a Xamarin.Forms element; WorkflowPresenter sends one holding an error label's
 * parent.
 */
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class WorkflowScrollCommand
	{
		public WorkflowScrollCommand(Element element)
		{
			Element = element;
		}

		public Xamarin.Forms.Element Element {get;set;}
	}
}
