namespace AlleNia.Azure.Blob
{
    /// <summary>
    /// The access that is asked for on an object.
    /// </summary>
    public class Acl
    {
        private readonly string value;

        public Acl(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
