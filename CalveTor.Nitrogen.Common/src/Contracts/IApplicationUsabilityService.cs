/*
 * Usability state, a nullable reason and an async refresh. ApplicationState treats an unresolved
 * implementation as usable.
 */
using System.Threading.Tasks;

namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IApplicationUsabilityService
	{
		bool IsApplicationUsable { get; }

		bool IsBusyingTestingUsablity { get; }

		ApplicationUnusableReason? ApplicationUnusableReason { get; }

		Task RefreshApplicationUsablityState();
	}
}
