/*
 * Hosts the signature pad control and wires it to a SignaturePadViewModel. It subscribes to the
 * control's blank-state events only while the page is on screen. A back press sends the cancel
 * message instead of using the default navigation.
 */
using System;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.ViewModels;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Views
{
    public partial class SignaturePadView : ContentPage
    {
        private readonly SignaturePadViewModel _viewModel;

        public SignaturePadView()
        {
            InitializeComponent();

            // signaturePad is the control declared in XAML, so it can only be used after
            // InitializeComponent.
            _viewModel = new SignaturePadViewModel(signaturePad);
            BindingContext = _viewModel;
        }

        protected override bool OnBackButtonPressed()
        {
            _viewModel.SendCancelledSignaturePadViewFinshedCommand();
            // Returning true stops the default back navigation, leaving only the cancel message.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SubscribeToMessages();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Matches the subscription in OnAppearing, so the view model stops receiving
            // blank-state events while the page is hidden.
            UnsubscribeToMessages();
        }

        private void SubscribeToMessages()
        {
            Messaging.Subscribe<SignaturePadControlIsBlankPropertyChangedEvent>(this, _viewModel.HandleSignaturePadControlIsBlankPropertyChangedEvent);
        }

        private void UnsubscribeToMessages()
        {
            Messaging.Unsubscribe<SignaturePadControlIsBlankPropertyChangedEvent>(this);
        }
    }

}
