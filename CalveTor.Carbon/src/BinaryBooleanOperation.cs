/*
 * Enumerates the two binary boolean operations, And and Or.
 */
namespace CalveTor.Carbon
{
    public enum BinaryBooleanOperation
    {
        And,

        Or
    }
}
