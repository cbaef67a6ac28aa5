/*
 * Turns one type-22 record into a payment. GetPayment checks whether the record carries an
 * end-beneficiary account number. If it does, it builds a BankIsPayment to that end beneficiary,
 * and the bank is identified by the beneficiary's name and postal account. If not, it builds a
 * PostalIsPayment straight to the beneficiary's postal account. Debtor name, creditor,
 * communication and amount are read from the wrapped Opae22Part. Execution date, end-to-end
 * identification and payment purpose come from the header part through the base class.
 */
namespace Quanotra.Pain.Converter.OpaeToPain
{
	using Quanotra.Common.Support.Extensions;
	using Quanotra.Pain.Generator.CreditTransfer;
	using Quanotra.Pain.Generator.Tools;
	using System.Linq;
	using Builder = Tools.Builder;
	using Converter = Tools.Converter;

	internal sealed class Opae22Payment : OpaePayment
	{
		/// <summary>
		/// Both arguments are required: the base constructor checks the header and this one throws
		/// through ExceptionThrower on a null part, so the getters below can use the part without
		/// further checks.
		/// </summary>
		public Opae22Payment(OpaeHeaderPart header, Opae22Part opae22Part, bool isCresusSalary)
			: base (header, isCresusSalary)
		{
			ExceptionThrower.ThrowIfNull (opae22Part, "opae22Part");

			this.opae22Part = opae22Part;
		}


		private Opae22Part Opae22Part
		{
			get
			{
				return this.opae22Part;
			}
		}


		public override Payment GetPayment()
		{
			var endBeneficiaryAccountNumber = this.Opae22Part.EndBeneficiaryAccountNumber;
			// A blank or whitespace-only field counts as absent, so a field filled with spaces
			// leads to the postal path.
			var isBankPaymentWithPostalAccount = !Converter.IsNullOrWhiteSpace (endBeneficiaryAccountNumber);

			if (isBankPaymentWithPostalAccount)
				return this.GetBankPaymentWithPostalAccount();

			return this.GetPostalPayment();
		}

		/// <summary>
		/// Here the creditor is the end beneficiary and its account is built as an IS bank account.
		/// The beneficiary's name and account number are used for the creditor financial
		/// institution instead.
		/// </summary>
		private BankIsPayment GetBankPaymentWithPostalAccount()
		{
			var debtor                = this.GetDebtor();
			var creditor              = this.GetCreditorForBankPaymentWithPostalAccount();
			var creditorAccount       = this.GetCreditorAccountForBankPaymentWithPostalAccount();
			var creditorFI            = this.GetCreditorFinancialInstitutionForBankPaymentWithPostalAccount();
			var communication         = this.GetCommunication();

			return new BankIsPayment(debtor: debtor,
				                     creditor: creditor,
									 creditorAccount: creditorAccount,
									 creditorFinancialInstitution: creditorFI,
									 amount: this.GetAmount(),
									 endToEndIdentification: this.GetEndToEndIdentification(),
									 requestedExecutionDate: this.GetRequestedExecutionDate(),
									 communication: communication,
				                     paymentPurpose: this.GetPaymentPurpose());
		}

		/// <summary>
		/// Used when no end-beneficiary account is given: the beneficiary is the creditor, and its
		/// account number is built as a postal account.
		/// </summary>
		private PostalIsPayment GetPostalPayment()
		{
			var debtor                = this.GetDebtor();
			var creditor              = this.GetCreditor();
			var creditorAccount       = this.GetCreditorAccountForPostalPayment();
			var communication         = this.GetCommunication();

			return new PostalIsPayment(debtor: debtor,
				                       creditor: creditor,
				                       creditorAccount: creditorAccount,
									   amount: this.GetAmount(),
									   endToEndIdentification: this.GetEndToEndIdentification(),
									   requestedExecutionDate: this.GetRequestedExecutionDate(),
									   communication: communication,
				                       paymentPurpose: this.GetPaymentPurpose());
		}


		private Debtor GetDebtor()
		{
			var orderingPartyName          = this.Opae22Part.OrderingPartyName;
			var orderingPartyAccountNumber = this.Header.OrderingPartyAccountNumber;

			// The header's account number is passed as the raw nine characters, without trimming.
			return Builder.GetPostalDebtor(orderingPartyName, orderingPartyAccountNumber);
		}

		private Creditor GetCreditor()
		{
			var beneficiaryName     = this.Opae22Part.BeneficiaryName;
			var beneficiaryPostCode = this.Opae22Part.BeneficiaryPostCode;	
			var beneficiaryTownName = this.Opae22Part.BeneficiaryTownName;
			// The country is fixed to CH rather than read from the record.
			var beneficiaryCountry  = "CH";

			return Builder.GetCreditor(beneficiaryName, beneficiaryPostCode, beneficiaryTownName, beneficiaryCountry);
		}

		private Creditor GetCreditorForBankPaymentWithPostalAccount()
		{
			var endBeneficiaryName     = this.Opae22Part.EndBeneficiaryName;
			var endBeneficiaryPostCode = this.Opae22Part.EndBeneficiaryPostCode;	
			var endBeneficiaryTownName = this.Opae22Part.EndBeneficiaryTownName;
			var endBeneficiaryCountry  = "CH";

			return Builder.GetCreditor(endBeneficiaryName, endBeneficiaryPostCode, endBeneficiaryTownName, endBeneficiaryCountry);
		}

		private IsBankAccount GetCreditorAccountForBankPaymentWithPostalAccount()
		{
			var endBeneficiaryAccountNumber = this.Opae22Part.EndBeneficiaryAccountNumber;

			return Builder.GetIsBankAccount(endBeneficiaryAccountNumber);
		}

		private PostalAccount GetCreditorAccountForPostalPayment()
		{
			var beneficiaryAccountNumber = this.Opae22Part.BeneficiaryAccountNumber;

			return Builder.GetPostalAccount(beneficiaryAccountNumber);
		}

		private DomesticIsBankFinancialInstitution GetCreditorFinancialInstitutionForBankPaymentWithPostalAccount()
		{
			var beneficiaryName          = this.Opae22Part.BeneficiaryName;
			var beneficiaryAccountNumber = this.Opae22Part.BeneficiaryAccountNumber;

			// These are the same beneficiary fields that the postal path uses for the creditor and
			// its account; here they describe the bank.
			return Builder.GetDomesticIsBankFinancialInstitution(beneficiaryName, beneficiaryAccountNumber);
		}

		private Communication GetCommunication()
		{
			var communicationLines = this.Opae22Part.CommunicationLines;

			// The communication lines are materialised into a list before being handed to the
			// builder.
			return Builder.GetCommunication (communicationLines.ToList());
		}

		private SwissFrancOrEuroAmount GetAmount()
		{
			var amount   = this.Opae22Part.Amount;
			var currency = this.Opae22Part.Currency;

			// The record's currency code is passed with the amount to the Swiss franc amount
			// builder.
			return Builder.GetSwissFrancAmount (amount, currency);
		}


		/// <summary>
		/// Set once in the constructor and never null after it.
		/// </summary>
		private readonly Opae22Part opae22Part;
	}
}
