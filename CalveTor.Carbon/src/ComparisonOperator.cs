/*
 * Lists five comparison operators, Equals through GreaterThanOrEqual, numbered 0 to 4.
 */
namespace CalveTor.Carbon
{
    public enum ComparisonOperator
    {
        Equals = 0,

        LessThan = 1,

        GreaterThan = 2,

        LessThanOrEqual = 3,

        GreaterThanOrEqual = 4
    }
}
