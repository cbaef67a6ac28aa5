/*
 * Reads the fields of a type-28 record, which Opae28Payment turns into an ISR payment, from fixed
 * slices of the line. Besides currency, amount and ordering party, it shortens the ISR account and
 * reference numbers by stripping leading zero padding.
 */
namespace Quanotra.Pain.Converter.OpaeToPain
{
	using System;

	using Converter = Tools.Converter;

	internal sealed class Opae28Part : OpaePart
	{
		public Opae28Part(string data)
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

		public string IsrAccountNumber
		{
			get
			{
				var value = this.GetTextAt (74, 9).TrimStart();
				// A field led by four zeros holds a five-character account, so "000012345" becomes
				// "12345". Any other value keeps all of its characters once leading spaces are
				// removed.
				var is9Chars = value.StartsWith ("0000", StringComparison.Ordinal);

				if (is9Chars)
					return value.Substring (4);
				else
					return value;
			}
		}

		public string IsrReferenceNumber
		{
			get
			{
				var value = this.GetTextAt (83, 27);
				// The reference is cut according to the account form. With a five-character
				// account, the first 12 of the 27 characters are dropped, leaving 15. Otherwise, a
				// value starting with eleven zeros drops them, leaving 16. Anything else is
				// returned as all 27 characters.
				var is5CharsAccountId = this.IsrAccountNumber.Length == 5;

				if (is5CharsAccountId)
					return value.Substring (12);

				var isFilledWith000  = value.StartsWith ("00000000000", StringComparison.Ordinal);

				if (isFilledWith000)
					return value.Substring (11);

				return value;
			}
		}

		public string OrderingPartyName
		{
			get
			{
				return this.GetTextAt (145, 35).Trim();
			}
		}
	}
}
