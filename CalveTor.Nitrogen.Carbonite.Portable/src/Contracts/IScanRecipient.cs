/*
 * Write-only target that receives a scanned result as a string.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	public interface IScanRecipient
	{
		string ScannedResult { set; }
	}
}
