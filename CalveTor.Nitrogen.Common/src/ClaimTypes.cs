namespace CalveTor.Nitrogen.Common
{
	/// <summary>
	/// Claim and token field names; the short ones follow the standard JWT and OAuth names.
	/// </summary>
	public static class ClaimTypes
	{
		public const string ExpiryTime = "exp";

		/// <summary>
		/// Claim for authentication location restrictions.
		/// </summary>
		public const string Location = "nitrogen.location";

		/// <summary>
		/// Claim for associate workflows authorization.
		/// </summary>
		public const string Workflows = "nitrogen.workflows";

		public const string CreationTime = "auth_time";

		public const string AccessToken = "access_token";

		public const string IdToken = "id_token";

		public const string Name = "name";

		public const string SubjectId = "sub";

		public const string RefreshToken = "refresh_token";

		public const string RefreshTokenExpiresIn = "expires_in";
	}
}
