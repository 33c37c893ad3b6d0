/*
 * An upload item that bundles one XML item and a list of image items under a container name
 * derived from its Guid. UpdateProgress counts finished steps: images that have a path, the XML
 * item, and the packet's own state. It turns the count into a rounded percentage and a message
 * naming the first unfinished step, then stores both through the two-argument overload.
 * XmlUploadItem must be set before UpdateProgress runs, because it is dereferenced without a null
 * check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalveTor.Carbon.ExtensionsMethods;

namespace CalveTor.Carbon.Data
{
    public sealed class WorkflowPacket : UploadItem
    {
        public WorkflowPacket()
        {
            ImageUploadItems = new List<ImageUploadItem>();
            UtcDateCreated = DateTime.UtcNow;
        }

        public string DisplayName { get; set; }

        public DateTime UtcDateCreated { get; set; }

        public XmlUploadItem XmlUploadItem { get; set; }

        public List<ImageUploadItem> ImageUploadItems { get; }

        public string ContainerName
        {
            get
            {
                // Produces "wf-" followed by the Guid in hyphenated "D" form, e.g.
                // "wf-0f8fad5b-d9cb-469f-a165-70867728950e".
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "wf-{0}",
                    Id.ToString("D"));
            }
        }

        public void UpdateProgress()
        {
            // Images with a blank path are left out of both counts, so they neither add steps nor
            // hold progress back.
            var totalImages =
                ImageUploadItems.Count(i => !string.IsNullOrWhiteSpace(i.Path));

            var uploadedImages =
                ImageUploadItems
                    .Count(
                        i => !string.IsNullOrWhiteSpace(i.Path)
                             && i.UploadItemState.IsPendingVerificationOrDone());

            // Both Done and PendingUploadVerification count as finished, for the XML item here and
            // for the packet state below.
            var isXmlUploadComplete =
                this.XmlUploadItem.UploadItemState
                    .IsPendingVerificationOrDone()
                    ? 1
                    : 0;

            var isSendStateMessageComplete =
                this.UploadItemState.IsPendingVerificationOrDone()
                    ? 1
                    : 0;

            // Adds two fixed steps, the XML upload and the state message, so with 2 images all done
            // the result is 100/4*4 = 100.
            var totalOperations = totalImages + 2;

            // Decimal math with rounding away from zero. For example, 1 image plus 2 fixed steps
            // with 2 of them finished gives 100/3*2 = 66.67, which becomes 67. With no images the
            // divisor is 2, never zero.
            var overallProgress =
                (int)
                    Math.Round(
                        (new decimal(100) / totalOperations)
                        * (uploadedImages + isXmlUploadComplete
                           + isSendStateMessageComplete),
                        MidpointRounding.AwayFromZero);

            string stateMessage = null;

            // Messages follow the step order: remaining images first, then the XML, then the
            // completion message. For example, 1 of 3 images uploaded gives "Uploading image 2 of
            // 3".
            if (uploadedImages < totalImages)
            {
                stateMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    "Uploading image {0} of {1}",
                    uploadedImages + 1,
                    totalImages);
            }
            else if (isXmlUploadComplete <= 0)
            {
                stateMessage = "Uploading captured data";
            }
            else if (isSendStateMessageComplete <= 0)
            {
                stateMessage = "Sending completed message";
            }
            else
            {
                stateMessage = GetStateMessageFromPacketState();
            }

            UpdateProgress(stateMessage, overallProgress);
        }

        /// <summary>
        /// UpdateProgress reaches this only once the packet state is Done or
        /// PendingUploadVerification, so there it yields "Uploaded" or "Pending Upload
        /// Verification"; states not listed fall back to "Pending".
        /// </summary>
        private string GetStateMessageFromPacketState()
        {
            switch (UploadItemState)
            {
                case UploadItemState.Pending:
                    return "Pending";
                case UploadItemState.InProgress:
                    return "In Progress";
                case UploadItemState.Failed:
                    return "Upload Failed";
                case UploadItemState.Done:
                    return "Uploaded";
                case UploadItemState.PendingUploadVerification:
                    return "Pending Upload Verification";
            }

            return "Pending";
        }

        /// <summary>
        /// The parameterless overload passes its computed values through here, and callers can also
        /// supply their own.
        /// </summary>
        public void UpdateProgress(string stateMessage, int progress)
        {
            ProgressPercentage = progress;
            StateMessage = stateMessage;
        }
    }
}
