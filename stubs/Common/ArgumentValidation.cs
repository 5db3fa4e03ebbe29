// Replacement for Scada.Common's ArgumentValidation (that library can't be had here).
using System;

namespace Scada.Common
{
    /// <summary>
    /// Checks the arguments of a method.
    /// </summary>
    public static class ArgumentValidation
    {
        /// <summary>
        /// Throws an <see cref="ArgumentNullException"/> when the value is null.
        /// </summary>
        public static void Validate(string argumentName, object argumentValue)
        {
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }
    }
}
