using Quanotra.Pain.Generator.Tools;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Quanotra.Pain.Converter.Tools
{
    /// <summary>
    /// Parses the numbers and dates of the input files, culture-independently, and fits raw texts
    /// into the string types of the payment model: each character outside the type's character set
    /// becomes a dot and the text is cut to the type's maximum length.
    /// </summary>
    internal static class Converter
    {
        /// <summary>
        /// Matches a character outside the SWIFT character set.
        /// </summary>
        private static readonly Regex nonSwiftCharacter = new Regex("[^" + CheckedText.SwiftCharacters + "]");

        /// <summary>
        /// Matches a character outside the extended SWIFT character set.
        /// </summary>
        private static readonly Regex nonExtendedSwiftCharacter = new Regex(
            "[^" + CheckedText.ExtendedSwiftCharacters + "]");

        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Parses a six-character YYMMDD date, e.g. "261220" gives 20 December 2026.
        /// </summary>
        public static DateTime ParseDateTime(string yyMMdd)
        {
            return DateTime.ParseExact(yyMMdd, "yyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses a DTA amount written with a decimal comma, e.g. "1234,50" gives 1234.50.
        /// </summary>
        public static decimal ParseDtaDecimal(string value)
        {
            return decimal.Parse(value.Replace(',', '.'), NumberStyles.AllowDecimalPoint,
                CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses an OPAE amount of digits with two implied decimals, e.g. "0000000012355" gives
        /// 123.55.
        /// </summary>
        public static decimal ParseOpaeDecimal(string value)
        {
            return decimal.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture) / 100m;
        }

        public static SwiftString1To35 ToSwiftString1To35(string value)
        {
            return new SwiftString1To35(Converter.Fit(value, Converter.nonSwiftCharacter, 35));
        }

        public static ExtendedSwiftString1To16 ToExtendedSwiftString1To16(string value)
        {
            return new ExtendedSwiftString1To16(Converter.FitExtended(value, 16));
        }

        public static ExtendedSwiftString1To34 ToExtendedSwiftString1To34(string value)
        {
            return new ExtendedSwiftString1To34(Converter.FitExtended(value, 34));
        }

        public static ExtendedSwiftString1To35 ToExtendedSwiftString1To35(string value)
        {
            return new ExtendedSwiftString1To35(Converter.FitExtended(value, 35));
        }

        public static ExtendedSwiftString1To70 ToExtendedSwiftString1To70(string value)
        {
            return new ExtendedSwiftString1To70(Converter.FitExtended(value, 70));
        }

        public static ExtendedSwiftString1To140 ToExtendedSwiftString1To140(string value)
        {
            return new ExtendedSwiftString1To140(Converter.FitExtended(value, 140));
        }

        public static ExtendedSwiftString27 ToExtendedSwiftString27(string value)
        {
            return new ExtendedSwiftString27(Converter.FitExtended(value, 27));
        }

        private static string FitExtended(string value, int maximumLength)
        {
            return Converter.Fit(value, Converter.nonExtendedSwiftCharacter, maximumLength);
        }

        /// <summary>
        /// Replaces each character that the pattern matches by a dot, then keeps at most
        /// maximumLength characters.
        /// </summary>
        private static string Fit(string value, Regex invalidCharacter, int maximumLength)
        {
            var text = invalidCharacter.Replace(value, ".");
            return text.Length > maximumLength ? text.Substring(0, maximumLength) : text;
        }
    }
}
