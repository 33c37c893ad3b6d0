namespace AlleNia.Azure.Blob
{
    /// <summary>
    /// The public access of a container, as the x-ms-blob-public-access header takes it.
    /// </summary>
    public class BucketAcl
    {
        private readonly string value;

        public BucketAcl(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
