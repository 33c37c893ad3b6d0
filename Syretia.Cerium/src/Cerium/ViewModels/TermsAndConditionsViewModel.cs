namespace Syretia.Cerium.ViewModels
{
    /// <summary>
    /// The terms and conditions page.
    /// </summary>
    public class TermsAndConditionsViewModel : CeriumViewModelBase
    {
    }
}
