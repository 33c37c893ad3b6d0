/*
 * Implements IResourceService by forwarding each text property to the matching string in
 * Resources.Resources, covering dialog buttons, alert titles, update and expiry messages, and
 * call-centre contact text. Each value is read when the property is accessed, not cached. The
 * class is abstract, so a subclass supplies the concrete service and may override any virtual
 * property to change a single string.
 */
using CalveTor.Silicon.Common.Contracts;

namespace CalveTor.Silicon.Common
{
    public abstract class ResourceBase : IResourceService
    {
        public virtual string GlobalCancelButtonText => Resources.Resources.GlobalCancelButtonText;

        public virtual string GlobalOkButtonText => Resources.Resources.GlobalOkButtonText;

        public virtual string GlobalAlertErrorTitleText => Resources.Resources.GlobalAlertErrorTitleText;

        public virtual string GlobalAlertSuccessTitleText => Resources.Resources.GlobalAlertSuccessTitleText;

        public virtual string GlobalAlertSorryTitleText => Resources.Resources.GlobalAlertSorryTitleText;

        public virtual string StringFormatResourceConverterContactNumber => Resources.Resources.StringFormatResourceConverterContactNumber;
        /// <summary>
        /// Unlike its neighbours this property is not virtual, so a subclass cannot override it and
        /// can only hide it with new.
        /// </summary>
        public string ApplicationUpdateAvailable => Resources.Resources.ApplicationUpdateAvailable;

        public virtual string ApplicationUpdateRequired => Resources.Resources.ApplicationUpdateRequired;

        public virtual string ApplicationVersionExpired => Resources.Resources.ApplicationVersionExpired;

        public virtual string ApplicationUpdateInfoText => Resources.Resources.ApplicationUpdateInfoText;

        public virtual string CallCentreContactText => Resources.Resources.CallCentreContactText;

        public virtual string CallCentreContactNumber => Resources.Resources.CallCentreContactNumber;

        public virtual string CheckAppUsabilityAppVersionText => Resources.Resources.CheckAppUsabilityAppVersionText;

        public virtual string CheckAppUsabilityUpdateRequiredText => Resources.Resources.CheckAppUsabilityUpdateRequiredText;

        public virtual string CheckAppUsabilityVersionExpiredText => Resources.Resources.CheckAppUsabilityVersionExpiredText;
    }
}
