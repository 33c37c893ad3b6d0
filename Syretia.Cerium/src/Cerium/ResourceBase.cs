using System;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Resources;

namespace Syretia.Cerium
{
    /// <summary>
    /// Class ResourceBase
    /// </summary>
    public abstract class ResourceBase : IResourceService
    {
        /// <summary>
        /// Gets the global cancel button text.
        /// </summary>
        /// <value>The global cancel button text.</value>
        public virtual string GlobalCancelButtonText => AppBaseResources.GlobalCancelButtonText;

        /// <summary>
        /// Gets the global ok button text.
        /// </summary>
        /// <value>The global ok button text.</value>
        public virtual string GlobalOkButtonText => AppBaseResources.GlobalOkButtonText;

        /// <summary>
        /// Gets the global alert error title text.
        /// </summary>
        /// <value>The global alert error title text.</value>
        public virtual string GlobalAlertErrorTitleText => AppBaseResources.GlobalAlertErrorTitleText;

        /// <summary>
        /// Gets the global alert success title text.
        /// </summary>
        /// <value>The global alert success title text.</value>
        public virtual string GlobalAlertSuccessTitleText => AppBaseResources.GlobalAlertSuccessTitleText;

        /// <summary>
        /// Gets the global alert sorry title text.
        /// </summary>
        /// <value>The global alert sorry title text.</value>
        public virtual string GlobalAlertSorryTitleText => AppBaseResources.GlobalAlertSorryTitleText;

        /// <summary>
        /// Gets the string format resource converter contact number.
        /// </summary>
        /// <value>The string format resource converter contact number.</value>
        public virtual string StringFormatResourceConverterContactNumber => AppBaseResources.StringFormatResourceConverterContactNumber;

        /// <inheritdoc />
        /// <summary>
        /// Gets the application update available.
        /// </summary>
        /// <value>The application update available.</value>
        public string ApplicationUpdateAvailable => AppBaseResources.ApplicationUpdateAvailable;

        /// <inheritdoc />
        /// <summary>
        /// Gets a string representing the application update info text.
        /// </summary>
        /// <value>String representing the application info text.</value>
        public virtual string ApplicationUpdateInfoText => AppBaseResources.ApplicationUpdateInfoText;

        /// <inheritdoc />
        /// <summary>
        /// Gets the check application usability application version text.
        /// </summary>
        /// <value>The check application usability application version text.</value>
        public virtual string CheckAppUsabilityAppVersionText => AppBaseResources.CheckAppUsabilityAppVersionText;

        /// <inheritdoc />
        /// <summary>
        /// Gets the check application usability update required text.
        /// </summary>
        /// <value>The check application usability update required text.</value>
        public virtual string CheckAppUsabilityUpdateRequiredText => AppBaseResources.CheckAppUsabilityUpdateRequiredText;

        /// <inheritdoc />
        /// <summary>
        /// Gets the check application usability version expired text.
        /// </summary>
        /// <value>The check application usability version expired text.</value>
        public virtual string CheckAppUsabilityVersionExpiredText => AppBaseResources.CheckAppUsabilityVersionExpiredText;

        /// <inheritdoc />
        /// <summary>
        /// Gets the update application version header text.
        /// </summary>
        /// <value>The update application version header text.</value>
        public virtual string UpdateApplicationVersionHeaderText => AppBaseResources.UpdateApplicationVersionHeaderText;

        /// <inheritdoc />
        /// <summary>
        /// Gets the update application version confirmation text.
        /// </summary>
        /// <value>The update application version confirmation text.</value>
        public virtual string UpdateApplicationVersionConfirmationText => AppBaseResources.UpdateApplicationVersionConfirmationText;
    }
}
