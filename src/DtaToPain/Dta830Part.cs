/*
 * Reads the fields of a DTA 830 record from four to six fixed-width blocks. Each property cuts a
 * substring at a fixed block index, offset and length through the DtaPart helpers. Blocks 0 to 3
 * carry the order data, the beneficiary institution and the beneficiary, and blocks 4 and 5 carry
 * the payment reason and the payment instructions. Every property read cuts and parses its value
 * again; nothing is cached.
 */
using Quanotra.Pain.Converter.Tools;
using System;
using System.Collections.Generic;

namespace Quanotra.Pain.Converter.DtaToPain
{

	internal sealed class Dta830Part
		: DtaPart
	{


		internal Dta830Part(IEnumerable<Block> blocks)
			: base(blocks)
		{

		}


		/// <summary>
		/// Together with MaxBlockNumber this allows four, five or six blocks. The reason and
		/// instruction blocks at indexes 4 and 5 are the ones beyond the minimum.
		/// </summary>
		protected override int MinBlockNumber
		{
			get
			{
				return 4;
			}
		}


		protected override int MaxBlockNumber
		{
			get
			{
				return 6;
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
				// The six characters at block offsets 93 to 98 are parsed as a date on every read.
				// Dta830Payment uses this date as the requested execution date.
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
				// Trailing padding is cut before parsing. The field spans block offsets 102 to
				// 116.
				return Tools.Converter.ParseDtaDecimal (valueString.TrimEnd ());
			}
		}


		public IEnumerable<string> OrderingPartyAddress
		{
			get
			{
				return this.GetStringsAt (blockIndex: 1, index: 14, nbLines: 4, length: 24);
			}
		}


		public string BeneficiaryInstitutionType
		{
			get
			{
				return this.GetStringAt (blockIndex: 2, index: 2, length: 1);
			}
		}


		public string BeneficiaryInstitutionNumber
		{
			get
			{
				return this.GetStringAt (blockIndex: 2, index: 6, length: 21).TrimEnd ();
			}
		}


		public IEnumerable<string> BeneficiaryInstitutionData
		{
			get
			{
				return this.GetStringsAt (blockIndex: 2, index: 27, nbLines: 4, length: 24);
			}
		}


		public bool IsDomesticFinancialInstitution
		{
			get
			{
				// Only the first of the five characters is tested: '0' gives true, and any other
				// character gives false.
				char flag = this.GetStringAt (blockIndex: 2, index: 123, length: 5) [0];
				return flag == '0';
			}
		}


		public string BeneficiaryAccountNumber
		{
			get
			{
				return this.GetStringAt (blockIndex: 3, index: 5, length: 21).TrimEnd ();
			}
		}


		public IEnumerable<string> BeneficiaryAddress
		{
			get
			{
				return this.GetStringsAt (blockIndex: 3, index: 26, nbLines: 4, length: 24);
			}
		}


		public IEnumerable<string> PaymentReason
		{
			get
			{
				return this.GetStringsAt (blockIndex: 4, index: 2, nbLines: 4, length: 30);
			}
		}


		public IEnumerable<string> PaymentInstructions
		{
			get
			{
				return this.GetStringsAt (blockIndex: 5, index: 2, nbLines: 4, length: 30);
			}
		}


	}


}
