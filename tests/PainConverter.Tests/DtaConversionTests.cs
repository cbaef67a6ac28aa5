/*
 * Runs the DTA job end to end on a sample file in both languages and checks the pain document it
 * writes. It then feeds hand-built records straight into Block.ReadBlocks and DtaPayment.Create to
 * pin single rules. The small tests go through Convert, which reads the lines as blocks and turns
 * each payment into XML. Tests that only need a header part call Read alone. Every expectation
 * compares flattened text from Records.Flatten, so a change in element order or naming fails as a
 * string mismatch.
 */
using Quanotra.Pain.Converter.DtaToPain;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace Quanotra.Pain.Converter.Tests
{
    /// <summary>
    /// The DTA job, and the rules of the DTA records that it rests on.
    /// </summary>
    public class DtaConversionTests
    {
        /// <summary>
        /// Both languages must give the same document, so nothing in the output may depend on the
        /// language argument.
        /// </summary>
        [Theory]
        [InlineData("FR")]
        [InlineData("DE")]
        public void ConvertsEveryDtaTransactionType(string language)
        {
            var run = Records.Run(language, Records.WriteFile(Records.DtaSample(), Encoding.Latin1));

            Assert.Equal(0, run.ExitCode);
            var document = XDocument.Load(run.OutputFile);
            var header = document.Descendants(Records.Pain + "GrpHdr").Single();
            Assert.Equal("MSG1", header.Element(Records.Pain + "MsgId").Value);
            // The control sum adds the ten amounts whatever their currency: 150.25 + 1000.00 +
            // 42.00 + 80.50 + 200.10 + 300.00 + 400.40 + 500.00 + 600.00 + 700.70 = 3973.95.
            Assert.EndsWith("NbOfTxs=10 CtrlSum=3973.95 Nm=Muster AG Nm=Buchhaltung Othr=1.0", Records.Flatten(header));
            var debtor = "Nm=Muster AG IBAN=CH9300762011623852957 Cd=CHBCC MmbId=762";
            // Each payment information is reduced to the values of its children before Dbtr, and
            // then the three children from index 6 are flattened as the debtor part. An element
            // added ahead of Dbtr shifts both halves. Ten transactions fall into nine groups,
            // because PMTINF-2 carries two of them: 1000.00 + 42.00 = 1042.00.
            Assert.Equal(new[]
            {
                "PMTINF-1 TRF true 1 150.25 2026-12-20 " + debtor,
                "PMTINF-2 TRF true 2 1042.00 2026-12-20 " + debtor,
                "PMTINF-3 TRF true 1 80.50 2026-12-20 " + debtor,
                "PMTINF-4 TRF true 1 200.10 2026-12-21 " + debtor,
                "PMTINF-5 TRF true 1 300.00 2026-12-21 " + debtor,
                "PMTINF-6 TRF true 1 400.40 2026-12-21 " + debtor,
                "PMTINF-7 TRF true 1 500.00 2026-12-22 " + debtor,
                "PMTINF-8 TRF true 1 600.00 2026-12-22 " + debtor,
                "PMTINF-9 TRF true 1 700.70 2026-12-22 " + debtor,
            }, document.Descendants(Records.Pain + "PmtInf").Select(p => string.Join(" ",
                p.Elements().TakeWhile(e => e.Name.LocalName != "Dbtr").Select(e => e.Value)) + " " +
                Records.Flatten(new XElement("Debtor", p.Elements().Skip(6).Take(3)))));
            // Transactions come out in group order, not file order: 00001000004 sits before
            // 00001000003 because it shares PMTINF-2 with 00001000002.
            Assert.Equal(new[]
            {
                "EndToEndId=00001000001 Prtry=CH01 InstdAmt@CHF=150.25 Id=010001628 Ref=210000000003139471430009017",
                "EndToEndId=00001000002 Prtry=CH03 Cd=SALA InstdAmt@CHF=1000.00 Cd=CHBCC MmbId=00235 Nm=Anna Meier " +
                    "AdrLine=Seeweg 4 AdrLine=3000 Bern IBAN=CH5604835012345678009 Ustrd=Lohn Dezember",
                "EndToEndId=00001000004 Prtry=CH03 InstdAmt@CHF=42.00 Nm=Regionalbank Id=300001234 Nm=Hans Huber " +
                    "AdrLine=3600 Thun IBAN=CH5604835012345678009",
                "EndToEndId=00001000003 Prtry=CH02 InstdAmt@CHF=80.50 Nm=Verein Sport AdrLine=Postfach " +
                    "AdrLine=1000 Lausanne Id=010001628 Ustrd=Beitrag 2027 Mitglied 17",
                "EndToEndId=00001000005 InstdAmt@EUR=200.10 Cd=CHBCC MmbId=4835 Nm=Peter Frei AdrLine=8004 Zuerich " +
                    "IBAN=CH5604835012345678009 Ustrd=Rechnung 55",
                "EndToEndId=00001000006 InstdAmt@USD=300.00 ChrgBr=DEBT BIC=UBSWCHZH80A Nm=Peter Frei " +
                    "AdrLine=8004 Zuerich IBAN=CH5604835012345678009 Ustrd=Rechnung 56",
                "EndToEndId=00001000007 InstdAmt@GBP=400.40 ChrgBr=CRED BIC=NWBKGB2L Nm=John Smith AdrLine=London " +
                    "Id=12345678 Ustrd=Invoice 57",
                "EndToEndId=00001000008 InstdAmt@CHF=500.00 Cd=CHBCC MmbId=00762 Nm=Lisa Keller AdrLine=Gasse 2 " +
                    "AdrLine=6000 Luzern IBAN=CH9300762011623852957 Ustrd=Miete Januar",
                "EndToEndId=INV-2026-9 InstdAmt@USD=600.00 ChrgBr=CRED BIC=BLFLLI2X Nm=Alpen Anstalt " +
                    "AdrLine=9490 Vaduz IBAN=LI21088100002324013AA Ustrd=INV-2026-9",
                "EndToEndId=00001000010 InstdAmt@EUR=700.70 ChrgBr=SHAR BIC=COBADEFFXXX Nm=Karl Braun " +
                    "AdrLine=10115 Berlin IBAN=DE89370400440532013000 Ustrd=Auftrag 12",
            }, document.Descendants(Records.Pain + "CdtTrfTxInf").Select(Records.Flatten));
        }

        /// <summary>
        /// Reads the lines as a DTA file and converts its payments.
        /// </summary>
        private static List<XElement> Convert(params string[] lines)
        {
            // Skips the program and its argument and output handling. Each payment is built and
            // serialised at once, so a record that cannot be converted throws from this call.
            return DtaPayment.Create(DtaConversionTests.Read(lines)).Select(p => p.GetPayment().ToXml()).ToList();
        }

        /// <summary>
        /// Writes the lines to a Latin-1 file because Block.ReadBlocks reads from a FileInfo, not
        /// from text.
        /// </summary>
        private static IEnumerable<Block> Read(params string[] lines)
        {
            // Program.Main registers the code pages before it reads a file; these tests read
            // without it.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Block.ReadBlocks(new FileInfo(Records.WriteFile(lines, Encoding.Latin1)));
        }

        [Fact]
        public void ShortensIsrAccountsAndReferencesAsTheRecordSays()
        {
            // Two 826 payments that differ only in the ISR account and the reference of record 03.
            var payments = DtaConversionTests.Convert(
                Records.DtaFirst("826", "00001000001", "CHF", "10,"),
                Records.Line(128, (0, "02"), (2, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "/C/"), (5, "000012345"), (94, "123456789012345           ")),
                Records.DtaFirst("826", "00001000002", "CHF", "10,"),
                Records.Line(128, (0, "02"), (2, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "/C/"), (5, "010001628"), (94, "000000000003139471430009017")));

            // The padded account 000012345 loses its zeros and the reference loses its trailing
            // blanks, leaving 12345 and 123456789012345.
            Assert.Contains("Id=12345 Ref=123456789012345", Records.Flatten(payments[0]));
            // The nine-digit account 010001628 keeps its leading zero, while the reference
            // 000000000003139471430009017 drops its leading zeros to 3139471430009017.
            Assert.Contains("Id=010001628 Ref=3139471430009017", Records.Flatten(payments[1]));
        }

        [Fact]
        public void CutsTheHeaderClearingNumber()
        {
            // The beneficiary clearing number is given blank-padded, and the third header has
            // none.
            var shortNumber = new DtaHeaderPart(DtaConversionTests.Read(Records.DtaFirst("827", "1", "CHF", "1,", beneficiaryClearingNumber: "235         ")).Single());
            var clearingNumber = new DtaHeaderPart(DtaConversionTests.Read(Records.DtaFirst("827", "1", "CHF", "1,", beneficiaryClearingNumber: "0700235     ")).Single());
            var none = new DtaHeaderPart(DtaConversionTests.Read(Records.DtaFirst("827", "1", "CHF", "1,")).Single());

            // A three-digit number stays as given. The seven-character 0700235 loses its first two
            // characters and becomes 00235. A blank field gives null, not an empty string.
            Assert.Equal("235", shortNumber.BeneficiaryBankClearingNumber);
            Assert.Equal("00235", clearingNumber.BeneficiaryBankClearingNumber);
            Assert.Null(none.BeneficiaryBankClearingNumber);
        }

        [Fact]
        public void SharesTheChargesOf830WithoutInstruction()
        {
            // An 830 payment whose record 06 holds a CHG/OUR text and whose record 03 has a 1 in
            // column 123.
            var payment = DtaConversionTests.Convert(
                Records.DtaFirst("830", "00001000007", "GBP", "400,40", "261221"),
                Records.Line(128, (0, "02"), (14, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "A"), (27, "NWBKGB2L"), (123, "1")),
                Records.Line(128, (0, "04"), (2, "/C/"), (5, "12345678"), (26, "John Smith"), (50, "London")),
                Records.Line(128, (0, "05"), (2, "Invoice 57")),
                Records.Line(128, (0, "06"), (2, "CHG/OUR extra"))).Single();

            // The charge bearer stays SHAR, so neither of those values turns into DEBT.
            Assert.Contains("ChrgBr=SHAR", Records.Flatten(payment));
        }

        /// <summary>
        /// Each refusal is pinned to its own exception type. A transaction the records cannot
        /// express raises NotSupportedException, an unknown charges code raises
        /// NotImplementedException, and a missing record raises ArgumentException. Changing the
        /// type for one case breaks this test.
        /// </summary>
        [Fact]
        public void RefusesWhatTheRecordsCannotConvert()
        {
            // A 827 money order: no clearing number, no beneficiary account, no record 05.
            Assert.Throws<NotSupportedException>(() => DtaConversionTests.Convert(
                Records.DtaFirst("827", "00001000003", "CHF", "80,5"),
                Records.Line(128, (0, "02"), (2, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "/C/"), (32, "Verein Sport"), (56, "1000 Lausanne"))));
            // An unknown transaction type.
            Assert.Throws<NotSupportedException>(() => DtaConversionTests.Convert(
                Records.DtaFirst("825", "00001000003", "CHF", "80,5"),
                Records.Line(128, (0, "02"), (2, "Muster AG"))));
            // A 836 charges code other than 0, 1 or 2.
            Assert.Throws<NotImplementedException>(() => DtaConversionTests.Convert(
                Records.DtaFirst("836", "00001000010", "EUR", "700,70", "261222"),
                Records.Line(128, (0, "02"), (14, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "A"), (3, "COBADEFFXXX"), (73, "DE89370400440532013000")),
                Records.Line(128, (0, "04"), (2, "Karl Braun"), (37, "10115 Berlin")),
                Records.Line(128, (0, "05"), (2, "U"), (3, "Auftrag 12"), (108, "3"))));
            // A 826 transaction without its record 03.
            Assert.Throws<ArgumentException>(() => DtaConversionTests.Convert(
                Records.DtaFirst("826", "00001000001", "CHF", "10,"),
                Records.Line(128, (0, "02"), (2, "Muster AG"))));
        }
    }
}
