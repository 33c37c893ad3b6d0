using System;


namespace CalveTor.Beryllium.ArgumentValidation
{
    /// <summary>
    /// Represents an argument to validate, by its name and value.
    /// </summary>
    /// <typeparam name="T">The type the validations are applied for.</typeparam>
    public sealed class ArgumentInfo< T >
    {

        #region publics

        /// <summary>
        /// Gets the name of the argument used in exception messages.
        /// </summary>
        /// <value>
        /// The name of the argument.
        /// </value>
        public string ArgumentName
        {
            get { return _argumentName; }
        }


        /// <summary>
        /// Gets the underlying argument's value.
        /// </summary>
        /// <value>
        /// The argument value.
        /// </value>
        public T ArgumentValue
        {
            get { return _argumentValue; }
        }

        #endregion publics
        

        
        /// <summary>
        /// Initializes a new instance of the <see cref="ArgumentInfo{T}"/> class.
        /// </summary>
        /// <param name="argumentName">Name of the argument.</param>
        /// <param name="argumentValue">The argument's value.</param>
        internal ArgumentInfo( string argumentName, T argumentValue )
        {
            // A null name gets ArgumentNullException so callers can tell it apart from a blank
            // name; the public entry points check the same two cases before calling here, so this
            // guard only matters for other internal callers.
            if ( argumentName == null )
            {
                throw new ArgumentNullException( nameof( argumentName ) );
            }

            if ( string.IsNullOrWhiteSpace( argumentName ) )
            {
                throw new ArgumentException( "The argument's name may not be empty or white space", nameof( argumentName ) );
            }

            // Both fields are readonly and the constructor is internal, so an instance is only
            // built through Validate, Validator or the chaining methods and never changes after
            // that.
            this._argumentName  = argumentName;
            this._argumentValue = argumentValue;
        }


        #region hacky fields
        
        /// <summary>
        /// The name is kept as given and passed straight into the exceptions that the chained
        /// checks throw.
        /// </summary>
        readonly string _argumentName;
        readonly T      _argumentValue;

        #endregion hacky fields
    }
}
