namespace CalveTor.Silicon.Common.Contracts
{
    /// <summary>
    /// Localized user-facing strings; each summary gives the resource key in braces and its default
    /// text below.
    /// </summary>
    public interface IResourceService
    {
        #region Message Text
        /// <summary>
        /// Cancel caption shared by dialogs across the app.
        /// </summary>
        string GlobalCancelButtonText { get; }

        /// <summary>
        /// {Generic Message:Generic-OkButton}
        /// OK
        /// </summary>
        string GlobalOkButtonText { get; }

        /// <summary>
        /// {Generic Message:Generic-Alert-Error-Title}
        /// Error
        /// </summary>
        string GlobalAlertErrorTitleText { get; }

        /// <summary>
        /// {Generic Message:Generic-Alert-Success-Title}
        /// Success
        /// </summary>
        string GlobalAlertSuccessTitleText { get; }

        /// <summary>
        /// {Generic Message:Generic-Alert-Sorry-Title}
        /// Sorry
        /// </summary>
        string GlobalAlertSorryTitleText { get; }

        /// <summary>
        /// {String Format Resource Converter:ContactNumber}
        /// Please contact your manager on {0} or Power Dispatch on {1}
        /// </summary>
        string StringFormatResourceConverterContactNumber { get; }

        /// <summary>
        /// {Applicaton Update:ApplicaitonUpdateAvailable}
        /// Application Update Available
        /// </summary>
        string ApplicationUpdateAvailable { get; }

        /// <summary>
        /// Shown when the installed version must be updated before the app can be used.
        /// </summary>
        string ApplicationUpdateRequired { get; }

        /// <summary>
        /// Shown when the installed version is no longer allowed to run.
        /// </summary>
        string ApplicationVersionExpired { get; }

        /// <summary>
        /// {Applicaton Info:ApplicaitonInfo,Please download the new version from the link below}
        /// Please download the new version from the link below
        /// </summary>
        string ApplicationUpdateInfoText { get; }

        /// <summary>
        /// {Check App Usability:CallCentreContactText}
        /// To contact your call centre agent, please press the button below
        /// </summary>
        string CallCentreContactText { get; }

        /// <summary>
        /// Number dialled from the call centre contact button.
        /// </summary>
        string CallCentreContactNumber { get; }

        /// <summary>
        /// {Application Update:ApplicationVersionUsage,Application Version: {0}}
        /// Application Version:
        /// </summary>
        string CheckAppUsabilityAppVersionText { get; }

        /// <summary>
        /// {Application Update:ApplicationUpdateUsage,Update Required: {0}}
        /// Update Required:
        /// </summary>
        string CheckAppUsabilityUpdateRequiredText { get; }

        /// <summary>
        /// {Application Update:ApplicationVersionUsage,Version Expired: {0}}
        /// Version Expired:
        /// </summary>
        string CheckAppUsabilityVersionExpiredText { get; }
        #endregion
    }
}
