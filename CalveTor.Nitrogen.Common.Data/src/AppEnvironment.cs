/*
 * Lists deployment environments; NotSet is zero, so it is the default value.
 */
namespace CalveTor.Nitrogen.Common.Data
{
    public enum AppEnvironment
    {
        NotSet = 0,
        Development = 1,
        Testing = 2,
        Staging = 3,
        Production = 4,
    }
}
