/*
 * Resolves a workflow's claim value provider into a DictionaryMessage of the named claim's values;
 * every other provider type goes to the inherited base visitor.
 */
using CalveTor.Carbon;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Aluminum.Messaging.Messages;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors
{
	internal class CarboniteValueProviderVisitor : ValueProviderVisitor
	{
		public CarboniteValueProviderVisitor(WorkflowInstance instance, bool doNotIncludeCurrentStep = false)
			: base(instance, doNotIncludeCurrentStep)
		{
		}

		public override object Visit(ClaimValueProvider carbonObject)
		{
			var name = carbonObject.ClaimName;

            var claims = Claims.ValuesOf(name);

            var claimMessage = new DictionaryMessage();

            // Every value is added under the same claim name, so when the claim has no values the
            // returned message is empty.
            foreach( var claim in claims)
            {
                claimMessage.Add(name, claim);
            }

            return claimMessage;
		}
	}
}
