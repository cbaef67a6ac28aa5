/*
 * Base for turning record lines into payments, and the entry point for reading a file.
 * ReadOpaePayments reads the file lazily, one line at a time, and parses each line as an
 * OpaeHeaderPart to learn its type. It skips header and footer lines and wraps each payment line
 * in the matching part and subclass, on which callers then call GetPayment. The subclasses share
 * the header-derived execution date, end-to-end identification and salary flag held here.
 */
namespace Quanotra.Pain.Converter.OpaeToPain
{
	using Quanotra.Common.Support.Extensions;
	using Quanotra.Pain.Generator.CreditTransfer;
	using Quanotra.Pain.Generator.Tools;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using Builder = Tools.Builder;
	using Converter = Tools.Converter;

	internal abstract class OpaePayment
	{
		protected OpaePayment(OpaeHeaderPart header, bool isCresusSalary)
		{
			// The header is required; every helper below reads from it.
			ExceptionThrower.ThrowIfNull (header, "header");

			this.header = header;
			this.isCresusSalary = isCresusSalary;
		}


		protected OpaeHeaderPart Header
		{
			get
			{
				return this.header;
			}
		}


		public abstract Payment GetPayment();


		protected SwiftString1To35 GetEndToEndIdentification()
		{
			var value = this.header.TransactionNumber;

			// Each record's own transaction number is used, so identifications are only as unique
			// as those numbers in the file.
			return Builder.GetEndToEndIdentification (value);
		}


		protected Date GetRequestedExecutionDate()
		{
			var requestedExecutionDate = this.Header.RequestedExecutionDate;

			return Builder.GetRequestedExecutionDate (requestedExecutionDate);
		}


		/// <summary>
		/// Returns SalaryPayment for every record of a salary run and null otherwise, so that non-salary
		/// payments carry no purpose.
		/// </summary>
		protected PaymentPurpose? GetPaymentPurpose()
		{
			if (this.isCresusSalary)
				return PaymentPurpose.SalaryPayment;
			else
				return null;
		}


		public static IEnumerable<OpaePayment> ReadOpaePayments(FileInfo file, bool isCresusSalary)
		{
			ExceptionThrower.ThrowIfNull (file, "file");

			// Only the null check runs at call time. The file is opened when the result is
			// enumerated, and each new enumeration reads it again from the start. A bad line
			// length or an unsupported type throws during enumeration, after the payments before
			// it have been yielded.
			return GetStrings (file)
				.Select (data => new { data = data, payment = GetOpaePayment (data, isCresusSalary) })
				.Where (d => d.payment != null)
				.Select (d => d.payment);
		}

		private static OpaePayment GetOpaePayment(string data, bool isCresusSalary)
		{
			// The same line is parsed twice: here for its type, and again as the type-specific
			// part in the helper.
			var header = new OpaeHeaderPart (data);
			var type = header.TransactionType;

			switch (type)
			{
				case OpaeTransactionType.Header:
				case OpaeTransactionType.Footer:
					return null;
				case OpaeTransactionType.Opae22:
					return GetOpae22Payment (data, header, isCresusSalary);
				case OpaeTransactionType.Opae27:
					return GetOpae27Payment (data, header, isCresusSalary);
				case OpaeTransactionType.Opae28:
					return GetOpae28Payment (data, header, isCresusSalary);
				case OpaeTransactionType.Opae37:
					return GetOpae37Payment (data, header, isCresusSalary);
				case OpaeTransactionType.Opae24:
				case OpaeTransactionType.Opae32:
				case OpaeTransactionType.Opae34:
				case OpaeTransactionType.Opae38:
				// Recognised but unsupported types throw in the same way as unknown ones.
				default:
					throw new NotImplementedException();
			}
		}


		private static IEnumerable<string> GetStrings(FileInfo file)
		{
			var fileName = file.FullName;
			// Code page 28591 is requested by number, so the encoding does not depend on the
			// machine's default.
			var encoding = Encoding.GetEncoding (28591);

			// The reader is disposed when the enumeration ends, including when the caller stops
			// early and disposes the enumerator.
			using (var reader = new StreamReader(fileName, encoding))
			{
				var line = reader.ReadLine();

				while (line != null)
				{
					// Every line, including an empty trailing one, must be exactly 700 characters;
					// the first line of any other length throws.
					if (line.Length != 700)
						throw new FormatException ("Invalid line length");

					yield return line;

					line = reader.ReadLine();
				}
			}
		}


		private static Opae22Payment GetOpae22Payment(string data, OpaeHeaderPart header, bool isCresusSalary)
		{
			var opae22Part = new Opae22Part (data);

			return new Opae22Payment (header, opae22Part, isCresusSalary);
		}

		private static Opae27Payment GetOpae27Payment(string data, OpaeHeaderPart header, bool isCresusSalary)
		{
			var opae27Part = new Opae27Part (data);

			return new Opae27Payment (header, opae27Part, isCresusSalary);
		}

		private static Opae28Payment GetOpae28Payment(string data, OpaeHeaderPart header, bool isCresusSalary)
		{
			var opae28Part = new Opae28Part (data);

			return new Opae28Payment (header, opae28Part, isCresusSalary);
		}

		private static Opae37Payment GetOpae37Payment(string data, OpaeHeaderPart header, bool isCresusSalary)
		{
			var opae37Part = new Opae37Part (data);

			return new Opae37Payment (header, opae37Part, isCresusSalary);
		}


		private readonly OpaeHeaderPart header;
		/// <summary>
		/// The same value is passed to every payment created by one ReadOpaePayments call.
		/// </summary>
		private readonly bool isCresusSalary;
	}
}
