/*
 * Reads the fields that every record line shares: execution date, ordering party account, record
 * type and transaction number. OpaePayment first parses each line with this class and uses
 * TransactionType to choose the record-specific part and payment class. The payment classes then
 * keep this object and read the shared fields from it.
 */
namespace Quanotra.Pain.Converter.OpaeToPain
{
	using System;

	using Converter = Tools.Converter;

	internal sealed class OpaeHeaderPart : OpaePart
	{
		public OpaeHeaderPart(string data)
			: base (data)
		{
		}


		public DateTime RequestedExecutionDate
		{
			get
			{
				return Converter.ParseDateTime (this.GetTextAt (3, 6));
			}
		}

		public string OrderingPartyAccountNumber
		{
			get
			{
				// Returned untrimmed as all nine characters.
				return this.GetTextAt (15, 9);
			}
		}

		public OpaeTransactionType TransactionType
		{
			get
			{
				var transactionType = this.GetTextAt (35, 2);

				switch (transactionType)
				{
					case "00":
						return OpaeTransactionType.Header;
					case "22":
						return OpaeTransactionType.Opae22;
					case "24":
						return OpaeTransactionType.Opae24;
					case "27":
						return OpaeTransactionType.Opae27;
					case "28":
						return OpaeTransactionType.Opae28;
					case "32":
						return OpaeTransactionType.Opae32;
					case "34":
						return OpaeTransactionType.Opae34;
					case "37":
						return OpaeTransactionType.Opae37;
					case "38":
						return OpaeTransactionType.Opae38;
					case "97":
						return OpaeTransactionType.Footer;
					default:
						// Any two-character code not listed, including a blank one, throws, so a
						// single unknown record stops reading at that line.
						throw new NotImplementedException();
				}
			}
		}

		public string TransactionNumber
		{
			get
			{
				return this.GetTextAt (37, 6);
			}
		}
	}
}
