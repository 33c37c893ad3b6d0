namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// The outcome of an assistance request; Request is the request as stored when Cerium took it.
    /// </summary>
    public class CreateRequestResponse : Response
    {
        public AssistanceRequest Request { get; set; }
    }
}
