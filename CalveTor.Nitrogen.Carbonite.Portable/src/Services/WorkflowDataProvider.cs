/*
 * Gives the upload pipeline read access to local files. Image streams are wrapped in a
 * ThrottledStream capped by BandwidthUtilization, and existence checks go to the file service
 * resolved from the container. Both methods log failures and return null or false instead of
 * throwing, so callers must check the result.
 */
using System;
using System.IO;
using CalveTor.Carbon.Contracts;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;

namespace CalveTor.Nitrogen.Carbonite.Portable.Services
{
    public class WorkflowDataProvider : IWorkflowDataProvider
    {
        private readonly IFileService _fileService;

        /// <summary>
        /// Fraction passed to ThrottledStream. The uploader's setter only writes values from 0 to 1
        /// through to it, but this property itself accepts any value.
        /// </summary>
        public double BandwidthUtilization { get; set; }

        public WorkflowDataProvider()
        {
            _fileService = Container.Current.Resolve<IFileService>();
            BandwidthUtilization = CarboniteSettingsDefaultValues.CarboniteWorkflowUploaderBandwidthUtilization;
        }

        public Stream GetImageStream(string path)
        {
            try
            {
                Validate.Argument(path, "path").IsNotNullOrWhiteSpace();
                // The rate is read when the stream is created, so changing BandwidthUtilization
                // later does not affect streams already handed out.
                return new ThrottledStream(_fileService.ReadAsStream(path), BandwidthUtilization);
            }
            catch (Exception e)
            {
                Logger.LogException(path, e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                return null;
            }
        }

        public bool FileExists(string path)
        {
            try
            {
                Validate.Argument(path, "path").IsNotNullOrWhiteSpace();
                return _fileService.FileExists(path);
            }
            catch (Exception e)
            {
                Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                return false;
            }
        }
    }
}
