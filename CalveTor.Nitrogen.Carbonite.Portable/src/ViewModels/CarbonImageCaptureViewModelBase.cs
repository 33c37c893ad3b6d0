using Xamarin.Forms;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Helpers;
using System;
using System.IO;
using CalveTor.Nitrogen.Common.Diagnostic;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
	/// <summary>
	/// The image path is kept as the data instance value. Filename is fixed at construction.
	/// </summary>
	public class CarbonImageCaptureViewModelBase : CarbonDataInstanceViewModel
	{
		protected readonly string Filename;
		private string _imagePath;
		private ImageSource _imageSource;
		private bool _isPlaceHolderVisible;

		public CarbonImageCaptureViewModelBase(Guid workflowInstanceId, DataInstance dataInstance)
			: base(workflowInstanceId, dataInstance)
		{
			// assign placeholder visible to true to start.
			IsPlaceHolderVisible = true;  // placeholder is visible at start.

			// A new capture gets a fresh unique name. An existing value keeps its own file name,
			// so it maps back to the same file.
			if (dataInstance.Value == null)
			{
				Filename = WorkflowStorageHelper.GetFileName(workflowInstanceId, Guid.NewGuid(), "jpg");
			}
			else
			{
				// This setter also writes the same path back into the data instance.
				ImagePath = (string)dataInstance.Value;

				// setup the filename if the image path is assigned already.  this occurs when we bind to an
				// image that has been adorned with an image path.

				Filename = Path.GetFileName(ImagePath);
				LoadThumbnail(); // loads the thumbnail.  
			}
		}

		/// <summary>
		/// Loads the thumbnail, optionally supplying the resized data.  The thumbnail is an image that gets displayed on the 
		/// formview.by default.  If the image path is specified with the workflow (and image data for that exists), the 
		/// thumbnail gets loaded automatically...
		/// </summary>
		/// <param name="resizedData"></param>
		void LoadThumbnail(byte[] resizedData = null)
		{
			// The placeholder is hidden even if no thumbnail data turns up.
			IsPlaceHolderVisible = false; // hide placeholder.

			// Null or empty data falls back to the thumbnail already saved for ImagePath.
			if (resizedData == null || resizedData.Length == 0)
			{
				resizedData = WorkflowStorageHelper.GetThumbnailData(ImagePath);
			}
			
			Device.BeginInvokeOnMainThread(() =>
			{
				// The stream factory builds a new MemoryStream on each call, so the image can be
				// read more than once.
				if (resizedData != null && resizedData.Length > 0)
					ImageSource = ImageSource.FromStream(() => new MemoryStream(resizedData));
			});
		}

		protected void GenerateAndSaveThumbnail()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				// An empty path clears any shown image instead of trying to resize.
				if (string.IsNullOrWhiteSpace(ImagePath))
				{
					ImageSource = null;
					return;
				}

				try
				{
					// Bounds both width and height to 300.
					const int maxDimension = 300;

					var resizedData = WorkflowStorageHelper.GenerateAndSaveThumbnail(ImagePath, maxDimension, maxDimension);

					LoadThumbnail(resizedData);
				}
				catch (Exception ex)
				{
					Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
				}
			});
		}

		public string ImagePath
		{
			get { return _imagePath; }
			set
			{
				_imagePath = value;
                
				WorkflowDataInstance.Value = _imagePath;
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

		public bool IsPlaceHolderVisible
		{
			get { return _isPlaceHolderVisible; }
			set
			{
				_isPlaceHolderVisible = value;
				RaisePropertyChanged("IsPlaceHolderVisible");
			}
		}

		protected static void LogAndPromptUserOfError(Exception ex, string title = "Camera Issue", string message = "Something went wrong while trying to take a photo. Please try again.")
		{
			Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());

			var dto = new DisplayAlertData(title, message, "OK");

			// The alert is marshalled to the main thread, so this can be called from any thread.
			DisplayAlertHelper.DisplayAlertOnMainThread(Application.Current.MainPage, dto);
		}

		/// <summary>
		/// Clears the image data.  
		/// </summary>
		protected void ClearImageData()
		{
			try
			{
				// delete both the image and the thumbnail if found.
				WorkflowStorageHelper.DeleteImageAndThumbnail(ImagePath);
				// Setting null also clears the data instance value.
				ImagePath = null;
				ImageSource = null;
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
			}
		}


        public override void Cleanup()
        {
			base.Cleanup();

            // Drops the reference to the thumbnail image.
            ImageSource = null;
        }
	}
}
