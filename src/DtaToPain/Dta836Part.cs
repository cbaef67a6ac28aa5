/*
 * Reads the fields of a DTA 836 record, which spans exactly five fixed-width blocks, through the
 * positional DtaPart helpers. Block 0 uses the same offsets as the 830 record for the reference,
 * debit account, date, currency and amount. The later blocks hold the ordering party, the
 * institution, the beneficiary and the purpose as 35-character lines, plus the IBAN and a charges
 * code as single fields.
 */
using Quanotra.Pain.Converter.Tools;
using System;
using System.Collections.Generic;

namespace Quanotra.Pain.Converter.DtaToPain
{


	internal sealed class Dta836Part
		: DtaPart
	{


		internal Dta836Part(IEnumerable<Block> blocks)
			: base(blocks)
		{

		}


		/// <summary>
		/// Both limits are five, unlike the four-to-six range of the 830 record, so this part
		/// allows exactly five blocks.
		/// </summary>
		protected override int MinBlockNumber
		{
			get
			{
				return 5;
			}
		}


		protected override int MaxBlockNumber
		{
			get
			{
				return 5;
			}
		}


		public string ReferenceNumber
		{
			get
			{
				return this.GetStringAt (blockIndex: 0, index: 58, length: 11);
			}
		}


		public string AccountToBeDebited
		{
			get
			{
				return this.GetStringAt (blockIndex: 0, index: 69, length: 24).TrimEnd ();
			}
		}


		public DateTime PaymentAmountDate
		{
			get
			{
				return Tools.Converter.ParseDateTime (this.GetStringAt (blockIndex: 0, index: 93, length: 6));
			}
		}


		public string PaymentAmountCurrency
		{
			get
			{
				return this.GetStringAt (blockIndex: 0, index: 99, length: 3);
			}
		}


		public decimal PaymentAmountValue
		{
			get
			{
				string valueString = this.GetStringAt (blockIndex: 0, index: 102, length: 15);
				return Tools.Converter.ParseDtaDecimal (valueString.TrimEnd ());
			}
		}


		public IEnumerable<string> OrderingPartyAddress
		{
			get
			{
				return this.GetStringsAt (blockIndex: 1, index: 14, nbLines: 3, length: 35);
			}
		}


		public string BeneficiaryInstitutionType
		{
			get
			{
				return this.GetStringAt (blockIndex: 2, index: 2, length: 1);
			}
		}


		public IEnumerable<string> BeneficiaryInstitution
		{
			get
			{
				// Two 35-character lines that start right after the one-character institution type
				// at offset 2.
				return this.GetStringsAt (blockIndex: 2, index: 3, nbLines: 2, length: 35);
			}
		}


		public string BeneficiaryIban
		{
			get
			{
				// Trailing padding is trimmed from the 35-character IBAN field starting at block
				// offset 73.
				return this.GetStringAt (blockIndex: 2, index: 73, length: 35).TrimEnd ();
			}
		}


		public IEnumerable<string> Beneficiary
		{
			get
			{
				return this.GetStringsAt (blockIndex: 3, index: 2, nbLines: 3, length: 35);
			}
		}


		public string PurposeType
		{
			get
			{
				return this.GetStringAt (blockIndex: 4, index: 2, length: 1);
			}
		}


		public IEnumerable<string> Purpose
		{
			get
			{
				return this.GetStringsAt (blockIndex: 4, index: 3, nbLines: 3, length: 35);
			}
		}


		public string Charges
		{
			get
			{
				// A single character at offset 108 of the purpose block, returned raw rather than
				// mapped to a charge bearer.
				return this.GetStringAt (blockIndex: 4, index: 108, length: 1);
			}
		}


	}


}
