/*
 * Read-only localized text for shared UI: button labels, alert titles, contact number formatting,
 * update notices and app-version usability messages. Implementations supply every string as a
 * get-only property, so callers cannot change them.
 */
namespace Syretia.Cerium.Contracts
{
    public interface IResourceService
    {
        string GlobalCancelButtonText { get; }
        string GlobalOkButtonText { get; }
        string GlobalAlertErrorTitleText { get; }
        string GlobalAlertSuccessTitleText { get; }
        string GlobalAlertSorryTitleText { get; }
        string StringFormatResourceConverterContactNumber { get; }
        string ApplicationUpdateAvailable { get; }
        string ApplicationUpdateInfoText { get; }
        string CheckAppUsabilityAppVersionText { get; }
        string CheckAppUsabilityUpdateRequiredText { get; }
        string CheckAppUsabilityVersionExpiredText { get; }
        string UpdateApplicationVersionHeaderText { get; }
        string UpdateApplicationVersionConfirmationText { get; }
    }
}
