namespace CalveTor.Nitrogen.Carbonite.Portable
{
	/// <summary>
	/// Values are explicit. Renumbering changes the integer seen by any cast or stored copy.
	/// </summary>
	public enum CarbonUploadItemState
	{
		Pending = 0,
		VerifiedUploaded = 1,
		InProgress = 2,
		PendingUploadVerification = 3,
		Failed = 4,
		Corrupted = 5
	}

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
