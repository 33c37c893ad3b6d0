using System;
using System.Runtime.CompilerServices;



namespace CalveTor.Beryllium.ArgumentValidation
{
    /// <summary>
    /// Used to validate arguments.
    /// </summary>
    public static class Validate
    {
        /// <summary>
        /// Begins the validation chain for the given argument.
        /// </summary>
        /// <typeparam name="T">The type whose arguments are validated.</typeparam>
        /// <param name="argumentValue">Value of argument to validate.</param>
        /// <param name="argumentName">Name of the argument to validate; used in later exception messages. Left out, the caller's expression is taken.</param>
        /// <returns>Data of the argument to check.</returns>
        public static ArgumentInfo< T > Argument< T >( [ ValidatedNotNull ] this T argumentValue, [ CallerArgumentExpression( nameof( argumentValue ) ) ] string argumentName = null )
        {
            // The argument name is checked here, where the chain starts, so a bad name fails at
            // the point of the call rather than inside one of the later checks.
            if ( argumentName == null )
            {
                throw new ArgumentNullException( nameof( argumentName ) );
            }

            if ( String.IsNullOrWhiteSpace( argumentName ) )
            {
                throw new ArgumentException( "The argument's name may not be empty or white space", nameof( argumentName ) );
            }


            // Nothing about the value is checked at this point, null included; the only checks on
            // it are the ones chained after this call.
            return new ArgumentInfo< T >( argumentName, argumentValue );
        }
    }
}
