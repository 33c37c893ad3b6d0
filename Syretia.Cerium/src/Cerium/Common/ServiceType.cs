/*
 * Kinds of assistance service; default(ServiceType) is NotSet, value zero.
 */
namespace Syretia.Cerium.Common
{
    public enum ServiceType
    {
        NotSet,
        Accident,
        Roadside,
        Home,
        Medical,
        Claims,
        DriveAssist
    }
}
