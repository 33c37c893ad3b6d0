namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	/// <summary>
	/// The state of an upload item.
	/// </summary>
	public enum CarbonUploadItemState
	{
		/// <summary>
		/// The none.
		/// </summary>
		None,
		
		/// <summary>
		/// The pending upload.
		/// </summary>
		PendingUpload,
		
		/// <summary>
		/// The pending upload verification.
		/// </summary>
		PendingUploadVerification,

		/// <summary>
		/// Currently refreshing sas to reattempt upload.
		/// </summary>
		RefreshingFileSasForTryUpload,
        
		/// <summary>
		/// The uploading data.
		/// </summary>
		UploadingData,
		
		/// <summary>
		/// The uploading file.
		/// </summary>
		UploadingFile,
        
		/// <summary>
		/// The verifying upload.
		/// </summary>
		VerifyingUpload,
	    
		/// <summary>
		/// The verified uploaded.
		/// </summary>
		VerifiedUploaded,
        
		/// <summary>
		/// Validating File Before Upload
		/// </summary>
		Preparing,
        
    	/// <summary>
    	/// The corrupted workflow item.
    	/// </summary>
    	Corrupted
    }

    /// <summary>
    /// Upload item state extension methods.
    /// </summary>
    public static class UploadItemStateExtensionMethods
    {
        /// <summary>
        /// Determines whether an item in the specified state needs no upload attempt.
        /// </summary>
        /// <returns>True when the item needs no upload attempt.</returns>
        /// <param name="state">State.</param>
		public static bool NeedsNoUploadAttempt(this CarbonUploadItemState state)
        {
            // Treats VerifiedUploaded, PendingUploadVerification and Corrupted as true; every
            // other state, None included, returns false.
            switch (state)
            {
                case CarbonUploadItemState.VerifiedUploaded:
				case CarbonUploadItemState.PendingUploadVerification:
                    return true; 
            }

            // Corrupted needs no upload attempt either, even though it is not in the switch.
            return state == CarbonUploadItemState.Corrupted;
        }
    }
}
