// Replacement for the maker's library Quanotra.Common.Support, which cannot be had: written from
// this program's calls, with only the members that it calls.
using System;

namespace Quanotra.Common.Support.Extensions
{
    /// <summary>
    /// Argument checks that throw when a value is not acceptable.
    /// </summary>
    public static class ExceptionThrower
    {
        /// <summary>
        /// Throws an <see cref="ArgumentNullException"/> naming the argument when the value is null.
        /// </summary>
        public static void ThrowIfNull<T>(this T value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> with the message when the condition holds for
        /// the value.
        /// </summary>
        public static void ThrowIf<T>(this T value, Func<T, bool> condition, string message)
        {
            if (condition(value))
            {
                throw new ArgumentException(message);
            }
        }
    }
}
