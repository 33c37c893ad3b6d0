/*
 * Shows an error popup with a main message and a details text in two named XAML elements. Each
 * text is a bindable property. Setting it, from the constructor or a binding, runs a static change
 * callback. That callback casts the owner back to ErrorPopup and hands off to a virtual instance
 * method, which copies the new string into its element.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Samarium.Controls.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorPopup : PopupContentBase
    {
        public static readonly BindableProperty ErrorMainTextProperty = CreateBindableProperty<string>(nameof(ErrorMainText), ErrorMainTextChanged);
        public static readonly BindableProperty ErrorDetailsTextProperty = CreateBindableProperty<string>(nameof(ErrorDetailsText), ErrorDetailsTextChanged);

        public ErrorPopup(string errorMain, string errorDetail)
        {
            // This must run before the two assignments below, because their change callbacks write
            // to _errorMain and _errorDetails, which it creates.
            InitializeComponent();
            ErrorMainText = errorMain;
            ErrorDetailsText = errorDetail;
        }

        public string ErrorMainText
        {
            get { return (string)GetValue(ErrorMainTextProperty); }
            set { SetValue(ErrorMainTextProperty, value); }
        }
        private static void ErrorMainTextChanged(BindableObject bindable, object oldValue, object newValue) => ((ErrorPopup)bindable).ErrorMainTextChanged(oldValue, newValue);
        /// <summary>
        /// A subclass may override this to change how the main text reaches the display.
        /// </summary>
        protected virtual void ErrorMainTextChanged(object oldValue, object newValue) => _errorMain.Text = (string)newValue;

        public string ErrorDetailsText
        {
            get { return (string)GetValue(ErrorDetailsTextProperty); }
            set { SetValue(ErrorDetailsTextProperty, value); }
        }
        private static void ErrorDetailsTextChanged(BindableObject bindable, object oldValue, object newValue) => ((ErrorPopup)bindable).ErrorDetailsTextChanged(oldValue, newValue);
        protected virtual void ErrorDetailsTextChanged(object oldValue, object newValue) => _errorDetails.Text = (string)newValue;
    }
}
