/*
 * Page whose view model comes from the shared container and is set as the binding context, and
 * which asks that view model to refresh each time navigation reaches the page.
 */
using Syretia.Cerium.Syretia.ViewModels;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Syretia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestHistoryView : ContentPage, IPageActions
    {
        private RequestHistoryViewModel _viewModel;

		public RequestHistoryView()
        {
            this.InitializeComponent();

            this._viewModel = Container.Current.Resolve<RequestHistoryViewModel>();
            this.BindingContext = this._viewModel;
        }

        public void OnNavigatingTo() 
        {
            // Runs on every arrival at the page, not only the first, so the bound data is reloaded
            // on each visit.
            this._viewModel.Refresh();    
        }

        /// <summary>
        /// Leaving the page needs no work.
        /// </summary>
        public void OnNavigatingFrom()
        { }
	}
}
