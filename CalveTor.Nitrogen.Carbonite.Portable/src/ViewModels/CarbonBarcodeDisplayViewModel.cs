/*
 * Turns a string into a barcode image for display: setting BarcodeValue asks the resolved barcode
 * service for image bytes and publishes them as an ImageSource for binding. Only the QR code
 * format is rendered, with size and error correction taken from the presentation at construction.
 */
using System;
using System.IO;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
	public class CarbonBarcodeDisplayViewModel : CarbonDataInstanceViewModel
	{
		private readonly BarcodeFormat _format;
		private readonly int _width;
		private readonly int _height;
		private readonly QrCodeErrorCorrection _correction;
		private ImageSource _imageSource;
		private string _barcodeValue;
	    private byte[] _barcodeImageBytes;

	    public CarbonBarcodeDisplayViewModel(Guid workflowInstanceId, DataInstance dataInstance, BarcodeDisplayPresentation presentation) : base(workflowInstanceId, dataInstance)
		{
			_format = presentation.Format;
			_width = presentation.Width;
			_height = presentation.Height;
			_correction = presentation.QrErrorCorrection;
		}

		public string BarcodeValue
		{
			get { return _barcodeValue; }
			set
			{
				if (value == _barcodeValue) return;
				_barcodeValue = value;

                // Regenerated on every change; a format other than QrCode throws here, before
                // ImageSource is touched.
                _barcodeImageBytes = GenerateBarcode();

                // The factory reads the field each time the image loads, wrapping the current
                // bytes in a fresh stream.
                ImageSource = ImageSource.FromStream(() => new MemoryStream(_barcodeImageBytes));
            }
		}

	    private byte[] GenerateBarcode()
	    {
	        var barcodeService = Container.Current.Resolve<IBarcodeService>();

	        if (_format == BarcodeFormat.QrCode)
	        {
	            // The error-correction enum is handed to the service as its integer value.
	            return barcodeService.GenerateQrCode(_width, _height, _barcodeValue, (int)_correction);
	        }
	        else
	            throw new NotImplementedException($"The format {_format} is not yet implemented for carbonite display.");
	    }

	    public ImageSource ImageSource
		{
			get { return _imageSource; }
			set
			{
				_imageSource = value;
				RaisePropertyChanged(nameof(ImageSource));
			}
		}
	}
}
