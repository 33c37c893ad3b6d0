/*
 * Carries the person fields returned in CreateUserResponse and ValidateOtpResponse. PersonId is
 * Guid.Empty unless it is set.
 */
using System;

namespace CalveTor.Potassium.Data.Registration
{
    public sealed class MobileApplicationPersonDto
    {
        public bool HasUserLogin { get; set; }

        public string Username { get; set; }

        public string Firstname { get; set; }

        public string Surname { get; set; }

        public string KnownAs { get; set; }

        public Guid PersonId { get; set; }
    }
}
