/*
 * Supplies the workflow definition stream. A downloaded copy in application data is preferred,
 * with the resource embedded in the application's assembly as the fallback, and both paths return
 * an already-completed task.
 */
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Services
{
    public class WorkflowSupplier : ICarbonWorkflowSupplier
    {
        private readonly string _workflowFileName;

        public WorkflowSupplier(string workflowFileName)
        {
            _workflowFileName = workflowFileName;
        }

        public Task<Stream> GetWorkflowStream()
        {
            var fileService = Container.Current.Resolve<IFileService>();

            // First, attempt to load the workflow file where the model downloader stores it
            if (fileService.FileExists(_workflowFileName, StorageLocation.ApplicationData))
                return Task.FromResult(fileService.ReadAsStream(_workflowFileName, StorageLocation.ApplicationData));

            // Failing that, extract it from the compiled assembly
            var assembly = Application.Current.GetType().GetTypeInfo().Assembly;
            // The manifest resource is looked up by the exact file name, so the embedded resource
            // must carry that name; when none matches, GetManifestResourceStream returns null and
            // so does the task's result.
            return Task.FromResult(assembly.GetManifestResourceStream(_workflowFileName));
        }
    }
}
