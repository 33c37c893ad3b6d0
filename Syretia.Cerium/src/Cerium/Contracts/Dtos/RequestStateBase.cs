using Syretia.Cerium.Common;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// The state a request is in; Name is its display text.
    /// </summary>
    public class RequestStateBase
    {
        public RequestState State { get; set; }

        public string Name => State.ToString();
    }
}
