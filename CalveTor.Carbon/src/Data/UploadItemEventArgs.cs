/*
 * Event data that names one upload item by its Guid, which is fixed at construction.
 */
using System;

namespace CalveTor.Carbon.Data
{
    public class UploadItemEventArgs : EventArgs
    {
        public Guid Id { get; private set; }

        public UploadItemEventArgs(Guid id)
        {
            Id = id;
        }
    }
}
