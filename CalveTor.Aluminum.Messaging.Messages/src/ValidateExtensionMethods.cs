/*
 * Adds a validation step that rejects a null NamedDictionaryMessage, or one whose MessageName is
 * null or whitespace. It returns the same ArgumentInfo, so further checks can be chained.
 */
using CalveTor.Beryllium.ArgumentValidation;
using System;

namespace CalveTor.Aluminum.Messaging.Messages
{
    public static class ValidateExtensionMethods
    {
        public static ArgumentInfo<NamedDictionaryMessage> IsValidMessage(this ArgumentInfo<NamedDictionaryMessage> argumentInfo)
        {
            Validate.Argument(argumentInfo, "argumentInfo").IsNotNull();

            // These exceptions name the argument being validated, not the extension's own
            // parameter.
            if (argumentInfo.ArgumentValue == null) throw new ArgumentNullException(argumentInfo.ArgumentName);

            if (string.IsNullOrWhiteSpace(argumentInfo.ArgumentValue.MessageName))
                throw new ArgumentException("Message name may not be null or whitespace.", argumentInfo.ArgumentName);

            return argumentInfo;
        }
    }
}
