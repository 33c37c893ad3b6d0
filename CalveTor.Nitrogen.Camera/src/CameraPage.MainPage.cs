using Xamarin.Forms;

namespace CalveTor.Nitrogen.Camera
{
    public partial class CameraPage
    {
        /// <summary>
        /// Keeps the application's main page, whose layout changes the camera follows.
        /// </summary>
        private void SetAppMainPage()
        {
            _mainPage = Application.Current?.MainPage;
        }
    }
}
