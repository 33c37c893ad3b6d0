/*
 * Two shared string constants whose values are fixed lowercase identifiers.
 */
namespace CalveTor.Nitrogen.Oxide
{
    public static class OxideConstants
    {
        public const string Password = "password";
        public const string IsActiveUser = "is_active_user";
    }
}
