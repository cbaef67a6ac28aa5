/*
 * Exposes the fields of a type-27 record as properties. Each property reads a fixed slice of the
 * line through the base part's GetTextAt or GetLinesAt and strips padding; the amount is parsed as
 * a decimal through Converter.ParseOpaeDecimal.
 */
namespace Quanotra.Pain.Converter.OpaeToPain
{
	using System;
	using System.Collections.Generic;

	using Converter = Tools.Converter;

	internal sealed class Opae27Part : OpaePart
	{
		public Opae27Part(string data)
			: base (data)
		{
		}


		public string Currency
		{
			get
			{
				return this.GetTextAt (50, 3);
			}
		}

		public decimal Amount
		{
			get
			{
				return Converter.ParseOpaeDecimal (this.GetTextAt (53, 13));
			}
		}

		public string BeneficiaryFinancialInstitutionNumber
		{
			get
			{
				var value = this.GetTextAt (72, 15);
				// A value starting with two spaces holds a short code in the six characters after
				// them. For example, "  12345" followed by spaces yields "12345", and a field of
				// 15 spaces yields an empty string. Any other value is only trimmed at the end, so
				// a long code keeps its full length.
				var hasPostCurrency = value.StartsWith ("  ", StringComparison.InvariantCulture);

				if (hasPostCurrency)
					return value.Substring (2, 6).Trim();
				else
					return value.TrimEnd();
			}
		}

		public string BeneficiaryAccountNumber
		{
			get
			{
				return this.GetTextAt (87, 35).Trim();
			}
		}

		public string BeneficiaryName
		{
			get
			{
				return this.GetTextAt (262, 35).Trim();
			}
		}

		public string BeneficiaryPostCode
		{
			get
			{
				// Only trailing spaces are removed, so any leading spaces in the post code are
				// kept.
				return this.GetTextAt (367, 10).TrimEnd();
			}
		}

		public string BeneficiaryTownName
		{
			get
			{
				return this.GetTextAt (377, 25).Trim();
			}
		}

		public IEnumerable<string> CommunicationLines
		{
			get
			{
				return this.GetLinesAt (402, 4, 35);
			}
		}

		public string OrderingPartyName
		{
			get
			{
				return this.GetTextAt (546, 35).Trim();
			}
		}
	}
}
