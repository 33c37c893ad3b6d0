namespace Syretia.Cerium.ViewModels
{
    /// <summary>
    /// The landing page: the tenant's title while the app decides where the member goes.
    /// </summary>
    public class LandingViewModel : CeriumViewModelBase
    {
        public LandingViewModel()
        {
            IsBusy = true;
        }
    }
}
