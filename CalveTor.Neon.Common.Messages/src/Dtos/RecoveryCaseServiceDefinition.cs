/*
 * Sealed service definition subtype with no members; only its type differs.
 */
namespace CalveTor.Neon.Common.Messages.Dtos
{
	public sealed class RecoveryCaseServiceDefinition : ServiceDefinition
	{
	}
}
