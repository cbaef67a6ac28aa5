/*
 * Turns one type-28 record into an IsrPayment. The ISR account, reference number, debtor name and
 * amount come from the Opae28Part. The debtor account, end-to-end identification, execution date
 * and purpose come from the header part through the base class. No creditor or communication is
 * read from the record, and the creditor is passed as null.
 */
namespace Quanotra.Pain.Converter.OpaeToPain
{
	using Quanotra.Common.Support.Extensions;
	using Quanotra.Pain.Generator.CreditTransfer;
	using Quanotra.Pain.Generator.Tools;
	using Builder = Tools.Builder;

	internal sealed class Opae28Payment : OpaePayment
	{
		public Opae28Payment(OpaeHeaderPart header, Opae28Part opae28Part, bool isCresusSalary)
			: base (header, isCresusSalary)
		{
			ExceptionThrower.ThrowIfNull (opae28Part, "opae28Part");

			this.opae28Part = opae28Part;
		}


		private Opae28Part Opae28Part
		{
			get
			{
				return this.opae28Part;
			}
		}


		public override Payment GetPayment()
		{
			var debtor = this.GetDebtor();
			var isrAccount = this.GetIsrAccount();
			var isrRef = this.GetIsrReferenceNumber();
			// The end-to-end identification comes from the header's transaction number through the
			// base class.
			var endToEnd = this.GetEndToEndIdentification();

			return new IsrPayment(debtor: debtor,
				                  isrAccount: isrAccount,
				                  isrReference: isrRef,
				                  amount: this.GetAmount(),
								  endToEndIdentification: endToEnd,
								  requestedExecutionDate: this.GetRequestedExecutionDate(),
								  creditor: null,
				                  paymentPurpose: this.GetPaymentPurpose());
		}


		private Debtor GetDebtor()
		{
			var orderingPartyName          = this.Opae28Part.OrderingPartyName;
			var orderingPartyAccountNumber = this.Header.OrderingPartyAccountNumber;

			return Builder.GetPostalDebtor(orderingPartyName, orderingPartyAccountNumber);
		}

		private IsrAccount GetIsrAccount()
		{
			var isrAccountNumber = this.Opae28Part.IsrAccountNumber;

			// The account arrives already stripped of its four-zero padding; its resulting length
			// also decides how Opae28Part cuts the reference number.
			return Builder.GetIsrAccount (isrAccountNumber);
		}

		private IsrReferenceNumber GetIsrReferenceNumber()
		{
			var isrReferenceNumber = this.Opae28Part.IsrReferenceNumber;

			return Builder.GetIsrReferenceNumber (isrReferenceNumber);
		}

		private SwissFrancOrEuroAmount GetAmount()
		{
			var amount   = this.Opae28Part.Amount;
			var currency = this.Opae28Part.Currency;

			// The record's currency code is passed with the amount to the Swiss franc amount
			// builder.
			return Builder.GetSwissFrancAmount (amount, currency);
		}


		/// <summary>
		/// Set once in the constructor and never null after it.
		/// </summary>
		private readonly Opae28Part opae28Part;
	}
}
