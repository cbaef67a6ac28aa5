using Quanotra.Common.Support.Extensions;
using Quanotra.Pain.Converter.DtaToPain;
using Quanotra.Pain.Converter.OpaeToPain;
using Quanotra.Pain.Generator.CreditTransfer;
using Quanotra.Pain.Generator.Tools;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;

namespace Quanotra.Pain.Converter
{
    /// <summary>
    /// Generates a payment initiation message by converting a DTA or OPAE file.
    /// Usage:
    /// PainConverter.exe <LANGUAGE> <ERROR FILE> <INPUT FILE> <OUTPUT FILE> <FILE TYPE> <MESSAGE
    /// ID> <SENDER NAME> <SOFTWARE NAME> <SOFTWARE VERSION>
    /// where:
    /// <LANGUAGE> is the language that will be used by the program (use either FR or DE).
    /// <ERROR FILE> is the file that will be used to log errors.
    /// <INPUT FILE> is the name of path of the dta file to convert.
    /// <OUTPUT FILE> is the name or path of the pain file to create.
    /// <FILE TYPE> is the type of the file to convert (use either DTA or OPAE). <MESSAGE ID> is the
    /// id of the message. It should be unique (client wise) for at least 90 days.
    /// <SENDER NAME> is the name of the human being or company creating the pain message.
    /// <SOFTWARE NAME> is the name of the computer software creating the pain message.
    /// <SOFTWARE VERSION> is the version of the computer software creating the pain message.
    /// </summary>
    public static class Program
    {
        #region Methods

        /// <summary>
        /// Program entry point.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        /// <returns>
        /// 0 on success, 1 if insufficient arguments, 2 otherwise (if an exception has been thrown).
        /// </returns>
        public static int Main(string[] args)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // Every failure, including a bad language argument, ends up in the catch block below
            // with exit code 2.
            try
            {
                // The culture is set before the argument count is checked, so that the usage text
                // and error messages use the requested language. An invalid first argument
                // therefore returns 2, not 1.
                ConfigureLanguage(args);
                if (args.Length != 9)
                {
                    PrintUsage();
                    return 1;
                }

                Execute(args);
                return 0;
            }
            catch (Exception e)
            {
                // Logging writes to args[1] and cleanup deletes args[3]. When fewer arguments were
                // given, each of these steps swallows its own failure.
                LogException(args, e);
                // A partially written output file is removed so that a failed run leaves no output
                // file behind.
                SafeDeleteOutputFile(args);
                return 2;
            }
        }

        #region Configure Language

        /// <summary>
        /// Configures the application language.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        private static void ConfigureLanguage(string[] args)
        {
            // With no arguments the current culture is kept, and the count check then prints the
            // usage.
            if (args.Length > 0)
            {
                var language = GetLanguage(args[0]);
                var culture = GetCulture(language);
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        /// <summary>
        /// Parses the specified language.
        /// </summary>
        /// <param name="language">A <see cref="string"/> identifying a <see cref="Language"/>.</param>
        /// <returns>The parsed <see cref="Language"/></returns>
        private static Language GetLanguage(string language)
        {
            switch (language)
            {
                case "FR":
                    return Language.French;
                case "DE":
                    return Language.German;
                default:
                    throw new Exception(Resources.Texts.ErrorParseLangage);
            }
        }

        /// <summary>
        /// Gets the <see cref="CultureInfo"/> corresponding to the specified <see cref="Language"/>.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns>The matching <see cref="CultureInfo"/>.</returns>
        private static CultureInfo GetCulture(Language language)
        {
            switch (language)
            {
                case Language.French:
                    // Swiss French and Swiss German cultures also affect how dates and numbers are
                    // formatted by culture-sensitive code.
                    return new CultureInfo("fr-CH");
                case Language.German:
                    return new CultureInfo("de-CH");
                default:
                    throw new NotImplementedException();
            }
        }

        #endregion Configure Language

        #region Execute

        /// <summary>
        /// Executes the program.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        private static void Execute(string[] args)
        {
            // Both paths are resolved before any conversion work, so a missing input file fails
            // early.
            var inputFile = GetInputFile(args);
            var outputFile = GetOutputFile(args);

            var fileType = GetFileType(args[4]);
            var messageIdentification = GetMessageIdentification(args);
            var senderName = GetSenderName(args);
            var softwareName = GetSoftwareName(args);
            var softwareVersion = GetSoftwareVersion(args);

            // The software name argument is inspected to decide whether the OPAE reader applies
            // its special handling for input produced by that software.
            var isCresusSalary = IsCresusSalary((string)softwareName);

            var message = GetCreditTransferMessage(inputFile, fileType, messageIdentification,
                senderName,
                softwareName, softwareVersion, isCresusSalary);
            WritePainPayments(outputFile, message);
        }

        #region Parse Arguments

        /// <summary>
        /// Gets the input file.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        /// <returns>The input file.</returns>
        private static FileInfo GetInputFile(string[] args)
        {
            FileInfo inputFile;
            try
            {
                inputFile = new FileInfo(args[2]);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(Resources.Texts.ErrorParseInputFile, args[2]), e);
            }
            // An input file that does not exist is reported with its full path to make the error
            // easier to diagnose.
            if (!inputFile.Exists)
            {
                throw new Exception(string.Format(Resources.Texts.ErrorInputFileDoesNotExists,
                    inputFile.FullName));
            }
            return inputFile;
        }

        /// <summary>
        /// Gets the output file.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        /// <returns>The output file.</returns>
        private static FileInfo GetOutputFile(string[] args)
        {
            try
            {
                return new FileInfo(args[3]);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(Resources.Texts.ErrorParseOutputFile, args[3]), e);
            }
        }

