/*
 * Holds the workflow names and the package id that the tenant config uses to start and source its
 * workflows.
 */
using System;

namespace Syretia.Cerium.VALDERO
{
    public static class VALDEROCarbonConstants
    {
        public const string VALDEROWindscreenWorkflow = "WindscreenClaim";
        public const string VALDEROInsureNewItemWorkflow = "InsureNewItem";
        static public readonly Guid VALDEROCarbonPackageId = Guid.Parse("dbf8fb3f-655f-008c-4ce4-70a6cb863e7e");
    }
}
