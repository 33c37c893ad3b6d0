using System.Threading.Tasks;

namespace AlleNia.Azure.Blob
{
    /// <summary>
    /// Walks a listing that is fetched page by page.
    /// </summary>
    public interface IAsyncEnumerator<T>
    {
        T Current { get; }

        Task<bool> Next();
    }
}
