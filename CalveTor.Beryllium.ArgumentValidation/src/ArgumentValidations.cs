using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;


namespace CalveTor.Beryllium.ArgumentValidation
{
    /// <summary>
    /// Provides the validations that can be chained on an argument.
    /// </summary>
    public static class ArgumentValidations
    {
        /// <summary>
        /// Validates the argument to be checked is not null.
        /// </summary>
        /// <typeparam name="T">The underlying argument type.</typeparam>
        /// <param name="argumentInfo">Data of the argument to validate.</param>
        /// <returns>Data of the argument it validated.</returns>
        public static ArgumentInfo< T > IsNotNull< T >( this ArgumentInfo< T > argumentInfo ) where T : class
        {
            if ( argumentInfo == null )
            {
                throw new ArgumentNullException( nameof( argumentInfo ) );
            }

            // Only reference types reach this method, because of the class constraint; a null
            // value throws ArgumentNullException carrying the caller's argument name rather than
            // "argumentInfo".
            if ( argumentInfo.ArgumentValue == null )
            {
                throw new ArgumentNullException( argumentInfo.ArgumentName );
            }

            return argumentInfo;
        }


        /// <summary>
        /// Validates to the argument is not null, empty or just contains white space.
        /// </summary>
        /// <param name="argumentInfo">Data of the argument to validate.</param>
        /// <returns>Data of the argument it validated.</returns>
        public static ArgumentInfo< string > IsNotNullOrWhiteSpace( this ArgumentInfo< string > argumentInfo )
        {
            if ( argumentInfo == null )
            {
                throw new ArgumentNullException( nameof( argumentInfo ) );
            }

            // The checks run from the narrowest case to the widest, so each kind of bad input gets
            // its own exception: null gives ArgumentNullException, "" gives the empty-string
            // message, and "  " gives the white-space message.
            if ( argumentInfo.ArgumentValue == null )
            {
                throw new ArgumentNullException( argumentInfo.ArgumentName );
            }

            if ( argumentInfo.ArgumentValue.Length == 0 )
            {
                throw new ArgumentException( "Argument may not be an empty string", argumentInfo.ArgumentName );
            }

            // By this point null and empty have already been handled, so the only remaining way
            // this can be true is text made entirely of white space.
            if ( String.IsNullOrWhiteSpace( argumentInfo.ArgumentValue ) )
            {
                throw new ArgumentException( "Argument may not be just white space.", argumentInfo.ArgumentName );
            }


            return argumentInfo;
        }
        

        /// <summary>
        /// Validates that the argument is greater than or equal the given value.
        /// </summary>
        /// <typeparam name="TValue">The underlying argument type.</typeparam>
        /// <param name="argumentInfo">Data of the argument to validate.</param>
        /// <param name="compareValue">The compare value to check against.</param>
        /// <returns>Data of the argument it validated.</returns>
        public static ArgumentInfo< TValue > GreaterOrEqualThan< TValue >( this ArgumentInfo< TValue > argumentInfo, TValue compareValue ) where TValue : struct, IComparable
        {
            if ( argumentInfo == null )
            {
                throw new ArgumentNullException( nameof( argumentInfo ) );
            }

            // CompareTo returns a negative number when the value is smaller than the bound, so a
            // value equal to the bound passes. For example, 5 checked against 5 passes, and 4
            // checked against 5 throws.
            if ( argumentInfo.ArgumentValue.CompareTo( compareValue ) < 0 )
            {
                // The invariant culture keeps the formatted bound the same on every machine, so a
                // bound of 1.5 always appears as "1.5" and never as "1,5".
                throw new ArgumentOutOfRangeException( argumentInfo.ArgumentName, String.Format( CultureInfo.InvariantCulture, "The arugment must be greater than or equal to {0}", compareValue ) );
            }


            return argumentInfo;
        }


