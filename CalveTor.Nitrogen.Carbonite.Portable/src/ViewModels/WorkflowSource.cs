/*
 * Describes where a workflow comes from and builds or splits blob file names of the form
 * "<guid>-<version>.workflow". GetFilenameBreakdown splits a name at its last dash into a GUID and
 * a version, and GenerateBlobWorkflowFileNameFromBreakdown rebuilds the same form from that tuple.
 */
using CalveTor.Nitrogen.Carbonite.Portable.TransferClient;
using System;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public class WorkflowSource
    {
        public string Description { get; set; }

        public WorkflowSourceType SourceType { get; set; }

        public string FileName { get; set; }

        public BlobStoreSasTokenConfiguration BlobStoreSasTokenConfigurationProvider { get; set; }

        public bool Downloaded { get; set; }

        /// <summary>
        /// Unlike the static helpers, this name puts the container name where the package id would
        /// go. It throws if BlobStoreSasTokenConfigurationProvider is null.
        /// </summary>
        public string BlobWorkflowFileName => BlobStoreSasTokenConfigurationProvider.ContainerName + "-" + FileName + ".workflow";

        public string HeliumServiceUrl { get; set; }

        public static Tuple<Guid, string> GetFilenameBreakdown(string filename)
        {
            var version = GetWorkflowVersionFromFilename(filename);
            var guid = GetWorkflowPackageIdFromFilename(filename);
            return new Tuple<Guid, string>(guid, version);
        }

        public static string GenerateBlobWorkflowFileNameFromBreakdown(Tuple<Guid, string> fileNameBreakdown)
        {
            return $"{fileNameBreakdown.Item1}-{fileNameBreakdown.Item2}.workflow";
        }

        /// <summary>
        /// The split uses the last dash because a GUID contains dashes itself. For
        /// "&lt;guid&gt;-7.workflow" the version is "7", so a version containing a dash would be
        /// cut at that dash.
        /// </summary>
        private static string GetWorkflowVersionFromFilename(string filename)
        {
            var dashLastIndex = filename.LastIndexOf("-", StringComparison.CurrentCultureIgnoreCase);
            return filename.Substring(dashLastIndex + 1).Replace(".workflow", String.Empty);
        }

        /// <summary>
        /// With no dash the index is -1 and Substring(0, -1) throws ArgumentOutOfRangeException; a
        /// prefix that is not a GUID makes Guid.Parse throw FormatException.
        /// </summary>
        private static Guid GetWorkflowPackageIdFromFilename(string filename)
        {
            var dashLastIndex = filename.LastIndexOf("-", StringComparison.CurrentCultureIgnoreCase);
            return Guid.Parse(filename.Substring(0, dashLastIndex));
        }
    }
}
