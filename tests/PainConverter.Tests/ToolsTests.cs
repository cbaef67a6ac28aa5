/*
 * Checks the helpers of Tools.Converter and the builders of Tools.Builder directly, without files
 * or the program. Converter turns DTA and OPAE number and date fields into values, and fits text
 * into the SWIFT character sets and lengths. Builder picks account, amount, address and remittance
 * types from raw strings and refuses what does not fit. Most tests pair accepted inputs with the
 * exception type raised on refusal, and for IBANs also with its exact message.
 */
using Quanotra.Pain.Generator.CreditTransfer;
using System;
using System.Globalization;
using System.Xml.Linq;
using Xunit;

namespace Quanotra.Pain.Converter.Tests
{
    using Builder = Tools.Builder;
    using Converter = Tools.Converter;

    /// <summary>
    /// The parsing and conversion rules of Converter, and the branches of Builder.
    /// </summary>
    public class ToolsTests
    {
        [Theory]
        [InlineData("fr-CH")]
        [InlineData("de-CH")]
        public void ParsesAmountsAndDatesWhateverTheCulture(string culture)
        {
            // Parsing must not follow the current culture. The test switches the culture and
            // restores it in finally, so other tests still see the old one.
            var previous = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try
            {
                // DTA amounts use a comma as the decimal separator and may end with it, as in
                // 100,. OPAE amounts are 13 digits with two implied decimals, so 0000000012355
                // gives 123.55. Dates are yyMMdd, so 261220 gives 20 December 2026.
                Assert.Equal(1234.50m, Converter.ParseDtaDecimal("1234,50"));
                Assert.Equal(100m, Converter.ParseDtaDecimal("100,"));
                Assert.Equal(123.55m, Converter.ParseOpaeDecimal("0000000012355"));
                Assert.Equal(new DateTime(2026, 12, 20), Converter.ParseDateTime("261220"));
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        [Fact]
        public void RefusesMalformedNumbersAndDates()
        {
            // A thousands separator, a sign and month 13 are all refused.
            Assert.Throws<FormatException>(() => Converter.ParseDtaDecimal("12.345,50"));
            Assert.Throws<FormatException>(() => Converter.ParseOpaeDecimal("-000000012355"));
            Assert.Throws<FormatException>(() => Converter.ParseDateTime("261320"));
        }

        [Fact]
        public void FitsTextsIntoTheirCharacterSetAndLength()
        {
            // '@' and 'é' are in the extended SWIFT set only; '€' in neither.
            Assert.Equal("a.b.c.", Converter.ToSwiftString1To35("a@béc€").ToString());
            // Characters outside the set are replaced by a dot one for one, so the result stays
            // six characters long.
            Assert.Equal("a@béc.", Converter.ToExtendedSwiftString1To70("a@béc€").ToString());
            // Text that is too long is cut to the maximum, 150 to 140 and 20 to 16, rather than
            // refused. An empty text, and 26 characters for the 27-character type, both throw.
            Assert.Equal(new string('x', 140), Converter.ToExtendedSwiftString1To140(new string('x', 150)).ToString());
            Assert.Equal(new string('1', 16), Converter.ToExtendedSwiftString1To16(new string('1', 20)).ToString());
            Assert.Throws<ArgumentException>(() => Converter.ToExtendedSwiftString1To35(""));
            Assert.Throws<ArgumentException>(() => Converter.ToExtendedSwiftString27(new string('1', 26)));
        }

        [Fact]
        public void MapsOneToThreeLinesOntoTwoAddressLines()
        {
            // One or two lines map one to one. With three, the first two are joined by a space
            // into the first AdrLine and the third becomes the second.
            Assert.Equal("<AdrLine>Rue A</AdrLine>", ToolsTests.Xml(Builder.GetAddress(new[] { "Rue A" })));
            Assert.Equal("<AdrLine>Rue A</AdrLine><AdrLine>1000 Lausanne</AdrLine>",
                ToolsTests.Xml(Builder.GetAddress(new[] { "Rue A", "1000 Lausanne" })));
            Assert.Equal("<AdrLine>Rue A Case 12</AdrLine><AdrLine>1000 Lausanne</AdrLine>",
                ToolsTests.Xml(Builder.GetAddress(new[] { "Rue A", "Case 12", "1000 Lausanne" })));
            // Zero or four lines, or a null line, throw ArgumentException, while a null array
            // throws ArgumentNullException.
            Assert.Throws<ArgumentException>(() => Builder.GetAddress(new string[0]));
            Assert.Throws<ArgumentException>(() => Builder.GetAddress(new[] { "1", "2", "3", "4" }));
            Assert.Throws<ArgumentException>(() => Builder.GetAddress(new[] { "Rue A", null }));
            Assert.Throws<ArgumentNullException>(() => Builder.GetAddress((string[])null));
        }

        private static string Xml(MessagePart part)
        {
            // The part's XML is cast to an object array so that string.Concat joins each element's
            // text in order.
            return string.Concat((object[])part.ToXml());
        }

        [Fact]
        public void TellsIbansCodeLinesAndOtherAccountsApart()
        {
            // A valid IBAN gives IbanAccount and a 27-digit line gives IsBankCodeLine. The same
            // IBAN with its last digit changed fails validation and falls back to a plain
            // BankAccount.
            Assert.IsType<IbanAccount>(Builder.GetIsBankAccount("CH9300762011623852957"));
            Assert.IsType<IsBankCodeLine>(Builder.GetIsBankAccount("210000000003139471430009017"));
            Assert.IsType<BankAccount>(Builder.GetIsBankAccount("CH9300762011623852958"));
            Assert.IsType<IbanAccount>(Builder.GetDomesticAccount("CH9300762011623852957"));
            Assert.IsType<BankAccount>(Builder.GetInternationalAccount("12345678"));
        }

        [Fact]
        public void TakesTheBankCodeFromSwissAndLiechtensteinIbansOnly()
        {
            // The bank code is the five digits after the check digits: CH9300762011623852957 gives
            // 00762 and LI21088100002324013AA gives 08810.
            Assert.Equal("00762", Builder.GetBankCodeFromIban("CH9300762011623852957"));
            Assert.Equal("08810", Builder.GetBankCodeFromIban("LI21088100002324013AA"));
            // A foreign IBAN and an invalid Swiss one are refused with distinct, exact messages.
            Assert.Equal("Foreign iban", Assert.Throws<ArgumentException>(() =>
                Builder.GetBankCodeFromIban("DE89370400440532013000")).Message);
            Assert.Equal("Invalid iban", Assert.Throws<ArgumentException>(() =>
                Builder.GetBankCodeFromIban("CH9300762011623852958")).Message);
        }

        [Fact]
        public void AcceptsOnlyTheCurrencyOfTheAmountType()
        {
            // Currency codes are matched exactly, so USD fits neither type and lower-case chf is
            // refused. GetAmount refuses a zero amount.
            Assert.IsType<SwissFrancAmount>(Builder.GetSwissFrancOrEuroAmount(1m, "CHF"));
            Assert.IsType<EuroAmount>(Builder.GetSwissFrancOrEuroAmount(1m, "EUR"));
            Assert.Throws<ArgumentException>(() => Builder.GetSwissFrancOrEuroAmount(1m, "USD"));
            Assert.Throws<ArgumentException>(() => Builder.GetSwissFrancAmount(1m, "chf"));
            Assert.Throws<ArgumentException>(() => Builder.GetEuroAmount(1m, "CHF"));
            Assert.Throws<ArgumentException>(() => Builder.GetAmount(0m, "CHF"));
        }

        [Fact]
        public void JoinsCommunicationLinesOrGivesNone()
        {
            // Null and empty input both give null rather than an empty element. Lines are joined
            // by a space, and four 35-character lines, 143 characters with the spaces, are cut to
            // 140. A null line throws.
            Assert.Null(Builder.GetCommunication(null));
            Assert.Null(Builder.GetCommunication(new string[0]));
            Assert.Equal("<Ustrd>Invoice 12 March</Ustrd>",
                Builder.GetCommunication(new[] { "Invoice 12", "March" }).ToXml().ToString());
            Assert.Equal(140, ((XElement)Builder.GetCommunication(new[] { new string('x', 35), new string('x', 35),
                new string('x', 35), new string('x', 35) }).ToXml()).Value.Length);
            Assert.Throws<ArgumentException>(() => Builder.GetCommunication(new[] { "Invoice", null }));
        }
    }
}
