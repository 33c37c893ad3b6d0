/*
 * Login screen view model that adds nothing to its base class.
 */
namespace CalveTor.Silicon.ViewModels
{
    public class LoginViewModel: SiliconViewModelBase
    {
        public LoginViewModel()
        {
        }
    }
}
