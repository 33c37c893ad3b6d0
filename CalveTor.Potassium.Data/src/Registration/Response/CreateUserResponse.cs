/*
 * Reports whether the user was created and, in Person, gives the resulting person details.
 */
namespace CalveTor.Potassium.Data.Registration.Response
{
    public sealed class CreateUserResponse : MobileAppplicationResponse
    {
        public bool UserCreated { get; set; }

        public MobileApplicationPersonDto Person { get; set; }
    }
}
