/*
 * Adds nothing to ResourceBase; it inherits every member unchanged.
 */
namespace Syretia.Cerium.QuameDex.Services
{
	public class ResourceService : ResourceBase
	{
		
	}
}
