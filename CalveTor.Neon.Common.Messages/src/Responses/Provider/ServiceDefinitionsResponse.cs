/*
 * Sealed response returning a provider's service definitions, split into eight typed collections,
 * one per case kind, from trade tow to generic. The constructor normalizes each argument: a null
 * sequence becomes an empty list, and any other sequence is copied into a new List. So a response
 * built this way exposes no null collections. The parameterless constructor does no normalization
 * and leaves all eight properties null until they are set.
 */
using System.Collections.Generic;
using System.Linq;
using CalveTor.Neon.Common.Messages.Dtos;
namespace CalveTor.Neon.Common.Messages.Responses.Provider
{
    public sealed class ServiceDefinitionsResponse : Response
    {
        public ServiceDefinitionsResponse()
        {
        }

        /// <summary>
        /// Takes eight sequences in the same order as the properties, and any of them may be null.
        /// </summary>
        public ServiceDefinitionsResponse(System.Guid correlationId,
            IEnumerable<TradeTowCaseServiceDefinition>
                tradeTowCaseServiceDefinitions,
            IEnumerable<AccidentTowCaseServiceDefinition>
                accidentTowCaseServiceDefinitions,
            IEnumerable<RoadsideAssistCaseServiceDefinition>
                roadsideAssistCaseServiceDefinitions,
            IEnumerable<BillingCaseServiceDefinition>
                billingCaseServiceDefinitions,
            IEnumerable<TaxiCaseServiceDefinition>
                taxiCaseServiceDefinitions,
            IEnumerable<RecoveryCaseServiceDefinition>
                recoveryCaseServiceDefinitions,
            IEnumerable<StockManagementCaseServiceDefinition>
                stockManagementCaseServiceDefinitions,
            IEnumerable<GenericCaseServiceDefinition> genericCaseServiceDefinitions)
            : base(correlationId)
        {
            // For example, null for trade tow gives an empty List, while a two-element array gives
            // a new two-element List, so later edits to that array are not reflected here. ToList
            // enumerates the input once at this point, so a lazy query runs during construction.
            TradeTowCaseServiceDefinitions = (tradeTowCaseServiceDefinitions ?? Enumerable.Empty<TradeTowCaseServiceDefinition>()).ToList();
            AccidentTowCaseServiceDefinitions = (accidentTowCaseServiceDefinitions ?? Enumerable.Empty<AccidentTowCaseServiceDefinition>()).ToList();
            RoadsideAssistCaseServiceDefinitions = (roadsideAssistCaseServiceDefinitions ?? Enumerable.Empty<RoadsideAssistCaseServiceDefinition>()).ToList();
            BillingCaseServiceDefinitions = (billingCaseServiceDefinitions ?? Enumerable.Empty<BillingCaseServiceDefinition>()).ToList();
            TaxiCaseServiceDefinitions = (taxiCaseServiceDefinitions ?? Enumerable.Empty<TaxiCaseServiceDefinition>()).ToList();
            RecoveryCaseServiceDefinitions = (recoveryCaseServiceDefinitions ?? Enumerable.Empty<RecoveryCaseServiceDefinition>()).ToList();
            StockManagementCaseServiceDefinitions = (stockManagementCaseServiceDefinitions ?? Enumerable.Empty<StockManagementCaseServiceDefinition>()).ToList();
            GenericCaseServiceDefinitions = (genericCaseServiceDefinitions ?? Enumerable.Empty<GenericCaseServiceDefinition>()).ToList();
        }

        /// <summary>
        /// Typed as IEnumerable but holding a List after construction. The public setter can
        /// replace it with any sequence, including null.
        /// </summary>
        public IEnumerable<TradeTowCaseServiceDefinition>
            TradeTowCaseServiceDefinitions { get; set; }

        public IEnumerable<AccidentTowCaseServiceDefinition>
            AccidentTowCaseServiceDefinitions { get; set; }

        public IEnumerable<RoadsideAssistCaseServiceDefinition>
            RoadsideAssistCaseServiceDefinitions { get; set; }

        public IEnumerable<BillingCaseServiceDefinition>
            BillingCaseServiceDefinitions { get; set; }
        public IEnumerable<TaxiCaseServiceDefinition>
            TaxiCaseServiceDefinitions { get; set; }

        public IEnumerable<RecoveryCaseServiceDefinition>
            RecoveryCaseServiceDefinitions { get; set; }

        public IEnumerable<StockManagementCaseServiceDefinition>
            StockManagementCaseServiceDefinitions { get; set; }

        public IEnumerable<GenericCaseServiceDefinition>
            GenericCaseServiceDefinitions { get; set; }
    }
}
