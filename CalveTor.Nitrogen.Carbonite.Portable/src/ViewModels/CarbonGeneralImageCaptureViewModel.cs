#region

using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Plugin.Media;
using Plugin.Media.Abstractions;
using CalveTor.Carbon.Data;
using CalveTor.Nitrogen.Camera.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Device = Xamarin.Forms.Device;
using ImageSource = Xamarin.Forms.ImageSource;

#endregion

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
	/// <summary>
	/// Captures and re-takes a single photo, keeps its path in the image data and shows a
	/// thumbnail.
	/// </summary>
	public class CarbonGeneralImageCaptureViewModel : NitrogenViewModelBase
	{
		private readonly ImageData _imageData;
		private readonly string _fileName;
		public readonly string ImageHeading;
		private string _imageDataBackup;
		private readonly Guid _workflowInstanceId;

		private string _startCaptureActionText;
		private string _imagePath;
		private ImageSource _imageSource;

		/// <summary>
		/// Gets or sets a value indicating whether the custom camera is used.
		/// </summary>
		public bool UseCustomCamera { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="CarbonGeneralImageCaptureViewModel"/> class.
		/// </summary>
		/// <param name="workflowInstanceId">The workflow instance id.</param>
		/// <param name="imageData">The image data.</param>
		/// <param name="imageHeading">The image heading.</param>
		public CarbonGeneralImageCaptureViewModel(Guid workflowInstanceId, ImageData imageData, string imageHeading)
		{
			ImageHeading = imageHeading;
			_imageData = imageData;
			_workflowInstanceId = workflowInstanceId;

			StartCaptureActionText = "Take Picture";
			// With no saved path, a new file name is made once and reused for every later capture
			// of this view model.
			// The image's id is the one its file is named by, which the upload gives its blob.
			if (_imageData.Path == null)
			{
				_imageData.Id = Guid.NewGuid();
				_fileName = WorkflowStorageHelper.GetFileName(workflowInstanceId, _imageData.Id, "jpg");
			}
			else
			{
				ImagePath = imageData.Path;
				// Keeps the existing file name so a re-take writes over the same name.
				_fileName = Path.GetFileName(ImagePath);
				LoadThumbnail();
			}
		}

		private void LoadThumbnail(byte[] resizedData = null)
		{
			// An empty array is treated like null, so the thumbnail is read back from storage.
			if (resizedData == null || resizedData.Length == 0)
			{
				resizedData = WorkflowStorageHelper.GetThumbnailData(ImagePath);
			}

			Device.BeginInvokeOnMainThread(
				() =>
				{
					// If no thumbnail data is found, the current image source is left as it is.
					if (resizedData != null)
					{
						ImageSource = ImageSource.FromStream(() => new MemoryStream(resizedData));
					}
				});
		}


		private void GenerateAndSaveThumbnail()
		{
			Device.BeginInvokeOnMainThread(
				() =>
				{
					if (string.IsNullOrWhiteSpace(ImagePath))
					{
						ImageSource = null;
						return;
					}

					try
					{
						// Thumbnail is limited to 300 by 300; a failure is only logged and the
						// previous image source stays.
						var thumbnailData = WorkflowStorageHelper.GenerateAndSaveThumbnail(ImagePath, 300, 300);
						LoadThumbnail(thumbnailData);
					}
					catch (Exception ex)
					{
						Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
					}
				});
		}

		public string StartCaptureActionText
		{
			get
			{
				return _startCaptureActionText;
			}

			set
			{
				_startCaptureActionText = value;
				RaisePropertyChanged("StartCaptureActionText");
			}
		}

		public string ImagePath
		{
			get { return _imagePath; }
			set
			{
				_imagePath = value;
				// Writes through to the image data so the stored path always matches what is
				// shown.
				_imageData.Path = _imagePath;
				RaisePropertyChanged("ImagePath");
			}
		}

		public ImageSource ImageSource
		{
			get { return _imageSource; }
			set
			{
				_imageSource = value;
				RaisePropertyChanged("ImageSource");
			}
		}

		#region Take Picture Command

		private RelayCommand _takePictureCommand;

		public RelayCommand TakePictureCommand
		{
			get
			{
				return _takePictureCommand
					   ?? (_takePictureCommand = new RelayCommand(
						   TakePicture,
							 CanTakePicture));
			}
		}

		private bool CanTakePicture()
		{
			return CrossMedia.Current.IsCameraAvailable;
		}

		/// <summary>
		/// Take a Picture
		/// </summary>
		public void TakePicture()
		{
			if (!CrossMedia.Current.IsCameraAvailable)
			{
				// silent fail, command is disabled
				return;
			}

			// The old path is kept in the backup; the photo and its thumbnail stay until a new
			// photo is taken, so a cancelled or failed re-take keeps the image.
			if (!string.IsNullOrEmpty(ImagePath))
			{
				_imageDataBackup = ImagePath;
			}

			Device.BeginInvokeOnMainThread(
				async () =>
				{
					// this is necessary to ensure that the child root Frame is set after "TakePictureCommand" is called from the XAML
					await WorkflowStorageHelper.TakePicture(_workflowInstanceId, _fileName, ImageHeading, UseCustomCamera).ContinueWithSafely(
						TakePictureResultAction, TakePictureResultAction, TakePictureResultAction).ConfigureAwait(true);
				});
		}

		private void TakePictureResultAction(CameraResult cameraResult)
		{
			try
			{
				// A null result leaves the earlier photo in place and shows no error.
				if (cameraResult == null)
				{
					return;
				}
				if (cameraResult.Exception != null)
				{
					LogAndPromptUserOfError(cameraResult.Exception);
				}
				else
				{
					// A re-take writes over the same file name; an earlier photo under another
					// name is deleted with its thumbnail.
					if (!string.IsNullOrEmpty(ImagePath) && ImagePath != cameraResult.ImagePath)
						ClearPhotoData();
					ImagePath = cameraResult.ImagePath;
					_imageData.DateCaptured = DateTimeOffset.Now;
					GenerateAndSaveThumbnail();
					// Replace only changes the label the first time; later calls find no "Take
					// Picture" to replace.
					StartCaptureActionText = StartCaptureActionText.Replace("Take Picture", "Re-take Picture");
				}
			}
			catch (Exception ex)
			{
				LogAndPromptUserOfError(ex);
			}
		}

		private static void LogAndPromptUserOfError(Exception ex)
		{
			Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
			var alertData = new DisplayAlertData("Camera Issue", "Something went wrong while trying to take a photo. Please try again.", "OK");
			DisplayAlertHelper.DisplayAlertOnMainThread(Application.Current.MainPage, alertData);
		}

		private void ClearPhotoData()
		{
			try
			{
				WorkflowStorageHelper.DeleteImageAndThumbnail(ImagePath);
				ImagePath = null;
				ImageSource = null;
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
			}
		}
		#endregion Take Picture Command
		/// <summary>
		/// Drops the image source so the thumbnail stream is not held after the view model is
		/// cleaned up.
		/// </summary>
		public override void Cleanup()
		{
			base.Cleanup();
			ImageSource = null;
		}
	}
}
