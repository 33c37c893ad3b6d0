/*
 * Android renderer for CameraPage that shows a back-camera preview on a TextureView and saves one
 * preview frame as a JPEG. OnElementChanged inflates the layout and registers this renderer as the
 * texture's listener. The camera is opened only when the surface texture becomes available and is
 * released when it is destroyed. A tap stops the preview, compresses the TextureView bitmap,
 * writes it to SaveOptions.FullPath through IFileService, and sends a PictureTakenMessage with
 * that path. Failures are sent as CameraErrorMessage on the main thread, which
 * CameraPlatformService listens for to end its wait.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CalveTor.Nitrogen.Camera.Dtos;
using CalveTor.Nitrogen.Camera.Messages;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using Size = Android.Util.Size;
using CalveTor.Nitrogen.Common.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;
using Button = Android.Widget.Button;

namespace CalveTor.Nitrogen.Camera.Droid.Views
{
    public class CustomCameraPage : PageRenderer, TextureView.ISurfaceTextureListener
    {
        Android.Hardware.Camera camera;
        Button takePhotoButton;
        Activity activity;

        CameraFacing cameraType;

        TextureView textureView;

        SurfaceTexture surfaceTexture;

        public CustomCameraData CustomCameraData { get; set; }

        /// <summary>
        /// Falls back to CameraOptions.Default when there is no data or no options. SaveOptions
        /// below does the same with its own default.
        /// </summary>
        private CameraOptions CameraOptions => CustomCameraData == null || CustomCameraData.CameraOptions == null
            ? CameraOptions.Default
            : CustomCameraData.CameraOptions;

        private CameraPhotoSaveOptions SaveOptions => CustomCameraData == null || CustomCameraData.SaveOptions == null
            ? CameraPhotoSaveOptions.Default
            : CustomCameraData.SaveOptions;

        View view;

        public CustomCameraPage(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);

            // Setup runs only when a new element is attached and no old one is being replaced.
            if (e.OldElement != null || Element == null)
                return;

            if (e.NewElement is CameraPage cameraPage)
                CustomCameraData = cameraPage.CustomCameraData;

            try
            {
                activity = Context as Activity;
                // Inflated without attaching; AddView below adds it as this renderer's child.
                view = activity.LayoutInflater.Inflate(Resource.Layout.CameraLayout, this, false);

                cameraType = CameraFacing.Back;

                textureView = view.FindViewById<TextureView>(Resource.Id.textureView);
                textureView.SurfaceTextureListener = this;

                takePhotoButton = view.FindViewById<Button>(Resource.Id.takePhotoButton);
                takePhotoButton.Click += TakePhotoButtonTapped;

                AddView(view);
            }
            catch (Exception exception)
            {
                NotifyOfError(exception);
            }
        }

        /// <summary>
        /// The inflated view is a plain Android child, so it must be measured and placed by hand.
        /// For example, l=0 and r=1080 give an exact width of 1080 at x=0.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            var msw = MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly);
            var msh = MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly);

            view.Measure(msw, msh);
            view.Layout(0, 0, r - l, b - t);
        }

        public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
        {
            try
            {
                // The facing enum is cast to int and passed to Open as the camera index.
                camera = Android.Hardware.Camera.Open((int)cameraType);
                // Sizes the TextureView to the surface's reported width and height.
                textureView.LayoutParameters = new FrameLayout.LayoutParams(width, height);
                surfaceTexture = surface;
                camera.SetPreviewTexture(surface);

                PrepareAndStartCamera();
            }
            catch (Exception exception)
            {
                NotifyOfError(exception);
            }
        }

        public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
        {
            // camera stays null when Open failed in OnSurfaceTextureAvailable.
            camera?.StopPreview();
            camera?.Release();

            // Looked up again from the inflated view before the tap handler is detached.
            takePhotoButton = view.FindViewById<Button>(Resource.Id.takePhotoButton);
            takePhotoButton.Click -= TakePhotoButtonTapped;

            // Returning true tells the TextureView it may release the surface texture itself.
            return true;
        }

        public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height)
        {
            // Guards against a size change arriving when opening the camera failed.
            if (camera == null)
                return;

            PrepareAndStartCamera();
        }

        public void OnSurfaceTextureUpdated(SurfaceTexture surface)
        {

        }

        void PrepareAndStartCamera()
        {
            // The preview is stopped so the display orientation can be changed before it restarts.
            camera.StopPreview();

            var display = activity.WindowManager.DefaultDisplay;

            // Only Rotation0, Rotation90 and Rotation270 are adjusted; other rotations keep whatever
            // orientation the camera already had.
            if (display.Rotation == SurfaceOrientation.Rotation0)
                camera.SetDisplayOrientation(90);

            if (display.Rotation == SurfaceOrientation.Rotation90)
                camera.SetDisplayOrientation(0);

            if (display.Rotation == SurfaceOrientation.Rotation270)
                camera.SetDisplayOrientation(180);

            camera.StartPreview();
        }

        private void TakePhotoButtonTapped(object sender, EventArgs e)
        {
            camera.StopPreview();

            // The compress and save work runs off the UI thread. Exceptions are sent as a camera
            // error message by the continuation.
            Task.Run(async () =>
            {
                // The preview was stopped on tap, so this bitmap is the frame shown when the
                // button was pressed.
                var bitmap = textureView.Bitmap;

                using (var imageStream = new MemoryStream())
                {
                    // JPEG at quality 100 into memory, before it is written to storage.
                    await bitmap.CompressAsync(Bitmap.CompressFormat.Jpeg, 100, imageStream);

                    await SaveImage(imageStream);
                }

                MessagingCenter.Send(
                    new PictureTakenMessage {Result = GetCameraResult()},
                    MessageTypes.PictureTaken);

            })
            .ContinueWith(t =>
            {
                // GetBaseException unwraps the AggregateException so the inner exception is the
                // one sent.
                if (t.Exception != null)
                    NotifyOfError(t.Exception.GetBaseException());
            });
        }

        async Task SaveImage(Stream imageStream)
        {
            try
            {
                // Shows a short notice while the write runs.
                FeedbackHelper.GiveFeedback("Saving photo...");

                var fileSvc = Container.Current.Resolve<IFileService>();

                await fileSvc.WriteImageStreamAsync(SaveOptions.FullPath, imageStream);
            }
            catch (Exception e)
            {
                NotifyOfError(e);
            }
        }

        /// <summary>
        /// Static, and posts to the main thread, so it can be called from the pool-thread
        /// continuation.
        /// </summary>
        static void NotifyOfError(Exception exception)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    MessagingCenter.Send(
                        new CameraErrorMessage {Exception = exception},
                        MessageTypes.CameraError);
                }
                catch(Exception e)
                {
                    e.LogException();
                }
            });
        }

        /// <summary>
        /// The path comes from SaveOptions, the same one SaveImage wrote to; the file is not
        /// checked again here.
        /// </summary>
        private CameraResult GetCameraResult()
        {
            var result = new CameraResult
            {
                ImagePath = SaveOptions.FullPath,
            };

            return result;
        }
    }
}
