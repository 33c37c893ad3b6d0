/*
 * Contract for provider events: double dispatch through either visitor interface, plus brokerage
 * metadata carried on each event.
 */
using Calvetor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages
{
	public interface IProviderEvent
	{
		void Accept(IProviderEventVisitor visitor);

		T Accept<T>(IProviderEventVisitor<T> visitor);

		BrokerageMetaDataDTO BrokerageMetaDataDTO { get; set; }
	}
}
