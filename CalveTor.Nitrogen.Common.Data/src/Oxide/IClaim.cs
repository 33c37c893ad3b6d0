/*
 * Declares a claim as a mutable pair of name and value strings.
 */
namespace CalveTor.Nitrogen.Common.Data.Oxide
{
    public interface IClaim
    {
        string Name { get; set; }
        string Value { get; set; }

    }
}
