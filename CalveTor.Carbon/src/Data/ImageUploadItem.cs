/*
 * Extends UploadItem with a path and inherits its id, state and progress fields.
 */
namespace CalveTor.Carbon.Data
{
    public sealed class ImageUploadItem : UploadItem
    {
        public string Path { get; set; }
    }
}
