#region

using System;
using GalaSoft.MvvmLight.Command;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Views;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Device = Xamarin.Forms.Device;

#endregion

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
	/// <summary>
	/// Opens a modal signature pad, saves the drawn signature to file, then moves on to the next
	/// step.
	/// </summary>
	public class CarbonImageSignatureCaptureViewModel : CarbonImageCaptureViewModelBase
	{
		public CarbonImageSignatureCaptureViewModel(Guid workflowInstanceId, DataInstance dataInstance)
			: base(workflowInstanceId, dataInstance)
		{
			//show the "Press to Sign" prompt only when no files have been saved.
			IsPromptVisible = dataInstance.Value == null;
		}

		public bool IsPromptVisible
		{
			get { return _isPromptVisible; }
			set
			{
				_isPromptVisible = value;
				RaisePropertyChanged("IsPromptVisible");
			}
		}

		#region Capture Signature Command

		private bool _isPromptVisible;
		private RelayCommand _captureSignatureCommand;
		private bool _isSubscribed;
		public RelayCommand CaptureSignatureCommand
		{
			get
			{
				return _captureSignatureCommand
					   ?? (_captureSignatureCommand = new RelayCommand(
						   CaptureSignature,
							() => true));
			}
		}

		private void CaptureSignature()
		{
			// A new signature replaces the old one: the saved image is cleared and the prompt
			// shown again before the pad opens.
			if (!string.IsNullOrEmpty(ImagePath))
			{
				ClearImageData();

				IsPromptVisible = true;
			}

			// this is necessary to ensure that the child root Frame is set after "CaptureSignatureCommand" is called from the XAML
			Device.BeginInvokeOnMainThread(
				() =>
				{
					try
					{
						// set up the event for saving out the image from the signature view
						SubscribeToSignatureViewEvent();

						// generate the signature view.
						var signatureView = new SignaturePadView();

						NavigationPage.SetHasBackButton(signatureView, false);

						// Not awaited; any failure there is not caught by this try block.
						Application.Current.MainPage.Navigation.PushModalAsync(signatureView).ConfigureAwait(false);
					}
					catch (Exception ex)
					{
						Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
					}
				});
		}

		public void HandleSignaturePadViewFinshedCommand(SignaturePadViewFinshedCommand cmd)
		{
			try
			{
				// stop subscribing to the signature view completed event.
				UnsubscribeToSignatureViewEvent();

				// dismiss modal.
				Application.Current.MainPage.Navigation.PopModalAsync(false);

				// On cancel the earlier image has already been cleared, so the step is left with
				// no signature.
				if (cmd.Cancelled)
				{
					return;
				}

				// Path is set before saving so the image data points to the file the stream is
				// written to.
				ImagePath = WorkflowStorageHelper.GetFullPathToFile(WorkflowInstanceId, Filename);
				IsPromptVisible = false;

				// Save out the file
				WorkflowStorageHelper.SaveToFile(ImagePath, cmd.ImageStream);

				// Load thumbnail and generate full image from file.
				GenerateAndSaveThumbnail();

				//if this WorkflowStep's part of a group of steps, then proceed to the next step
				AdvanceStepIfRequired();
			}
			catch (Exception ex)
			{
				LogAndPromptUserOfError(ex, "Issue with signature pad", "Something went wrong while trying to capture a signature. Please try again.");
			}
			finally
			{
				try
				{
					// The stream is disposed on every path, including cancel and error, and a
					// failure doing so is only logged.
					if (cmd.ImageStream != null)
					{
						cmd.ImageStream.Dispose();
					}
				}
				catch (Exception ex)
				{
					Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
				}
			}
		}

		private void SubscribeToSignatureViewEvent()
		{
			// Guards against a double subscription when the pad is opened again before it
			// finishes.
			if (_isSubscribed)
			{
				return;
			}

			_isSubscribed = true;
			Messaging.Subscribe<SignaturePadViewFinshedCommand>(this, HandleSignaturePadViewFinshedCommand);
		}

		private void UnsubscribeToSignatureViewEvent()
		{
			if (!_isSubscribed)
			{
				return;
			}

			try
			{
				Messaging.Unsubscribe<SignaturePadViewFinshedCommand>(this);
				// The flag is only reset once unsubscribing succeeds, so a failed attempt can be
				// tried again later.
				_isSubscribed = false;
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
			}
		}
		#endregion Capture Signature Command
	}
}
