namespace Syretia.Cerium.Common.Messages.Responses
{
    public sealed class RegistrationResponse : CeriumResponse
    {
        /// <summary>
        /// Nullable, so a response can carry no profile Guid at all; the constructor takes it
        /// explicitly and accepts null.
        /// </summary>
        public System.Guid? CeriumProfileId { get; set; }

        public RegistrationResponse(System.Guid correlationId, System.Guid? ceriumProfileId) : base(correlationId)
        {
            CeriumProfileId = ceriumProfileId;
        }

        public RegistrationResponse()
        {
        }
    }
}