        /// <summary>
        /// Validates that the argument is greater than the given value.
        /// </summary>
        /// <typeparam name="TValue">The underlying argument type.</typeparam>
        /// <param name="argumentInfo">Data of the argument to validate.</param>
        /// <param name="compareValue">The compare value to check against.</param>
        /// <returns>Data of the argument it validated.</returns>
        public static ArgumentInfo< TValue > GreaterThan< TValue >( this ArgumentInfo< TValue > argumentInfo, TValue compareValue ) where TValue : struct, IComparable
        {
            if ( argumentInfo == null )
            {
                throw new ArgumentNullException( nameof( argumentInfo ) );
            }

            // A result of zero means the value equals the bound, and that fails here. For example,
            // 5 checked against 5 throws, and 6 checked against 5 passes.
            if ( argumentInfo.ArgumentValue.CompareTo( compareValue ) <= 0 )
            {
                throw new ArgumentOutOfRangeException( argumentInfo.ArgumentName, String.Format( CultureInfo.InvariantCulture, "The arugment must be greater than {0}", compareValue ) );
            }


            return argumentInfo;
        }


        /// <summary>
        /// Validates that the argument is less than or equal the compare value.
        /// </summary>
        /// <typeparam name="TValue">The underlying argument type.</typeparam>
        /// <param name="argumentInfo">Data of the argument to validate.</param>
        /// <param name="compareValue">The compare value to check against.</param>
        /// <returns>Data of the argument it validated.</returns>
        public static ArgumentInfo< TValue > LessOrEqualThan< TValue >( this ArgumentInfo< TValue > argumentInfo, TValue compareValue ) where TValue : struct, IComparable
        {
            if ( argumentInfo == null )
            {
                throw new ArgumentNullException( nameof( argumentInfo ) );
            }

            // Only a positive CompareTo result fails, so a value equal to the bound is accepted.
            if ( argumentInfo.ArgumentValue.CompareTo( compareValue ) > 0 )
            {
                throw new ArgumentOutOfRangeException( argumentInfo.ArgumentName, String.Format( CultureInfo.InvariantCulture, "The arugment must be less than or equal to {0}", compareValue ) );
            }


            return argumentInfo;
        }


        /// <summary>
        /// Validates that the argument is less than the compare value.
        /// </summary>
        /// <typeparam name="TValue">The underlying argument type.</typeparam>
        /// <param name="argumentInfo">Data of the argument to validate.</param>
        /// <param name="compareValue">The compare value to check against.</param>
        /// <returns>Data of the argument it validated.</returns>
        public static ArgumentInfo< TValue > LessThan< TValue >( this ArgumentInfo< TValue > argumentInfo, TValue compareValue ) where TValue : struct, IComparable
        {
            if ( argumentInfo == null )
            {
                throw new ArgumentNullException( nameof( argumentInfo ) );
            }

            // A value equal to the bound fails, along with any larger value. For example, 10
            // checked against 10 throws.
            if ( argumentInfo.ArgumentValue.CompareTo( compareValue ) >= 0 )
            {
                throw new ArgumentOutOfRangeException( argumentInfo.ArgumentName, String.Format( CultureInfo.InvariantCulture, "The arugment must be less than {0}", compareValue ) );
            }


            return argumentInfo;
        }


        /// <summary>
        /// Validates the current argument on to the next.
        /// </summary>
        /// <typeparam name="TInput">Underlying type of the current argument.</typeparam>
        /// <typeparam name="TResult">The underlying type of the next argument.</typeparam>
        /// <param name="argumentInfo">Additional data from the current argument.</param>
        /// <param name="argumentValue">Value of the next argument to validate.</param>
        /// <param name="argumentName">Name of the next argument to validated. Used in exception meassages.</param>
        /// <returns>Data of the argument to validate.</returns>
        public static ArgumentInfo< TResult > AndArgument< TInput, TResult >( this ArgumentInfo< TInput > argumentInfo, [ ValidatedNotNull ] TResult argumentValue, [ CallerArgumentExpression( nameof( argumentValue ) ) ] string argumentName = null )
        {
            // The previous link has to exist, but its value is never read, so the new argument is
            // checked on its own terms from here on.
            if ( argumentInfo == null )
            {
                throw new ArgumentNullException( nameof( argumentInfo ) );
            }

            if ( argumentName == null )
            {
                throw new ArgumentNullException( nameof( argumentName ) );
            }

            if ( String.IsNullOrWhiteSpace( argumentName ) )
            {
                throw new ArgumentException( "The argument's name may not be empty or white space", nameof( argumentName ) );
            }

            // The returned object carries the new type, so later checks in the chain apply to the
            // new argument, not the one before it.
            return new ArgumentInfo< TResult >( argumentName, argumentValue );
        }


