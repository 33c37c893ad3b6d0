using CalveTor.Nitrogen.Common.Data.Oxide;

namespace CalveTor.Nitrogen.Oxide
{
    /// <summary>
    /// A logged in user claim.
    /// </summary>
    public sealed class Claim : IClaim
    {
        /// <summary>
        /// Gets or sets the name of the claim.
        /// </summary>
        /// <value>The name of the claim.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value of the claim.
        /// </summary>
        /// <value>The value of the claim.</value>
        public string Value { get; set; }

        /// <summary>
        /// Stores both strings as given; neither null nor empty is rejected, so callers must check.
        /// </summary>
        public Claim(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
