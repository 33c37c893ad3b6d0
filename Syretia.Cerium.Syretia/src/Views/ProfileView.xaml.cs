/*
 * Page that takes its view model from the shared container, binds to it, and tells it to refresh
 * each time navigation brings the page forward.
 */
namespace Syretia.Cerium.Syretia.Views
{
	using CalveTor.Nitrogen.Common.Contracts;
	using CalveTor.Nitrogen.Common.Data.Container;
	using ViewModels;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	public partial class ProfileView : ContentPage, IPageActions
	{
		private readonly ProfileViewModel _viewModel;

		public ProfileView()
		{
			InitializeComponent();

			_viewModel = Container.Current.Resolve<ProfileViewModel>();
			BindingContext = _viewModel;
		}

		public void OnNavigatingTo()
		{
			_viewModel.Refresh();
		}

		/// <summary>
		/// Leaving the page does nothing.
		/// </summary>
		public void OnNavigatingFrom()
		{
		}
	}
}
