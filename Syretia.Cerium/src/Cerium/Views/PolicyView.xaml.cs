namespace Syretia.Cerium.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <xaml-type name="Syretia.Cerium.Views.PolicyView" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PolicyView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PolicyView" /> class.
        /// </summary>
        public PolicyView()
        {
            // Builds the children declared in PolicyView.xaml; its x:Class must keep matching this
            // class's full name.
            this.InitializeComponent();
        }
    }
}
