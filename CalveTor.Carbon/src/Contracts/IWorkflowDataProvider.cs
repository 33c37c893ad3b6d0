/*
 * Reads workflow files by path: existence checks and image streams.
 */
namespace CalveTor.Carbon.Contracts
{
    using System.IO;

    public interface IWorkflowDataProvider
    {
        Stream GetImageStream(string path);
        bool FileExists(string path);
    }
}
