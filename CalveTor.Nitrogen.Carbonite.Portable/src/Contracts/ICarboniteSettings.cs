
/*
 * Settable uploader bandwidth utilization and days to keep uploaded workflows.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	public interface ICarboniteSettings
	{
		double CarboniteWorkflowUploaderBandwidthUtilization { get; set; }

		int CarboniteDaysToKeepUploadedWorkflows { get; set; }
	}
}
