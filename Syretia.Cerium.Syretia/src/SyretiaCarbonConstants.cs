#region

using System;

#endregion

namespace Syretia.Cerium.Syretia
{
    /// <summary>
    /// Both workflow names are looked up inside the package identified by SyretiaCarbonPackageId.
    /// </summary>
    public static class SyretiaCarbonConstants
    {
        #region Constants

        public const string SyretiaWindscreenWorkflow = "WindscreenClaim";

        public const string SyretiaInsureNewItemWorkflow = "InsureNewItem";

        public static readonly Guid SyretiaCarbonPackageId = Guid.Parse("dbf8fb3f-655f-008c-4ce4-70a6cb863e7e");

        #endregion
    }
}
