/*
 * Contract that asynchronously supplies a workflow as a Stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	public interface ICarbonWorkflowSupplier
	{
		Task<Stream> GetWorkflowStream();
	}
}
