/*
 * Carries an alert's title, message and button labels, plus an arbitrary UserState object.
 */
namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	public class DisplayAlertData
	{
		/// <summary>
		/// This overload leaves Accept null.
		/// </summary>
		public DisplayAlertData(string title, string message, string cancel)
		{
			Title = title;
			Message = message;
			Cancel = cancel;
		}

		public DisplayAlertData(string title, string message, string accept, string cancel)
		{
			Title = title;
			Message = message;
			Accept = accept;
			Cancel = cancel;
		}

		public string Title { get; set; }

		public string Message { get; set; }

		public string Accept { get; set; }

		public string Cancel { get; set; }

		public object UserState { get; set; }
	}
}
