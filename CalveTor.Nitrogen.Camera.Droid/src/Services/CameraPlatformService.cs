/*
 * Takes one photo and returns a CameraResult holding the saved image path. It uses either a pushed
 * custom camera page or the media plugin's system camera. Camera, photos and storage permissions
 * are checked and requested first. For the custom camera, TakePicture subscribes to picture-taken,
 * cancel, error and app-resuming messages, pushes the page on the main thread, then polls
 * _cameraClosed. Every one of those handlers goes through CleanupAfterCamera, which stores the
 * result, sets the flag and removes the page. CameraResult, _cameraClosed and _hostPage are shared
 * between TakePicture and those handlers. Errors caught in TakePicture are logged, sent as a
 * camera error message, and give a null result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using CalveTor.Nitrogen.Camera.Dtos;
using CalveTor.Nitrogen.Camera.Messages;
using CalveTor.Nitrogen.Camera.Services;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Contracts;
using System.Linq;
using Xamarin.Forms;
using Plugin.CurrentActivity;
using CalveTor.Nitrogen.Camera.Droid.Views;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using Platform = Xamarin.Essentials.Platform;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;
using Xamarin.Essentials;

namespace CalveTor.Nitrogen.Camera.Droid.Services
{
    public class CameraPlatformService : ICameraPlatformService
    {
        const string permission = Android.Manifest.Permission.Camera;

        /// <summary>
        /// Written by CleanupAfterCamera and read by TakePicture once the wait ends. It stays null
        /// after a cancel or an app resume, and holds only an Exception after a camera error.
        /// </summary>
        private CameraResult CameraResult { get; set; }

        /// <summary>Set when the custom camera closes, with a photo, an error or none.</summary>
        private volatile bool _cameraClosed;

        /// <summary>
        /// The page whose Navigation pushes and removes the camera page. RemoveCameraPage sets it
        /// to null, so each TakePicture call captures it again.
        /// </summary>
        private Page _hostPage;

        public CameraPlatformService()
        {
        }

        /// <summary>
        /// Every handler here ends in CleanupAfterCamera, and that is the only way the polling loop
        /// in TakePicture can finish.
        /// </summary>
        private void SubscribeToCustomCameraMessages()
        {
            MessagingCenter.Subscribe<PictureTakenMessage>(
                this,
                MessageTypes.PictureTaken,
                CloseCameraPictureTaken);

            MessagingCenter.Subscribe<CancelCameraMessage>(
                this,
                MessageTypes.CancelCamera,
                CloseCamera);

            MessagingCenter.Subscribe<CameraErrorMessage>(
                this,
                MessageTypes.CameraError,
                CloseCameraAfterError);

            // Resuming the app with no result ends the wait too, as a cancel does, because
            // CleanupAfterCamera marks the camera closed.
            Messaging.Subscribe<ApplicationResumingMessage>(
                this,
                HandleAppResuming);
        }

        /// <summary>
        /// Removes the four subscriptions made by SubscribeToCustomCameraMessages, using the same
        /// message keys and subscriber.
        /// </summary>
        private void UnsubscribeToCustomCameraMessages()
        {
            MessagingCenter.Unsubscribe<PictureTakenMessage>(this, MessageTypes.PictureTaken);
            MessagingCenter.Unsubscribe<CancelCameraMessage>(this, MessageTypes.CancelCamera);
            MessagingCenter.Unsubscribe<CameraErrorMessage>(this, MessageTypes.CameraError);
            Messaging.Unsubscribe<ApplicationResumingMessage>(this);
        }

        private void InitializeMainPageAndNavigation()
        {
            // Read on every call because the previous camera close set _hostPage to null.
            _hostPage = Xamarin.Forms.Application.Current.MainPage;
        }

        public async Task<CameraResult> TakePicture(CustomCameraData cameraData = null)
        {
            InitializeMainPageAndNavigation();

            // Each permission is checked and requested only when it is not granted. The statuses
            // are not checked again, so TakePicture goes on to the camera whatever the user
            // answered.
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                Permissions.RequestAsync<Permissions.Camera>();
            }

            var photoStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (photoStatus != PermissionStatus.Granted)
            {
                await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
            }

            var photosStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>();
            if (photosStatus != PermissionStatus.Granted)
            {
                await CrossPermissions.Current.RequestPermissionAsync<PhotosPermission>();
            }

            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                Permissions.RequestAsync<Permissions.StorageRead>();
                Permissions.RequestAsync<Permissions.StorageWrite>();
                Permissions.RequestAsync<Permissions.Media>();
                Permissions.RequestAsync<Permissions.Photos>();
                await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            }

            var storageStatus2 = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
            if (storageStatus2 != PermissionStatus.Granted)
            {
                await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
            }

            try
            {
                // Cleared so that the polling loop below waits for this call's camera to close and
                // returns its result, not a leftover one.
                CameraResult = null;
                _cameraClosed = false;
                // A null cameraData takes the default save options and the system camera.
                cameraData = cameraData ?? new CustomCameraData();
                // The custom path returns from inside this block, so everything below it is the
                // system camera path only.
                if (cameraData.UseCustomCamera)
                {
                    SubscribeToCustomCameraMessages();

                    // Page creation and the push run on the main thread. An exception there is
                    // logged and not rethrown to this method.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            var pge = new CameraPage { CustomCameraData = cameraData, };
                            await _hostPage.Navigation.PushAsync(pge);
                        }
                        catch (Exception e)
                        {
                            e.LogException();
                        }
                    });

                    // Waits without blocking, polling every 100 ms until a message handler closes
                    // the camera, so the page push queued above can run on the main thread. A
                    // cancel gives a null result.
                    while (!_cameraClosed)
                        await Task.Delay(100);

                    // This is the value CleanupAfterCamera stored: a result with ImagePath, one
                    // with Exception, or null.
                    return CameraResult;
                }

                // The plugin saves under these names, and DeletePhotoIfExists rebuilds the same
                // path from them.
                var options = new StoreCameraMediaOptions
                {
                    Directory = cameraData.SaveOptions.Directory,
                    Name = cameraData.SaveOptions.Filename
                };

                if (cameraData.UseSmallPhotos)
                    options.PhotoSize = PhotoSize.Small;

                // The media plugin returns null when the user backs out of the system camera.
                var result = await CrossMedia.Current.TakePhotoAsync(options);

                if (result == null)
                {
                    // Removes any file left at the plugin's save path before reporting the cancel
                    // as null.
                    DeletePhotoIfExists(options);
                    return null;
                }

                // The system camera leaves the photo in the app's Pictures folder; it is moved to
                // where the custom camera saves it (SaveOptions in the app's data), which the
                // workflow uploads read.
                var fileService = Container.Current.Resolve<IFileService>();
                // The destination is SaveOptions.FullPath resolved under ApplicationData. For
                // example, a FullPath of photos/a.jpg ends up at the app data folder plus
                // photos/a.jpg.
                var path = fileService.GetPath(cameraData.SaveOptions.FullPath, StorageLocation.ApplicationData);
                fileService.Move(result.Path, path);
                // The MediaFile is disposed only after the move, because result.Path is read by
                // the move.
                result.Dispose();

                var cameraResult = new CameraResult
                {
                    ImagePath = path
                };

                return cameraResult;
            }
            catch (Exception e)
            {
                e.LogException();
                // If the custom camera subscriptions are still active, this send also reaches
                // CloseCameraAfterError and so CleanupAfterCamera.
                MessagingCenter.Send(
                    new CameraErrorMessage {Exception = e},
                    MessageTypes.CameraError);

                return null;
            }
        }

        /// <summary>
        /// Rebuilds the plugin's save path as the external Pictures folder plus Directory plus
        /// Name, then deletes it through IFileService. Any failure is only logged, with the file
        /// name.
        /// </summary>
        private void DeletePhotoIfExists(StoreCameraMediaOptions options)
        {
            try
            {
                var rootExternalStorage = Android.OS.Environment.DirectoryPictures;
                var path = System.IO.Path.Combine(
                    CrossCurrentActivity.Current.Activity.GetExternalFilesDir(rootExternalStorage).AbsolutePath,
                    options.Directory,
                    options.Name);
                var fileSvc = Container.Current.Resolve<IFileService>();
                fileSvc.Delete(path, StorageLocation.ApplicationData);
            }
            catch (Exception e)
            {
                Logger.LogException(options?.Name, e);
            }
        }

        /// <summary>
        /// A taken photo passes its result straight through.
        /// </summary>
        private void CloseCameraPictureTaken(PictureTakenMessage message) =>
            CleanupAfterCamera(message.Result);

        /// <summary>
        /// A cancel leaves the result null.
        /// </summary>
        private void CloseCamera(CancelCameraMessage message) =>
            CleanupAfterCamera();

        /// <summary>
        /// An error becomes a result that carries only the exception.
        /// </summary>
        private void CloseCameraAfterError(CameraErrorMessage message) =>
            CleanupAfterCamera(new CameraResult {Exception = message.Exception});

        /// <summary>
        /// Ends the wait in TakePicture, which returns the result, null for a cancel.
        /// </summary>
        private void CleanupAfterCamera(CameraResult result = null)
        {
            CameraResult = result;
            _cameraClosed = true;
            RemoveCameraPage();
        }

        /// <summary>
        /// Runs on the main thread because navigation changes need it. It removes the first
        /// CameraPage in the stack, closes it and drops its content and binding context.
        /// </summary>
        private void RemoveCameraPage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    CameraPage page = _hostPage.Navigation.NavigationStack.OfType<CameraPage>().FirstOrDefault();

                    if (page != null)
                    {
                        _hostPage.Navigation.RemovePage(page);
                        page.Close();
                        page.Content = null;
                        page.BindingContext = null;
                        page = null;
                    }

                    // Cleared even when no CameraPage was found, so any later use needs a fresh
                    // InitializeMainPageAndNavigation.
                    _hostPage = null;

                    await Task.Delay(100);
                }
                catch (Exception e)
                {
                    e.LogException();
                }
            });
        }

        /// <summary>
        /// Waits 500 ms on a pool thread before removing the message subscriptions. Failures in the
        /// task are handled by ContinueWithSafely.
        /// </summary>
        private void CleanupCameraService()
        {
            Task.Run(async () =>
            {
                await Task.Delay(500);

                UnsubscribeToCustomCameraMessages();
            })
            .ContinueWithSafely();
        }

        /// <summary>
        /// A resume gives a null result, the same as a cancel.
        /// </summary>
        void HandleAppResuming(ApplicationResumingMessage obj)
        {
            CleanupAfterCamera();
        }
    }
}