        /// <summary>
        /// Tries to delete the output file.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        private static void SafeDeleteOutputFile(string[] args)
        {
            try
            {
                // Any failure to delete is ignored so that it cannot mask the original exception.
                File.Delete(args[3]);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parses the type of the file.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The file type.</returns>
        private static FileType GetFileType(string data)
        {
            switch (data)
            {
                case "DTA":
                    return FileType.Dta;
                case "OPAE":
                    return FileType.Opae;
                default:
                    throw new Exception(string.Format(Resources.Texts.ErrorParseInputFileType, data));
            }
        }

        /// <summary>
        /// Gets the message identification.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        /// <returns>The message identification.</returns>
        private static SwiftString1To35 GetMessageIdentification(string[] args)
        {
            try
            {
                // The user's id is the identification, which the caller keeps unique; it may
                // take up to 35 characters. A longer id makes construction fail.
                var messageIdentificationString = args[5];
                return new SwiftString1To35(messageIdentificationString);
            }
            catch (Exception e)
            {
                throw new Exception(Resources.Texts.ErrorParseMessageIdentification, e);
            }
        }

        /// <summary>
        /// Gets the compact guid.
        /// </summary>
        /// <returns>The compact guid.</returns>
        private static string GetCompactGuid()
        {
            // The 16 GUID bytes encode to 24 Base64 characters ending in "==". Removing the
            // padding leaves 22 characters, which may include "+" and "/".
            var guid = Guid.NewGuid();
            var guid64 = guid.ToByteArray();
            var guid64Text = Convert.ToBase64String(guid64);
            return guid64Text.Replace("=", "");
        }

        /// <summary>
        /// Gets the name of the sender.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        /// <returns>The sender name.</returns>
        private static ExtendedSwiftString1To70 GetSenderName(string[] args)
        {
            try
            {
                return new ExtendedSwiftString1To70(args[6]);
            }
            catch (Exception e)
            {
                throw new Exception(Resources.Texts.ErrorParseSenderName, e);
            }
        }

        /// <summary>
        /// Gets the name of the software.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        /// <returns>The software name.</returns>
        private static ExtendedSwiftString1To70 GetSoftwareName(string[] args)
        {
            try
            {
                return new ExtendedSwiftString1To70(args[7]);
            }
            catch (Exception e)
            {
                throw new Exception(Resources.Texts.ErrorParseSoftwareName, e);
            }
        }

        /// <summary>
        /// Gets the software version.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        /// <returns>The software version.</returns>
        private static ExtendedSwiftString1To35 GetSoftwareVersion(string[] args)
        {
            try
            {
                return new ExtendedSwiftString1To35(args[8]);
            }
            catch (Exception e)
            {
                throw new Exception(Resources.Texts.ErrorParseSoftwareVersion, e);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the software is cresus salaires.
        /// Crésus salaires generates a non-compliant opae file, so we have some workarounds for it.
        /// </summary>
        /// <param name="softwareName">Name of the program.</param>
        /// <returns>true if it is cresus salaires; otherwise, false.</returns>
        private static bool IsCresusSalary(string softwareName)
        {
            // The check is case-insensitive and matches a substring, so any name containing "sala"
            // or "lohn" is treated this way.
            var sofwareNameLowerCase = softwareName.ToLowerInvariant();
            return sofwareNameLowerCase.Contains("sala")
                || sofwareNameLowerCase.Contains("lohn");
        }

        #endregion Parse Arguments

        #region Build

        /// <summary>
        /// Creates a credit transfer message from a file.
        /// </summary>
        /// <param name="inputFile">The file to read.</param>
        /// <param name="fileType">The type of the file to read.</param>
        /// <param name="messageIdentification">The message identification.</param>
        /// <param name="senderName">The sender name.</param>
        /// <param name="softwareName">The software name.</param>
        /// <param name="softwareVersion">The software version.</param>
        /// <param name="isCresusSalary">if set to <c>true</c> if the file to read has been generated by
        /// cresus salaires.</param>
        /// <returns>The created message.</returns>
        private static CreditTransferMessage GetCreditTransferMessage(FileInfo inputFile,
            FileType fileType,
            SwiftString1To35 messageIdentification, ExtendedSwiftString1To70 senderName,
            ExtendedSwiftString1To70 softwareName, ExtendedSwiftString1To35 softwareVersion,
            bool isCresusSalary)
        {
            try
            {
                // The payments sequence is lazy. The input file may only be read and converted
                // while the message is being built here or when it is written, so conversion
                // errors can also surface during writing.
                return new CreditTransferMessage(messageIdentification, senderName,
                    new Software(softwareName, softwareVersion),
                    GetPainPayments(inputFile, fileType, isCresusSalary));
            }
            catch (Exception e)
            {
                throw new Exception(Resources.Texts.ErrorDataConversion, e);
            }
        }

        /// <summary>
        /// Extracts the pain payments from a file.
        /// </summary>
        /// <param name="inputFile">The file to read.</param>
        /// <param name="fileType">The type of the file to read.</param>
        /// <param name="isCresusSalary">if set to <c>true</c> if the file to read has been generated by
        /// cresus salaires.</param>
        /// <returns>The pain payments.</returns>
        private static IEnumerable<Payment> GetPainPayments(FileInfo inputFile, FileType fileType,
            bool isCresusSalary)
        {
            switch (fileType)
            {
                case FileType.Dta:
                    return GetPainPaymentsFromDtaFile(inputFile);
                case FileType.Opae:
                    return GetPainPaymentsFromOpaeFile(inputFile, isCresusSalary);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Extracts the pain payments from a dta file.
        /// </summary>
        /// <param name="inputFile">The file to read.</param>
        /// <returns>The pain payments.</returns>
        private static IEnumerable<Payment> GetPainPaymentsFromDtaFile(FileInfo inputFile)
        {
            var blocks = DtaToPain.Block.ReadBlocks(inputFile);
            var dtaPayments = DtaPayment.Create(blocks);
            // Select defers the per-payment conversion until the sequence is enumerated.
            return dtaPayments.Select(p => p.GetPayment());
        }

        /// <summary>
        /// Extracts the pain payments from an opae file.
        /// </summary>
        /// <param name="inputFile">The file to read.</param>
        /// <param name="isCresusSalary">if set to <c>true</c> if the file to read has been generated by
        /// cresus salaires.</param>
        /// <returns>The pain payments.</returns>
        private static IEnumerable<Payment> GetPainPaymentsFromOpaeFile(FileInfo inputFile,
            bool isCresusSalary)
        {
            var opaePayments = OpaePayment.ReadOpaePayments(inputFile, isCresusSalary);
            return opaePayments.Select(p => p.GetPayment());
        }

        #endregion Build

        #region Write Pain Payments

        /// <summary>
        /// Writes the specified pain payments to a pain file.
        /// </summary>
        /// <param name="outputFile">The file to write.</param>
        /// <param name="message">The message to write.</param>
        private static void WritePainPayments(FileInfo outputFile, CreditTransferMessage message)
        {
            try
            {
                // The output file is created or overwritten as soon as the writer opens. If
                // writing then fails, Main deletes it.
                using (var writer = XmlWriter.Create(outputFile.FullName))
                {
                    message.BuildXmlForMessage().WriteTo(writer);
                }
            }
            catch (Exception e)
            {
                throw new Exception(Resources.Texts.ErrorWritePainFile, e);
            }
        }

        #endregion Write Pain Payments

        #endregion Execute

        #region Usage

        /// <summary>
        /// Prints the usage to the console.
        /// </summary>
        private static void PrintUsage()
        {
            var usageString = "This program converts the dta or opae files generated by Cresus" +
                " to equivalent pain files. The algorithm it used is based on some assumptions that are" +
                " based on what Cresus generates, so it should not be used to convert other dta or opae" +
                " files that the one generated by Cresus.\n" +
                "Usage:\nPainConverter.exe <LANGUAGE> <ERROR FILE> <INPUT FILE> <OUTPUT FILE>" +
                " <FILE TYPE> <MESSAGE ID> <SENDER NAME> <SOFTWARE NAME> <SOFTWARE VERSION>\n" +
                "where:\n" +
                "<LANGUAGE> is the language that will be used by the program (use either FR or DE)." +
                "\n<ERROR FILE> is the file that will be used to log errors." +
                "\n<INPUT FILE> is the name of path of the dta file to convert." +
                "\n<OUTPUT FILE> is the name or path of the pain file to create." +
                "\n<FILE TYPE> is the type of the file to convert (use either DTA or OPAE)." +
                "\n<MESSAGE ID> is the id of the message. It should be unique (client wise) for at" +
                " least 90 days." +
                "\n<SENDER NAME> is the name of the human being or company creating the pain message." +
                "\n<SOFTWARE NAME> is the name of the computer software creating the pain message." +
                "\n<SOFTWARE VERSION> is the version of the computer software creating the pain message." +
                "\n";
            Console.WriteLine(usageString);
        }

        #endregion Usage

        #region Log exceptions

        /// <summary>
        /// Log an exception to the console, then tries to log it to a file.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        /// <param name="e">The exception to write.</param>
        private static void LogException(string[] args, Exception e)
        {
            var text = GetExceptionText(e);
            LogExceptionToConsole(text);
            LogExceptionToFile(args, text);
        }

        /// <summary>
        /// Gets the exception text.
        /// </summary>
        /// <param name="e">The exception.</param>
        /// <returns>The exception text.</returns>
        private static string GetExceptionText(Exception e)
        {
            var builder = new StringBuilder();
            builder.AppendLine(string.Format(Resources.Texts.ErrorOccured, e.Message));
            // Walks the whole inner-exception chain, starting from the outer exception, so every
            // wrapped cause and its stack trace is logged. The outer message also appears twice:
            // once after the error prefix and once at the head of the chain.
            for (var i = e; i != null; i = i.InnerException)
            {
                builder.AppendLine("----------------------------------------------------------------------");
                builder.AppendLine(i.Message + "\n" + i.StackTrace);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Logs an exception to the console.
        /// </summary>
        /// <param name="text">The text.</param>
        private static void LogExceptionToConsole(string text)
        {
            Console.WriteLine(text);
        }

        /// <summary>
        /// Logs an exception to the error file defined in the program arguments.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        /// <param name="text">The text to write in the file.</param>
        private static void LogExceptionToFile(string[] args, string text)
        {
            try
            {
                var errorFile = new FileInfo(args[1]);
                // The error file is overwritten on each failure and written in code page 1252.
                // Characters outside that code page are replaced.
                File.WriteAllText(errorFile.FullName, text, Encoding.GetEncoding(1252));
            }
            catch (Exception e)
            {
                // A failure to write the log is reported only on the console. It is not rethrown,
                // so the original exit code still stands.
                Console.WriteLine(Resources.Texts.ErrorLogFailure + e);
            }
        }

        #endregion Log exceptions

        #endregion Methods
    }
}
