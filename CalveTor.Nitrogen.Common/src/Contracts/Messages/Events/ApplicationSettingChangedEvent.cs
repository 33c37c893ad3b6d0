namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Sent once for each application setting whose value changed.
    /// </summary>
    public class ApplicationSettingChangedEvent
    {
        public ApplicationSettingChangedEvent(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }
}
