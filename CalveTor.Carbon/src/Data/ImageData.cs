/*
 * Holds an image's name, Guid id, path and the moment it was captured.
 */
using System;

namespace CalveTor.Carbon.Data
{
    public class ImageData
    {
        public string Name { get; set; }

        public Guid Id { get; set; }

        public string Path { get; set; }

        public DateTimeOffset DateCaptured { get; set; }
    }
}
