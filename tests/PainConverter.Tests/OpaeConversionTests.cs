/*
 * Runs the OPAE job end to end on a sample file and checks the pain output. It then converts
 * hand-built records through OpaePayment.ReadOpaePayments to pin the rules for record types 27, 37
 * and 28, and for the types it refuses. Convert builds and flattens every payment at once, so each
 * expectation is a comparison of flattened text, where field order matters as much as content.
 */
using Quanotra.Pain.Converter.OpaeToPain;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace Quanotra.Pain.Converter.Tests
{
    /// <summary>
    /// The OPAE job, and the rules of the OPAE records that it rests on.
    /// </summary>
    public class OpaeConversionTests
    {
        [Fact]
        public void ConvertsEveryOpaeRecordType()
        {
            var run = Records.Run("DE", Records.WriteFile(Records.OpaeSample(), Encoding.Latin1), "OPAE",
                softwareName: "Salaires");

            Assert.Equal(0, run.ExitCode);
            var document = XDocument.Load(run.OutputFile);
            // Seven transactions total 2016.60 across CHF, EUR and USD: 123.55 + 42.00 + 200.10 +
            // 500.00 + 150.25 + 300.00 + 700.70. The software name appears as the header's second
            // Nm.
            Assert.EndsWith("NbOfTxs=7 CtrlSum=2016.60 Nm=Muster AG Nm=Salaires Othr=1.0",
                Records.Flatten(document.Descendants(Records.Pain + "GrpHdr").Single()));
            // Every group carries the same debtor, account and agent, whatever the record type.
            Assert.All(document.Descendants(Records.Pain + "PmtInf"), p => Assert.Contains(
                "Nm=Muster AG Id=010001628 BIC=POFICHBEXXX", Records.Flatten(p)));
            // With the software name Salaires, every transaction gets Cd=SALA. Addresses come out
            // structured as PstCd, TwnNm and Ctry instead of the AdrLine pairs of the DTA job.
            Assert.Equal(new[]
            {
                "EndToEndId=000001 Prtry=CH02 Cd=SALA InstdAmt@CHF=123.55 Nm=Verein Sport PstCd=1000 TwnNm=Lausanne " +
                    "Ctry=CH Id=010001628 Ustrd=Beitrag 2027 Mitglied 17",
                "EndToEndId=000002 Prtry=CH03 Cd=SALA InstdAmt@CHF=42.00 Nm=Regionalbank Id=300001234 Nm=Hans Huber " +
                    "PstCd=3600 TwnNm=Thun Ctry=CH IBAN=CH5604835012345678009",
                "EndToEndId=000003 Cd=SALA InstdAmt@EUR=200.10 BIC=UBSWCHZH80A Nm=Peter Frei PstCd=8004 " +
                    "TwnNm=Zuerich Ctry=CH IBAN=CH5604835012345678009 Ustrd=Rechnung 55",
                "EndToEndId=000004 Cd=SALA InstdAmt@CHF=500.00 Cd=CHBCC MmbId=00762 Nm=Lisa Keller PstCd=6000 " +
                    "TwnNm=Luzern Ctry=CH IBAN=CH9300762011623852957",
                "EndToEndId=000005 Prtry=CH01 Cd=SALA InstdAmt@CHF=150.25 Id=010001628 Ref=210000000003139471430009017",
                "EndToEndId=000006 Cd=SALA InstdAmt@USD=300.00 ChrgBr=DEBT BIC=CHASUS33 Nm=John Smith PstCd=10001 " +
                    "TwnNm=New York Ctry=US Id=123456789 Ustrd=Invoice 9",
                "EndToEndId=000007 Cd=SALA InstdAmt@EUR=700.70 ChrgBr=CRED Nm=Commerzbank PstCd=60311 " +
                    "TwnNm=Frankfurt Ctry=DE Nm=Karl Braun PstCd=10115 TwnNm=Berlin Ctry=DE IBAN=DE89370400440532013000",
            }, document.Descendants(Records.Pain + "CdtTrfTxInf").Select(Records.Flatten));
        }

        /// <summary>
        /// The records are identical in both cases, yet LOHN-Programm yields seven CtgyPurp
        /// elements and Buchhaltung none, so here the software name alone decides the purpose.
        /// </summary>
        [Theory]
        [InlineData("LOHN-Programm", 7)]
        [InlineData("Buchhaltung", 0)]
        public void GivesTheSalaryPurposeAfterTheSoftwareName(string softwareName, int salaryPayments)
        {
            var run = Records.Run("FR", Records.WriteFile(Records.OpaeSample(), Encoding.Latin1), "OPAE",
                softwareName: softwareName);

            Assert.Equal(0, run.ExitCode);
            Assert.Equal(salaryPayments, XDocument.Load(run.OutputFile).Descendants(Records.Pain + "CtgyPurp").Count());
        }

        /// <summary>
        /// Reads the records as an OPAE file and converts each payment into its CdtTrfTxInf
        /// element, flattened.
        /// </summary>
        private static string[] Convert(params string[] records)
        {
            var file = new FileInfo(Records.WriteFile(records, Encoding.Latin1));
            // A record that cannot be converted throws from this call, because each payment is
            // built and serialised while the array is filled.
            return OpaePayment.ReadOpaePayments(file, false)
                .Select(p => Records.Flatten(p.GetPayment().ToXml())).ToArray();
        }

        [Fact]
        public void ChoosesThe27InstitutionByBicThenBankCodeThenIban()
        {
            (int, string)[] Fields(string institution) => new[] { (50, "CHF"), (53, "0000000000100"), (72, institution),
                (87, "CH9300762011623852957"), (262, "Lisa Keller"), (367, "6000"), (377, "Luzern"), (546, "Muster AG") };

            // Fields varies only column 72. The other columns give an amount, an IBAN, the
            // creditor and the debtor.
            var payments = OpaeConversionTests.Convert(Records.Opae("27", "000001", Fields("UBSWCHZH")),
                Records.Opae("27", "000002", Fields("0004835")), Records.Opae("27", "000003", Fields("  9000  ")),
                Records.Opae("27", "000004", Fields("")));

            // A BIC is used as given, and a clearing number keeps its leading zeros. A
            // blank-padded number is trimmed to 9000. An empty field falls back to the bank code
            // of the IBAN, which is 00762 from CH9300762011623852957.
            Assert.Contains("BIC=UBSWCHZH", payments[0]);
            Assert.Contains("Cd=CHBCC MmbId=0004835", payments[1]);
            Assert.Contains("Cd=CHBCC MmbId=9000", payments[2]);
            Assert.Contains("Cd=CHBCC MmbId=00762", payments[3]);
            // An empty institution together with an account that is not an IBAN leaves nothing to
            // take the bank code from, so conversion fails with FormatException.
            Assert.Throws<FormatException>(() => OpaeConversionTests.Convert(Records.Opae("27", "000005",
                Fields("").Select(f => f.Item1 == 87 ? (87, "12345678") : f).ToArray())));
        }

        [Theory]
        [InlineData("OUR", "DEBT")]
        [InlineData("BEN", "CRED")]
        [InlineData("SHA", "SHAR")]
        [InlineData("", "SHAR")]
        public void Maps37ChargesOntoTheChargeBearer(string charges, string chargeBearer)
        {
            // Only column 542 changes between cases, and a blank field is treated like SHA.
            var payment = OpaeConversionTests.Convert(Records.Opae("37", "000001", (50, "USD"), (53, "0000000030000"),
                (70, "US"), (72, "CHASUS33"), (87, "123456789"), (262, "John Smith"), (367, "10001"),
                (377, "New York"), (542, charges), (546, "Muster AG"))).Single();

            // The trailing space makes sure the whole code matched and not just a prefix of a
            // longer one.
            Assert.Contains("ChrgBr=" + chargeBearer + " ", payment);
        }

        [Fact]
        public void CutsThe28ReferenceAfterTheAccountLength()
        {
            // Two 28 records, each pairing a zero-padded account with a zero-padded 27-digit
            // reference.
            var payments = OpaeConversionTests.Convert(
                Records.Opae("28", "000001", (50, "CHF"), (53, "0000000000100"), (74, "000012345"),
                    (83, "000000000000123456789012345"), (145, "Muster AG")),
                Records.Opae("28", "000002", (50, "CHF"), (53, "0000000000100"), (74, "010001628"),
                    (83, "000000000003139471430009017"), (145, "Muster AG")));

            // 000012345 becomes 12345 with the reference 123456789012345. 010001628 keeps its zero
            // while its reference shrinks to 3139471430009017.
            Assert.EndsWith("Id=12345 Ref=123456789012345", payments[0]);
            Assert.EndsWith("Id=010001628 Ref=3139471430009017", payments[1]);
        }

        [Theory]
        [InlineData("24")]
        [InlineData("99")]
        public void RefusesRecordTypesWithoutConversion(string type)
        {
            // The leading 00 record is accepted, so the exception must come from the 24 or 99
            // record that follows it.
            Assert.Throws<NotImplementedException>(() => OpaeConversionTests.Convert(Records.Opae("00", "000000"),
                Records.Opae(type, "000001")));
        }
    }
}
