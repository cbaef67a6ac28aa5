/*
 * Reads the fields of the DTA header, a single block wrapped in the one-element list that the base
 * constructor takes. Both clearing numbers return null when blank, and Dta827Payment uses that
 * null to choose between bank and postal payments. The three-digit transaction type code maps to
 * one of four TransactionType values.
 */
using Quanotra.Pain.Converter.Tools;
using System;
using System.Collections.Generic;

namespace Quanotra.Pain.Converter.DtaToPain
{
	internal sealed class DtaHeaderPart
		: DtaPart
	{
		public DtaHeaderPart(Block block)
			: base (new List<Block> () { block })
		{

		}


		protected override int MinBlockNumber
		{
			get
			{
				return 1;
			}
		}


		protected override int MaxBlockNumber
		{
			get
			{
				return 1;
			}
		}


		public DateTime RequestedProcessingDate
		{
			get
			{
				return Tools.Converter.ParseDateTime (this.GetStringAt (blockIndex: 0, index: 2, length: 6));
			}
		}


		public string BeneficiaryBankClearingNumber
		{
			get
			{
				string clearingNumber = this.GetStringAt (blockIndex: 0, index: 8, length: 12);

				if (clearingNumber.IsNullOrWhiteSpace ())
				{
					return null;
				}

				// The field holds either a BIC or a clearing number. A space at position 5 marks
				// the BIC form, which is kept whole minus trailing spaces. Otherwise the five
				// characters at positions 2 to 6 (block offsets 10 to 14) are returned.
				if (clearingNumber [5] == ' ')
				{
					// BIC number
					return clearingNumber.TrimEnd ();
				}

				// Clearing number
				return clearingNumber.Substring (2, 5);
			}
		}


		public string OrderingPartyBankClearingNumber
		{
			get
			{
				string clearingNumber = this.GetStringAt (blockIndex: 0, index: 31, length: 7);

				if (clearingNumber.IsNullOrWhiteSpace ())
				{
					return null;
				}

				return clearingNumber.TrimEnd ();
			}
		}


		public TransactionType TransactionType
		{
			get
			{
				string transactionTypeCode = this.GetStringAt (blockIndex: 0, index: 48, length: 3);

				// Any code other than 826, 827, 830 or 836 throws NotSupportedException.
				switch (transactionTypeCode)
				{
					case "826":
						return TransactionType.TA826;

					case "827":
						return TransactionType.TA827;

					case "830":
						return TransactionType.TA830;

					case "836":
						return TransactionType.TA836;

					default:
						throw new NotSupportedException ();
				}
			}
		}


		public bool IsSalaryOrPensionPayment
		{
			get
			{
				string flag = this.GetStringAt (blockIndex: 0, index: 51, length: 1);

				return flag == "1";
			}
		}


	}


}
