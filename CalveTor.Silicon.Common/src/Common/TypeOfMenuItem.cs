/*
 * Kinds of menu item, with zero meaning not yet set.
 */
namespace CalveTor.Silicon.Common.Common
{
    public enum TypeOfMenuItem
    {
        NotSet = 0,
        Command = 1,
        Screen = 2,
    }
}
