using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quanotra.Pain.Converter.Tests
{
    /// <summary>
    /// Builds the fixed-width records of the input files, and runs the program on them as a user
    /// does.
    /// </summary>
    internal static class Records
    {
        public static readonly XNamespace Pain = "http://www.six-interbank-clearing.com/de/pain.001.001.03.ch.02.xsd";

        /// <summary>
        /// A record of the given length: each text at its zero-based offset, spaces elsewhere.
        /// </summary>
        public static string Line(int length, params (int Index, string Text)[] fields)
        {
            var line = new StringBuilder(new string(' ', length));
            foreach (var field in fields)
            {
                line.Remove(field.Index, field.Text.Length).Insert(field.Index, field.Text);
            }
            Assert.Equal(length, line.Length);
            return line.ToString();
        }

        /// <summary>
        /// Record 01 of a DTA transaction: the header, the reference, the debited account, the
        /// value date, the currency and the amount.
        /// </summary>
        public static string DtaFirst(string transactionType, string reference, string currency, string amount,
            string valueDate = "", string beneficiaryClearingNumber = "", string salaryFlag = "0")
        {
            return Records.Line(128, (0, "01"), (2, "261220"), (8, beneficiaryClearingNumber), (20, "00000"),
                (25, "261213"), (31, "762"), (38, "ABC12"), (43, "00001"), (48, transactionType), (51, salaryFlag),
                (52, "0"), (53, "ABC12"), (58, reference), (69, "CH9300762011623852957"), (93, valueDate),
                (99, currency), (102, amount));
        }

        /// <summary>
        /// One DTA file with every kind of transaction that the program converts, and a total
        /// record.
        /// </summary>
        public static string[] DtaSample()
        {
            return new[]
            {
                // TA 826: ISR payment.
                Records.DtaFirst("826", "00001000001", "CHF", "150,25"),
                Records.Line(128, (0, "02"), (2, "Muster AG"), (22, "Bahnhofstrasse 1"), (42, "8001 Zuerich")),
                Records.Line(128, (0, "03"), (2, "/C/"), (5, "010001628"), (14, "Energie AG"), (94, "210000000003139471430009017")),
                // TA 827: bank payment, clearing number in the header; a salary payment.
                Records.DtaFirst("827", "00001000002", "CHF", "1000,", beneficiaryClearingNumber: "  00235     ", salaryFlag: "1"),
                Records.Line(128, (0, "02"), (2, "Muster AG"), (26, "Bahnhofstrasse 1")),
                Records.Line(128, (0, "03"), (2, "/C/"), (5, "CH5604835012345678009"), (32, "Anna Meier"), (56, "Seeweg 4"), (80, "3000 Bern")),
                Records.Line(128, (0, "04"), (2, "Lohn Dezember")),
                // TA 827: postal payment.
                Records.DtaFirst("827", "00001000003", "CHF", "80,5"),
                Records.Line(128, (0, "02"), (2, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "/C/"), (5, "010001628"), (32, "Verein Sport"), (56, "Postfach"), (80, "1000 Lausanne")),
                Records.Line(128, (0, "04"), (2, "Beitrag 2027"), (30, "Mitglied 17")),
                // TA 827: bank payment with postal account (record 05).
                Records.DtaFirst("827", "00001000004", "CHF", "42,"),
                Records.Line(128, (0, "02"), (2, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "/C/"), (5, "300001234"), (32, "Regionalbank"), (56, "3600 Thun")),
                Records.Line(128, (0, "05"), (2, "/C/"), (5, "CH5604835012345678009"), (32, "Hans Huber"), (56, "3600 Thun")),
                // TA 830: domestic payment in euros, institution by clearing number.
                Records.DtaFirst("830", "00001000005", "EUR", "200,10", "261221"),
                Records.Line(128, (0, "02"), (14, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "D"), (6, "4835"), (27, "Credit Suisse"), (123, "0")),
                Records.Line(128, (0, "04"), (2, "/C/"), (5, "CH5604835012345678009"), (26, "Peter Frei"), (50, "8004 Zuerich")),
                Records.Line(128, (0, "05"), (2, "Rechnung 55")),
                // TA 830: domestic payment in dollars, charges on the debtor.
                Records.DtaFirst("830", "00001000006", "USD", "300,", "261221"),
                Records.Line(128, (0, "02"), (14, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "A"), (27, "UBSWCHZH80A"), (123, "0")),
                Records.Line(128, (0, "04"), (2, "/C/"), (5, "CH5604835012345678009"), (26, "Peter Frei"), (50, "8004 Zuerich")),
                Records.Line(128, (0, "05"), (2, "Rechnung 56")),
                Records.Line(128, (0, "06"), (2, "CHG/OUR")),
                // TA 830: international payment, charges on the beneficiary.
                Records.DtaFirst("830", "00001000007", "GBP", "400,40", "261221"),
                Records.Line(128, (0, "02"), (14, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "A"), (27, "NWBKGB2L"), (123, "1")),
                Records.Line(128, (0, "04"), (2, "/C/"), (5, "12345678"), (26, "John Smith"), (50, "London")),
                Records.Line(128, (0, "05"), (2, "Invoice 57")),
                Records.Line(128, (0, "06"), (2, "CHG/BEN")),
                // TA 836: CH IBAN in francs, bank code from the IBAN.
                Records.DtaFirst("836", "00001000008", "CHF", "500,", "261222"),
                Records.Line(128, (0, "02"), (14, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "D"), (73, "CH9300762011623852957")),
                Records.Line(128, (0, "04"), (2, "Lisa Keller"), (37, "Gasse 2"), (72, "6000 Luzern")),
                Records.Line(128, (0, "05"), (2, "U"), (3, "Miete Januar"), (108, "0")),
                // TA 836: LI IBAN in dollars, charges on the beneficiary.
                Records.DtaFirst("836", "00001000009", "USD", "600,", "261222"),
                Records.Line(128, (0, "02"), (14, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "A"), (3, "BLFLLI2X"), (73, "LI21088100002324013AA")),
                Records.Line(128, (0, "04"), (2, "Alpen Anstalt"), (37, "9490 Vaduz")),
                Records.Line(128, (0, "05"), (2, "I"), (3, "INV-2026-9"), (108, "1")),
                // TA 836: foreign IBAN, shared charges.
                Records.DtaFirst("836", "00001000010", "EUR", "700,70", "261222"),
                Records.Line(128, (0, "02"), (14, "Muster AG")),
                Records.Line(128, (0, "03"), (2, "A"), (3, "COBADEFFXXX"), (73, "DE89370400440532013000")),
                Records.Line(128, (0, "04"), (2, "Karl Braun"), (37, "10115 Berlin")),
                Records.Line(128, (0, "05"), (2, "U"), (3, "Auftrag 12"), (108, "2")),
                // TA 890: the total record, no payment.
                Records.Line(128, (0, "01"), (2, "000000"), (20, "00000"), (25, "261213"), (38, "ABC12"), (43, "00011"),
                    (48, "890"), (51, "0"), (52, "0"), (53, "3973,95")),
            };
        }

        /// <summary>
        /// An OPAE record: the fields that every record holds, then the given ones.
        /// </summary>
        public static string Opae(string type, string transactionNumber, params (int Index, string Text)[] fields)
        {
            var common = new[] { (3, "261220"), (15, "010001628"), (35, type), (37, transactionNumber) };
            return Records.Line(700, common.Concat(fields).ToArray());
        }

        /// <summary>
        /// One OPAE file with a header record, every kind of payment that the program converts,
        /// and a footer record.
        /// </summary>
        public static string[] OpaeSample()
        {
            return new[]
            {
                Records.Opae("00", "000000"),
                // Type 22: postal payment.
                Records.Opae("22", "000001", (50, "CHF"), (53, "0000000012355"), (72, "010001628"), (122, "Verein Sport"),
                    (227, "1000"), (237, "Lausanne"), (402, "Beitrag 2027"), (437, "Mitglied 17"), (546, "Muster AG")),
                // Type 22: bank payment with postal account, to the end beneficiary.
                Records.Opae("22", "000002", (50, "CHF"), (53, "0000000004200"), (72, "300001234"),
                    (87, "CH5604835012345678009"), (122, "Regionalbank"), (227, "3600"), (237, "Thun"), (262, "Hans Huber"),
                    (367, "3600"), (377, "Thun"), (546, "Muster AG")),
                // Type 27: domestic payment, institution by BIC.
                Records.Opae("27", "000003", (50, "EUR"), (53, "0000000020010"), (72, "UBSWCHZH80A"),
                    (87, "CH5604835012345678009"), (262, "Peter Frei"), (367, "8004"), (377, "Zuerich"), (402, "Rechnung 55"),
                    (546, "Muster AG")),
                // Type 27: domestic payment, institution from the IBAN's bank code.
                Records.Opae("27", "000004", (50, "CHF"), (53, "0000000050000"), (87, "CH9300762011623852957"),
                    (262, "Lisa Keller"), (367, "6000"), (377, "Luzern"), (546, "Muster AG")),
                // Type 28: ISR payment.
                Records.Opae("28", "000005", (50, "CHF"), (53, "0000000015025"), (74, "010001628"),
                    (83, "210000000003139471430009017"), (145, "Muster AG")),
                // Type 37: international payment, institution by SWIFT code, charges on the debtor.
                Records.Opae("37", "000006", (50, "USD"), (53, "0000000030000"), (70, "US"), (72, "CHASUS33"),
                    (87, "123456789"), (262, "John Smith"), (367, "10001"), (377, "New York"), (402, "Invoice 9"),
                    (542, "OUR"), (546, "Muster AG")),
                // Type 37: international payment, institution by name and address, charges on the beneficiary.
                Records.Opae("37", "000007", (50, "EUR"), (53, "0000000070070"), (70, "DE"), (87, "DE89370400440532013000"),
                    (122, "Commerzbank"), (227, "60311"), (237, "Frankfurt"), (262, "Karl Braun"), (367, "10115"),
                    (377, "Berlin"), (542, "BEN"), (546, "Muster AG")),
                Records.Opae("97", "000008"),
            };
        }

        /// <summary>
        /// The path of a new file in the temporary folder, with the given extension.
        /// </summary>
        private static string NewTempPath(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "PainConverter.Tests." + Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// The leaf elements of an element, in order, as name=value; an attribute's value follows
        /// the name behind @.
        /// </summary>
        public static string Flatten(XElement element)
        {
            return string.Join(" ", element.Descendants().Where(e => !e.HasElements).Select(e =>
                e.Name.LocalName + string.Concat(e.Attributes().Select(a => "@" + a.Value)) + "=" + e.Value));
        }

        /// <summary>
        /// Writes the lines into a new temporary file, in the given encoding, and gives its path.
        /// </summary>
        public static string WriteFile(IEnumerable<string> lines, Encoding encoding)
        {
            var path = Records.NewTempPath("");
            File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n", encoding);
            return path;
        }

        /// <summary>
        /// Runs the program with the nine arguments, the input file and the other arguments
        /// given, and gives its exit code, what it wrote to the console, and the error and output
        /// files' paths.
        /// </summary>
        public static (int ExitCode, string Output, string ErrorFile, string OutputFile) Run(string language,
            string inputFile, string fileType = "DTA", string messageIdentification = "MSG1",
            string softwareName = "Buchhaltung", string outputFile = null)
        {
            var errorFile = Records.NewTempPath(".log");
            outputFile = outputFile ?? Records.NewTempPath(".xml");
            var console = Records.RunMain(language, errorFile, inputFile, outputFile, fileType, messageIdentification,
                "Muster AG", softwareName, "1.0");
            return (console.ExitCode, console.Output, errorFile, outputFile);
        }

        /// <summary>
        /// Runs Program.Main with the arguments and gives its exit code and console output.
        /// </summary>
        public static (int ExitCode, string Output) RunMain(params string[] args)
        {
            var previous = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                return (Program.Main(args), output.ToString());
            }
            finally
            {
                Console.SetOut(previous);
            }
        }
    }
}
