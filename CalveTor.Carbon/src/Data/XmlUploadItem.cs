/*
 * Extends UploadItem with the XML text to upload, inheriting its id and state.
 */
namespace CalveTor.Carbon.Data
{
    public sealed class XmlUploadItem : UploadItem
    {
        public string Xml { get; set; }
    }
}
