/*
 * Connects a SignaturePad control to the rest of the app through messages. Saving sends a
 * SignaturePadViewFinshedCommand that carries the pad's image. Cancelling sends one with no image
 * and the cancelled flag set. HasSignature follows the control's blank state, fed by events that
 * the owning view subscribes to.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Controls;
using CalveTor.Nitrogen.Common.Helpers;

namespace CalveTor.Nitrogen.Common.ViewModels
{
    public class SignaturePadViewModel : NitrogenViewModelBase
    {

        private readonly SignaturePad _signaturePad;
        private bool _hasSignature;
        private RelayCommand _saveCommand;
        private RelayCommand _cancelCommand;

        public SignaturePadViewModel(SignaturePad signaturePad)
        {
            _signaturePad = signaturePad;
            
        }

        /// <summary>
        /// Used both by CancelCommand and by the view's back-button handler, so both paths end the
        /// pad with the same message.
        /// </summary>
        internal void SendCancelledSignaturePadViewFinshedCommand()
        {
            Messaging.Send(new SignaturePadViewFinshedCommand(null, isCancelled: true));
        }

        public bool HasSignature
        {
            get { return _hasSignature; }
            set
            {
                _hasSignature = value;
                RaisePropertyChanged("HasSignature");
            }
        }

        
        public RelayCommand SaveCommand
        {
            get
            {
                // The image is taken when the command runs, not when it is created, so it holds
                // the strokes present at save time.
                return _saveCommand ?? (_saveCommand = new RelayCommand(() => Messaging.Send(new SignaturePadViewFinshedCommand(_signaturePad.GetImage(), isCancelled: false))));
            }
        }


        public RelayCommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(SendCancelledSignaturePadViewFinshedCommand));
            }
        }

        public void HandleSignaturePadControlIsBlankPropertyChangedEvent(SignaturePadControlIsBlankPropertyChangedEvent evt)
        {
            // Inverted because the event reports blankness; for example, IsBlank false sets
            // HasSignature true.
            HasSignature = !evt.IsBlank;
        }
    }
}
