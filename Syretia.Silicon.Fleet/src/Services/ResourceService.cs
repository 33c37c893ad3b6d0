/*
 * Exposes the behaviour inherited from ResourceBase unchanged and adds no members of its own.
 */
using CalveTor.Silicon.Common;
namespace Syretia.Silicon.Fleet.Services
{
    public class ResourceService : ResourceBase
	{
	}
}
