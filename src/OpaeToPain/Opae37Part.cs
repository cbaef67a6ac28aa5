/*
 * Reads the fields of a type-37 record from fixed slices of the line. These cover the beneficiary
 * and its financial institution with names and addresses, a SWIFT code, account, country, charges
 * code, communication lines and ordering party. Most text fields are trimmed, and the amount is
 * parsed as a decimal.
 */
namespace Quanotra.Pain.Converter.OpaeToPain
{
	using System.Collections.Generic;

	using Converter = Tools.Converter;

	internal sealed class Opae37Part : OpaePart
	{
		public Opae37Part(string data)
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

		public string BeneficiaryCountry
		{
			get
			{
				// Returned untrimmed as exactly two characters. Opae37Payment uses it as the
				// creditor's country and, when no SWIFT code is given, also as the financial
				// institution's country.
				return GetTextAt (70, 2);
			}
		}

		public string BeneficiaryFinancialInstitutionSwift
		{
			get
			{
				// Trimmed, so a field of spaces becomes an empty string, which Opae37Payment reads
				// as no BIC given.
				return this.GetTextAt (72, 15).Trim();
			}
		}

		public string BeneficiaryAccountNumber
		{
			get
			{
				return this.GetTextAt (87, 35).Trim();
			}
		}

		public string BeneficiaryFinancialInstitutionName
		{
			get
			{
				return this.GetTextAt (122, 35).Trim();
			}
		}

		public string BeneficiaryFinancialInstitutionPostCode
		{
			get
			{
				return this.GetTextAt (227, 10).TrimEnd();
			}
		}

		public string BeneficiaryFinancialInstitutionTownName
		{
			get
			{
				return this.GetTextAt (237, 25).Trim();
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

		public string Charges
		{
			get
			{
				// The trimmed result is compared with exact codes in Opae37Payment, so letter case
				// matters.
				return this.GetTextAt (542, 3).Trim();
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
