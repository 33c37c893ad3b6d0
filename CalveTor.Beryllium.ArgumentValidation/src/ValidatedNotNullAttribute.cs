using System;


namespace CalveTor.Beryllium.ArgumentValidation
{
    /// <summary>
    /// Specifies that a method parameter is validated to not be <c>null</c>.
    /// </summary>
    [ AttributeUsage( AttributeTargets.Parameter, Inherited = false, AllowMultiple = false ) ]
    public sealed class ValidatedNotNullAttribute :  Attribute { }
}
