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
}
