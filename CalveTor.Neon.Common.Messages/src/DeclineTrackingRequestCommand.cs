/*
 * A command type that adds no members to the tracking request command base.
 */
namespace CalveTor.Neon.Common.Messages
{
	public sealed class DeclineTrackingRequestCommand : TrackingRequestCommandBase
	{
	}
}
