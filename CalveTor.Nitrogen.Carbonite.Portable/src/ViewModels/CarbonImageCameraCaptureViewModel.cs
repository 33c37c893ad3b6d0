using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Plugin.Media;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Camera.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common.ExtensionMethods;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public class CarbonImageCameraCaptureViewModel : CarbonImageCaptureViewModelBase
    {
        //external data

        /// <summary>
        /// Gets or sets a value indicating whether to use a custom camera.
        /// </summary>
        /// <value>
        /// <c>true</c> if using a custom camera; otherwise, <c>false</c>.
        /// </value>
        public bool UseCustomCamera { get; set; }
        
        public CarbonImageCameraCaptureViewModel(Guid workflowInstanceId, DataInstance dataInstance) : base(workflowInstanceId, dataInstance)
        {
            StartCaptureActionText = "Take Picture";
        }
        
        private string _startCaptureActionText;

        public string StartCaptureActionText
        {
            get => _startCaptureActionText;
            set
            {
                _startCaptureActionText = value;
                RaisePropertyChanged(nameof(StartCaptureActionText));
            }
        }

        private RelayCommand _takePictureCommand;

        public RelayCommand TakePictureCommand => _takePictureCommand ??
                                                  (_takePictureCommand = new RelayCommand(TakePicture, CanTakePicture));

        private bool CanTakePicture()
        {
            return CrossMedia.Current.IsCameraAvailable;
        }

        public void TakePicture()
        {
            if (!CrossMedia.Current.IsCameraAvailable)
                return;

            // Any earlier image stays until a new one is taken, so a failed or cancelled retake
            // keeps it.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                // The same handler takes success, failure and cancellation, so cameraResult may be
                // null or carry an Exception.
                await WorkflowStorageHelper.TakePicture(WorkflowInstanceId, Filename, DataItemDescription, UseCustomCamera)
                    .ContinueWithSafely(TakePictureResultAction, TakePictureResultAction, TakePictureResultAction)
                    .ConfigureAwait(true);
            });
        }

        private void TakePictureResultAction(CameraResult cameraResult)
        {
            try
            {
                // Null means nothing was captured; the text and step stay unchanged.
                if (cameraResult == null)
                {
                    return;
                }

                if (cameraResult.Exception != null)
                {
                    LogAndPromptUserOfError(cameraResult.Exception, "Camera Issue", "Something went wrong while trying to take a photo. Please try again.");
                }
                else
                {
                    // A retake writes over the same file name; an earlier image under another name
                    // is deleted with its thumbnail.
                    if (!string.IsNullOrEmpty(ImagePath) && ImagePath != cameraResult.ImagePath)
                        ClearImageData();
                    ImagePath = cameraResult.ImagePath;

                    //generate the thumbnail image
                    GenerateAndSaveThumbnail();

                    // Replace is a no-op once the text already reads "Re-take Picture", so
                    // repeated captures are harmless.
                    StartCaptureActionText = StartCaptureActionText.Replace("Take Picture", "Re-take Picture");

                    //continue the workflow if required
                    AdvanceStepIfRequired();
                }
            }
            catch (Exception ex)
            {
                LogAndPromptUserOfError(ex, "Camera Issue", "Something went wrong while trying to take a photo. Please try again.");
            }
        }

        /// <summary>
        /// Feeds an image from elsewhere through the same path as a camera shot, so the thumbnail,
        /// button text and auto-advance still happen.
        /// </summary>
        public void SupplyImage(string path)
        {
            TakePictureResultAction(new CameraResult { ImagePath = path });
        }
    }
}
