using System;
using Syretia.Cerium.Common;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// The member on this device: the profile Cerium made at registration, the sign-in name it
    /// gave after the OTP, and the policy last read for that profile.
    /// </summary>
    public class User
    {
        public Guid UserId { get; set; }

        public Guid Id => UserId;

        public Guid ProfileId { get; set; }

        public string Firstname { get; set; }

        public string Surname { get; set; }

        public string MobileNumber { get; set; }

        public string IdentificationNumber { get; set; }

        public string Username { get; set; }

        public RegistrationState RegistrationState { get; set; }

        public Policy Policy { get; set; }
    }
}
