using System;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Camera.Dtos;
using CalveTor.Nitrogen.Camera.Messages;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Camera
{
    /// <summary>
    /// This page uses MessagingCenter to communicate with the Android/iOS implementation.
    /// </summary>
    public partial class CameraPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Set by SetAppMainPage in the constructor. After cleanup it is null, which stops layout
        /// messages and handler changes.
        /// </summary>
        private Page _mainPage;

        public CameraPage()
        {
            SetAppMainPage();
        }

        public CustomCameraData CustomCameraData { get; set; }

        protected override void OnAppearing()
        {
            Initialize();
            base.OnAppearing();
        }

        /// <summary>
        /// Initializes the camera page on this instance.
        /// Subscribes to any necessary references.
        /// </summary>
        private void Initialize()
        {
            SubscribeToEvents();
        }

        /// <summary>
        /// Cleans up the resources used by the camera page
        /// </summary>
        private void CleanupCameraPage()
        {
            // Unsubscribe before clearing _mainPage. Otherwise the LayoutChanged handler could not
            // be removed and would keep this page referenced.
            UnsubscribeFromEvents();
            BindingContext = null;
            _mainPage = null;
        }

        /// <summary>
        /// Subscribes to events.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (_mainPage != null)
            {
                _mainPage.LayoutChanged += MainPage_LayoutChanged;
            }

            // This page is the subscriber key, and Unsubscribe uses the same key to remove it.
            Messaging.Subscribe<RequestFlashModeMessage>(this, flashModeMessage =>
            {
                HandleFlashModeRequested(flashModeMessage.FlashModeOptions);
            });
        }

        /// <summary>
        /// Unsubscribes from events.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            if (_mainPage != null)
            {
                _mainPage.LayoutChanged -= MainPage_LayoutChanged;
            }

            Messaging.Unsubscribe<RequestFlashModeMessage>(this);
        }

        /// <summary>
        /// The main page layout has changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void MainPage_LayoutChanged(object sender, EventArgs e)
        {
            NotifyOfLayoutChange();
        }

        /// <summary>
        /// Reports the main page's size, not this page's. It runs on this page's resizes and on
        /// main page layout changes.
        /// </summary>
        private void NotifyOfLayoutChange()
        {
            if (_mainPage == null)
            {
                return;
            }

            var message = new DeviceLayoutChangedMessage
            {
                Width = _mainPage.Width,
                Height = _mainPage.Height
            };
            // The message object is also the sender, so subscribers must use
            // DeviceLayoutChangedMessage as the sender type.
            MessagingCenter.Send(message, MessageTypes.DeviceLayoutChanged);
        }

        /// <summary>
        /// Lets the user select a flash mode and sends the selected one.
        /// </summary>
        private void HandleFlashModeRequested(string[] flashModeOptions)
        {
            // The request may arrive on another thread, and the action sheet must be shown on the
            // UI thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var flashModeSelected =
                        await DisplayActionSheet("Select Flash Mode", null, null, flashModeOptions).ConfigureAwait(true);

                    // Null means the sheet was dismissed without a choice, so no message is sent.
                    if (flashModeSelected != null)
                    {
                        MessagingCenter.Send(
                            new ChangeFlashModeMessage(flashModeSelected.ConvertToEnum<FlashMode>()),
                            MessageTypes.ChangeFlashMode);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged rather than rethrown because nothing awaits this lambda.
                    Logger.LogException(ex);
                }
            });
        }

        /// <summary>
        /// Fires when this element's size has been allocated.
        /// </summary>
        /// <param name="width">The new width.</param>
        /// <param name="height">The new height.</param>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            NotifyOfLayoutChange();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true stops Forms from navigating back; closing is left to whoever handles
            // CancelCamera.
            MessagingCenter.Send(new CancelCameraMessage(), MessageTypes.CancelCamera);
            return true;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        #region iDisposable base implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// There is no finalizer, so only the disposing path does any work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed state (managed objects).
                CleanupCameraPage();
            }
        }

        #endregion
    }
}
