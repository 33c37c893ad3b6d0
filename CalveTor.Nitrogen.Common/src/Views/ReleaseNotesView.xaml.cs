/*
 * Release notes page whose bindings use a new ReleaseNotesViewModel built from the last seen
 * version, which may be null to show every note.
 */
using System;
using CalveTor.Nitrogen.Common.ViewModels;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Views
{
    public partial class ReleaseNotesView : ContentPage
    {
        public ReleaseNotesView(Version lastSeenVersion)
        {
            this.InitializeComponent();

            this.BindingContext = new ReleaseNotesViewModel(lastSeenVersion);
        }
    }
}
