using System;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using Container = CalveTor.Nitrogen.Common.Data.Container.Container;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common;

namespace CalveTor.Nitrogen.Carbonite.Portable.Helpers
{
    /// <summary>
    /// Cache names built here must keep the cache_ prefix and the .json ending, or
    /// ClearCachedWorkflowDataItems will not find them.
    /// </summary>
    public static class CacheHelper
    {
        /// <summary>
        /// Builds the name of the workflow data item cache file name.
        /// </summary>
        /// <returns>The cache file name.</returns>
        /// <param name="domainInstanceId">Domain instance identifier.</param>
        /// <param name="perUser">If set to <c>true</c> per user.</param>
        /// <param name="inputParametersKey">Input parameters key.</param>
        /// <param name="userId">User identifier.</param>
        public static string BuildFileName(Guid domainInstanceId, bool perUser, string inputParametersKey, string userId)
        {
            // A null inputParametersKey gives an empty segment, so the name becomes id_ with
            // nothing after the underscore.
            string name = string.Format("{0}_{1}", domainInstanceId, inputParametersKey);
            if (perUser)
            {
                // userId is added only when perUser is true, so per-user and shared caches for the
                // same id get different names.
                name += "_" + userId;
            }

            // For an id g, key k and user u this gives cache_g_k_u.json, or cache_g_k.json when
            // perUser is false.
            string result = "cache_" + name + ".json";
            return result;
        }

		/// <summary>
		/// Clears the cached workflow data items.
		/// </summary>
		/// <returns>The cached workflow data items.</returns>
		public static int ClearCachedWorkflowDataItems()
		{
			var filePlatform = Container.Current.Resolve<IFileService> ();
			// This deletes every cache file in Documents, for every user and every workflow.
			var files = filePlatform.FindFiles ("cache_*.json", StorageLocation.ApplicationData);

			var count = 0;

			foreach (var file in files) 
			{
				filePlatform.Delete (file, StorageLocation.ApplicationData);
				++count;
			}

			// Returns how many files were deleted, which is 0 when there are none.
			return count;
		}
    }
}
