/*
 * Storable record for a single file queued for upload as part of a workflow, with its path, item
 * type, upload state and timestamps.
 */
using System;
using Newtonsoft.Json;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Common;
using SQLite;

namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
    public class CarbonUploadItem
    {
        public Guid Id { get; set; }
        public string Path { get; set; }
        public CarbonUploadItemState UploadState { get; set; }
        public DateTime UtcDateModified { get; set; }
        public DateTime DateStateModified { get; set; }
        public CarbonUploadItemType CarbonUploadItemType { get; set; }

        public CarbonUploadItem() { }

        /// <summary>
        /// Copies only Id, UploadState and both dates from the matched incoming item, while Path
        /// and CarbonUploadItemType keep their local values.
        /// </summary>
        internal void Update(CarbonUploadItem existingUploadItem)
        {
            Id = existingUploadItem.Id;
            UploadState = existingUploadItem.UploadState;
            UtcDateModified = existingUploadItem.UtcDateModified;
            DateStateModified = existingUploadItem.DateStateModified;
        }
    }
}
