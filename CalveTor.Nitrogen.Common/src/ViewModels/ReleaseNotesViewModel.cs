/*
 * Builds the formatted release notes for a modal page and provides the command that closes it. The
 * constructor takes the notes from the tenant configuration in ApplicationInformation: those since
 * the given version, or all of them when the version is null. The close command pops the modal
 * page on the main thread and logs any failure.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Diagnostic;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.ViewModels
{
    public class ReleaseNotesViewModel : NitrogenViewModelBase
    {
        private FormattedString _formattedReleaseNotes;
        private RelayCommand _closeReleaseNotePageCommand;

        public ReleaseNotesViewModel(Version lastSeenVersion)
        {
            // A null version selects the full set of notes instead of those since a given version.
            if (lastSeenVersion != null)
            {
                FormattedReleaseNotes = ApplicationInformation.Current.TenantConfig.ReleaseNotes.AllReleaseNoteSinceLastVersionSeenFormattedString(lastSeenVersion, "#", "*", "-");
            }
            else
            {
                FormattedReleaseNotes = ApplicationInformation.Current.TenantConfig.ReleaseNotes.AllReleaseNoteFormattedString("#", "*", "-");
            }
            
        }

        public FormattedString FormattedReleaseNotes
        {
            get { return _formattedReleaseNotes; }
            set
            {
                _formattedReleaseNotes = value;
                RaisePropertyChanged("FormattedReleaseNotes");
            }
        }

        public RelayCommand CloseReleaseNotePageCommand
        {
            get
            {
                // The async lambda gives the command nothing to await, so a failure in
                // PopModalAsync is caught and logged here rather than passed back to the caller.
                return _closeReleaseNotePageCommand ?? (_closeReleaseNotePageCommand = new RelayCommand(() => Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PopModalAsync();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                    }
                })));
            }
        }
    }


}
