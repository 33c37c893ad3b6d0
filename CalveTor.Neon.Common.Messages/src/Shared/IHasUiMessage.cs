/*
 * Contract for messages carrying user-interface text: a heading, an error code, a message and
 * additional information.
 */
namespace CalveTor.Neon.Common.Messages.Shared
{
	public interface IHasUiMessage
	{
		string UiHeading { get; set; }
		string UiErrorCode { get; set; }
		string UiMessage { get; set; }
		string UiAdditionalInformation { get; set; }
	}
}
