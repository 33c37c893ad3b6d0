/*
 * Upload view bound to a new WorkflowUploadViewModel built from the optional title. Hook methods
 * let subclasses add views above and below the main stack's contents.
 */
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using Xamarin.Forms;
namespace CalveTor.Nitrogen.Carbonite.Portable.Views
{
	public partial class WorkflowUploadView
	{
		private WorkflowUploadViewModel _workflowUploadViewModel;

		public WorkflowUploadView (string title = null)
		{
			InitializeComponent ();

			_workflowUploadViewModel = new WorkflowUploadViewModel (title);
			this.BindingContext = _workflowUploadViewModel;

			AddCustomContent ();
		}

		/// <summary>
		/// Runs from the constructor, after InitializeComponent has created MainStackLayout. The
		/// top view is inserted at index 0 so it comes before the items declared in markup, the
		/// bottom view is appended after them, and a null from either hook adds nothing.
		/// </summary>
		private void AddCustomContent() 
		{
			var additionalTop = GetAdditionalContentForTop ();
			if (additionalTop != null) 
			{
				this.MainStackLayout.Children.Insert (0,additionalTop );
			}

			var additionalBottom = GetAdditionalContentForBottom ();
			if (additionalBottom != null) 
			{
				this.MainStackLayout.Children.Add (additionalBottom);
			}
		}

		/// <summary>
		/// Subclass hook called from the base constructor, so an override runs before the
		/// subclass's own constructor body and cannot rely on anything that body sets.
		/// </summary>
		protected virtual View GetAdditionalContentForTop() {
			return null;
		}

		protected virtual View GetAdditionalContentForBottom() {
			return null;
		}
	}
}
