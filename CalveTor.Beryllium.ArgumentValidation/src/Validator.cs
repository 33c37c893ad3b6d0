using System;


namespace CalveTor.Beryllium.ArgumentValidation
{
    /// <summary>
    /// Used to begin a chain of calls to validate arguments.
    /// </summary>
    [ Obsolete( "Use the Validate class rather." ) ]
    public static class Validator
    {
        /// <summary>
        /// Creates a chain of arguments to validate data of.
        /// </summary>
        /// <typeparam name="T">Underlying type of the argument.</typeparam>
        /// <param name="argumentValue">Value of the argument to begin the validation chain with.</param>
        /// <param name="argumentName">Name of the argument; used in later exception messages.</param>
        /// <returns>Data of the argument to validate.</returns>
        [ Obsolete( "Use the Validate class rather." ) ]
        public static ArgumentInfo< T > WithArgument< T >( [ ValidatedNotNull ] T argumentValue, string argumentName )
        {
            // This applies the same name checks as Validate.Argument, so the existing callers that
            // still use it get the same exceptions.
            if ( argumentName == null )
            {
                throw new ArgumentNullException( nameof( argumentName ) );
            }

            if ( String.IsNullOrWhiteSpace( argumentName ) )
            {
                throw new ArgumentException( "The argument's name may not be empty or white space", nameof( argumentName ) );
            }


            // The result is an ordinary ArgumentInfo, so every check in ArgumentValidations can
            // still be chained after this call, just as after Validate.Argument.
            return new ArgumentInfo< T >( argumentName, argumentValue );
        }
    }
}
