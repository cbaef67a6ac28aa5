// Replacement for the maker's library Quanotra.Pain.Generator, which cannot be had: written from
// this program's calls, with only the members that it calls.
using System.Text.RegularExpressions;

namespace Quanotra.Pain.Generator.Tools
{
    /// <summary>
    /// A text that its constructor has checked; it throws an ArgumentException when the check
    /// fails. <see cref="ToString"/> gives the text as written into the message.
    /// </summary>
    public abstract class CheckedText
    {
        /// <summary>
        /// The SWIFT character set, as the body of a regular expression's character class.
        /// </summary>
        internal const string SwiftCharacters = @"a-zA-Z0-9/\-?:().,'+ ";

        /// <summary>
        /// The extended SWIFT character set: the SWIFT set and some signs and accented letters.
        /// </summary>
        internal const string ExtendedSwiftCharacters = CheckedText.SwiftCharacters +
            @"!""#%&*;<>÷=@_$£\[\]{}\\`´~àáâäçèéêëìíîïñòóôöùúûüýßÀÁÂÄÇÈÉÊËÌÍÎÏÒÓÔÖÙÚÛÜÑ";

        private readonly string value;

        protected CheckedText(string value, bool isValid)
        {
            if (!isValid)
            {
                throw new System.ArgumentException("Invalid " + this.GetType().Name + ": " + value);
            }

            this.value = value;
        }

        /// <summary>
        /// Tells whether the value is not null, holds only characters of the set, and has a length
        /// between the two bounds.
        /// </summary>
        internal static bool IsMatch(string value, string characters, int minimumLength, int maximumLength)
        {
            var pattern = "^[" + characters + "]{" + minimumLength + "," + maximumLength + @"}\z";
            return value != null && Regex.IsMatch(value, pattern);
        }

        public override string ToString()
        {
            return this.value;
        }
    }

    /// <summary>
    /// SWIFT characters, 1 to 35 of them.
    /// </summary>
    public sealed class SwiftString1To35 : CheckedText
    {
        public SwiftString1To35(string value)
            : base(value, CheckedText.IsMatch(value, CheckedText.SwiftCharacters, 1, 35))
        {
        }
    }

    /// <summary>
    /// Extended SWIFT characters, 1 to 16 of them.
    /// </summary>
    public sealed class ExtendedSwiftString1To16 : CheckedText
    {
        public ExtendedSwiftString1To16(string value)
            : base(value, CheckedText.IsMatch(value, CheckedText.ExtendedSwiftCharacters, 1, 16))
        {
        }
    }

    /// <summary>
    /// Extended SWIFT characters, 1 to 34 of them.
    /// </summary>
    public sealed class ExtendedSwiftString1To34 : CheckedText
    {
        public ExtendedSwiftString1To34(string value)
            : base(value, CheckedText.IsMatch(value, CheckedText.ExtendedSwiftCharacters, 1, 34))
        {
        }
    }

    /// <summary>
    /// Extended SWIFT characters, 1 to 35 of them.
    /// </summary>
    public sealed class ExtendedSwiftString1To35 : CheckedText
    {
        public ExtendedSwiftString1To35(string value)
            : base(value, CheckedText.IsMatch(value, CheckedText.ExtendedSwiftCharacters, 1, 35))
        {
        }
    }

    /// <summary>
    /// Extended SWIFT characters, 1 to 70 of them.
    /// </summary>
    public sealed class ExtendedSwiftString1To70 : CheckedText
    {
        public ExtendedSwiftString1To70(string value)
            : base(value, CheckedText.IsMatch(value, CheckedText.ExtendedSwiftCharacters, 1, 70))
        {
        }

        public static explicit operator string(ExtendedSwiftString1To70 text)
        {
            return text.ToString();
        }
    }

    /// <summary>
    /// Extended SWIFT characters, 1 to 140 of them.
    /// </summary>
    public sealed class ExtendedSwiftString1To140 : CheckedText
    {
        public ExtendedSwiftString1To140(string value)
            : base(value, CheckedText.IsMatch(value, CheckedText.ExtendedSwiftCharacters, 1, 140))
        {
        }
    }

    /// <summary>
    /// Exactly 27 extended SWIFT characters.
    /// </summary>
    public sealed class ExtendedSwiftString27 : CheckedText
    {
        public ExtendedSwiftString27(string value)
            : base(value, CheckedText.IsMatch(value, CheckedText.ExtendedSwiftCharacters, 27, 27))
        {
        }
    }

    /// <summary>
    /// Six letters, then two letters or digits, and optionally three more.
    /// </summary>
    public sealed class Bic : CheckedText
    {
        public Bic(string value)
            : base(value, value != null && Regex.IsMatch(value, @"^[A-Z]{6}[A-Z0-9]{2}([A-Z0-9]{3})?\z"))
        {
        }
    }

    /// <summary>
    /// Two upper-case letters.
    /// </summary>
    public sealed class CountryCode : CheckedText
    {
        public CountryCode(string value)
            : base(value, CheckedText.IsMatch(value, "A-Z", 2, 2))
        {
        }
    }

    /// <summary>
    /// Three upper-case letters.
    /// </summary>
    public sealed class CurrencyCode : CheckedText
    {
        public CurrencyCode(string value)
            : base(value, CheckedText.IsMatch(value, "A-Z", 3, 3))
        {
        }
    }

    /// <summary>
    /// An IBAN that IbanNet's validator accepts.
    /// </summary>
    public sealed class Iban : CheckedText
    {
        public Iban(string value)
            : base(value, IbanChecker.IsIban(value))
        {
        }
    }

    /// <summary>
    /// Tells IBANs from other account numbers, through IbanNet.
    /// </summary>
    public static class IbanChecker
    {
        private static readonly IbanNet.IbanValidator validator = new IbanNet.IbanValidator();

        public static bool IsIban(string value)
        {
            return IbanChecker.validator.Validate(value).IsValid;
        }
    }
}
