/*
 * Menu entry kinds, command or screen; NotSet is the default.
 */
namespace Syretia.Cerium.Common
{
	public enum TypeOfMenuItem
	{
		NotSet,
		Command,
		Screen
	}
}
