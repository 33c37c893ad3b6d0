/*
 * Message carrying one IsBusy flag that reports a busy or idle state.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class CarbonModelServiceStatusEvent
	{
		public bool IsBusy { get; set; }
	}
}
