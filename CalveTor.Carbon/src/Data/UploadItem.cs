/*
 * Base class for queued uploads. Each new item gets a fresh Guid, starts as Pending and records
 * its UTC creation time.
 */
using System;

namespace CalveTor.Carbon.Data
{
    public abstract class UploadItem
    {
        private UploadItemState _uploadItemState;

        protected UploadItem()
        {
            Id = Guid.NewGuid();
            UploadItemState = UploadItemState.Pending;
            UtcDateModified = DateTime.UtcNow;
        }

        public UploadItemState UploadItemState
        {
            get
            {
                return _uploadItemState;
            }

            set
            {
                _uploadItemState = value;
                // Stamped in local time, unlike UtcDateModified. The constructor's Pending
                // assignment also passes through this setter, so the stamp is set at creation.
                DateStateModified = DateTime.Now;
            }
        }

        public DateTime UtcDateModified { get; set; }

        public DateTime DateStateModified { get; set; }

        public Guid Id { get; set; }

        public int ProgressPercentage { get; set; }

        public string StateMessage { get; set; }
    }
}