        /// <summary>
        /// Validates the current argument on to the next.
        /// </summary>
        /// <typeparam name="TInput">Underlying type of the current argument.</typeparam>
        /// <typeparam name="TResult">The underlying type of the next argument.</typeparam>
        /// <param name="argumentInfo">Additional data from the current argument.</param>
        /// <param name="argumentValue">Value of the next argument to validate.</param>
        /// <param name="argumentName">Name of the next argument to validated. Used in exception meassages.</param>
        /// <returns>Data of the argument to validate.</returns>
        [ Obsolete( "Rather use AndArugment." ) ]
        public static ArgumentInfo< TResult > AndWithArgument< TInput, TResult >( this ArgumentInfo< TInput > argumentInfo, [ ValidatedNotNull ] TResult argumentValue, string argumentName )
        {
            // This does exactly the same work as AndArgument, step for step.
            if ( argumentInfo == null )
            {
                throw new ArgumentNullException( nameof( argumentInfo ) );
            }

            if ( argumentName == null )
            {
                throw new ArgumentNullException( nameof( argumentName ) );
            }

            if ( String.IsNullOrWhiteSpace( argumentName ) )
            {
                throw new ArgumentException( "The argument's name may not be empty or white space", nameof( argumentName ) );
            }

            return new ArgumentInfo< TResult >( argumentName, argumentValue );
        }


        /// <summary>
        /// Begins the validation chain for the given argument.
        /// </summary>
        /// <typeparam name="T">Underlying type of the argument.</typeparam>
        /// <param name="argumentValue">Value of argument to validate.</param>
        /// <param name="argumentName">Name of the argument to validate; used in later exception messages.</param>
        /// <returns>Data of the argument to check.</returns>
        public static ArgumentInfo< T > Validate< T >( [ ValidatedNotNull ] this T argumentValue, string argumentName )
        {
            return new ArgumentInfo< T >( argumentName, argumentValue );
        }


        /// <summary>
        /// Performs a validation of the argument with a given predicate.
        /// </summary>
        /// <typeparam name="T">Underlying type of the argument.</typeparam>
        /// <param name="argumentInfo">Data of the argument to validate.</param>
        /// <param name="validation">The validation to verify the argument with.</param>
        /// <param name="message">The message thrown upon validation failed.</param>
        /// <returns>The unchanged value of the argument.</returns>
        public static ArgumentInfo< T > Validate< T >( this ArgumentInfo< T > argumentInfo, Func< T, bool > validation, string message )
        {
            if ( argumentInfo == null )
            {
                throw new ArgumentNullException( nameof( argumentInfo ) );
            }

            // A null predicate throws as soon as it is found, before anything is evaluated, so a
            // chain can never skip its custom check without the caller knowing.
            if ( validation == null )
            {
                throw new ArgumentNullException( nameof( validation ) );
            }


            // The predicate runs exactly once, on the stored value; if it throws, that exception
            // passes through to the caller unchanged.
            if ( !validation( argumentInfo.ArgumentValue ) )
            {
                // The message is passed through exactly as given, including null, and the
                // exception names the argument being checked.
                throw new ArgumentException( message, argumentInfo.ArgumentName );
            }


            return argumentInfo;
        }
    }
}
