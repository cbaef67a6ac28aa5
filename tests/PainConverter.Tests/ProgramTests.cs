/*
 * Drives the program through its nine-argument entry point. It checks the exit code, the localised
 * first line of the error output, the error file and the output file left after a failure. Exit
 * code 0 means success, 1 the usage text and 2 a reported error.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Quanotra.Pain.Converter.Tests
{
    /// <summary>
    /// The program's arguments, exit codes and error reporting.
    /// </summary>
    public class ProgramTests
    {
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(10)]
        public void PrintsTheUsageUnlessNineArgumentsAreGiven(int count)
        {
            // Zero, one and ten arguments all miss the nine that a full call needs.
            var run = Records.RunMain(Enumerable.Repeat("FR", count).ToArray());

            Assert.Equal(1, run.ExitCode);
            Assert.Contains("Usage:\nPainConverter.exe <LANGUAGE> <ERROR FILE>", run.Output);
        }

        [Theory]
        [InlineData("FR", "Une erreur est survenue : Erreur lors de l'écriture du fichier Pain.")]
        [InlineData("DE", "Ein Fehler ist aufgetreten: Fehler beim Schreiben der Pain-Datei.")]
        public void ReportsAFailureInTheChosenLanguageAndLeavesNoOutput(string language, string error)
        {
            // The last record is one character short: the output file is begun, then fails.
            var lines = Records.DtaSample();
            // Dropping the first character of the last line makes the file length no longer a
            // multiple of 128.
            lines[lines.Length - 1] = lines[lines.Length - 1].Substring(1);
            // A pre-existing output file lets the test check that a failed run leaves no output
            // behind.
            var outputFile = Records.WriteFile(new[] { "an earlier output" }, Encoding.UTF8);

            var run = Records.Run(language, Records.WriteFile(lines, Encoding.Latin1), outputFile: outputFile);

            Assert.Equal(2, run.ExitCode);
            Assert.StartsWith(error + "\n", run.Output);
            Assert.Contains("Invalid file length. It should be a multiple of 128 chars.", run.Output);
            // The error file, read as code page 1252, holds the same text as the console output
            // minus its last newline.
            Assert.Equal(run.Output, File.ReadAllText(run.ErrorFile, Encoding.GetEncoding(1252)) + "\n");
            Assert.False(File.Exists(outputFile));
        }

        [Fact]
        public void ShowsThePathOrValueThatFailed()
        {
            var missing = Path.Combine(Path.GetTempPath(), "no-such-dir", "..", "missing.dta");
            var input = Records.WriteFile(Records.DtaSample(), Encoding.Latin1);

            // The reported path is the full, normalised one, with no-such-dir/.. folded away.
            Assert.StartsWith("Une erreur est survenue : Le fichier d'entrée n'existe pas : " + Path.GetFullPath(missing) + "\n",
                Records.Run("FR", missing).Output);
            Assert.StartsWith("Ein Fehler ist aufgetreten: Fehler beim Lesen des Eingabedateityps: XML\n",
                Records.Run("DE", input, fileType: "XML").Output);
            // A 36-character message identification is refused, while the 35-character one below
            // is accepted.
            Assert.StartsWith("Une erreur est survenue : Erreur lors de la lecture du numéro d'identification.\n",
                Records.Run("FR", input, messageIdentification: new string('M', 36)).Output);
            Assert.Equal(0, Records.Run("FR", input, messageIdentification: "VIREMENTS-SALAIRES-2026-12-13-00001").ExitCode);
        }

        [Fact]
        public void RefusesAnUnknownLanguage()
        {
            // With an invariant UI culture and the unknown language IT, the error is still
            // reported in French.
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;

            var run = Records.RunMain("IT", "error.log", "input.dta", "output.xml", "DTA", "MSG1", "Muster AG", "Buchhaltung", "1.0");

            Assert.Equal(2, run.ExitCode);
            Assert.StartsWith("Une erreur est survenue : Erreur lors de la lecture de la langue.\n", run.Output);
        }
    }
}
