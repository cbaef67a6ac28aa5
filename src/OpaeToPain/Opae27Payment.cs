/*
 * Turns one type-27 record into a DomesticPayment. Creditor, domestic account, financial
 * institution, communication and amount come from the Opae27Part. The debtor account, execution
 * date, end-to-end identification and purpose come from the header part through the base class.
 * The main decision is how to identify the creditor's financial institution: it tries a BIC, then
 * a bank code, then the bank code inside an IBAN, and throws if none is available.
 */
namespace Quanotra.Pain.Converter.OpaeToPain
{
	using Quanotra.Common.Support.Extensions;
	using Quanotra.Pain.Generator.CreditTransfer;
	using Quanotra.Pain.Generator.Tools;
	using System;
	using System.Linq;
	using Builder = Tools.Builder;
	using Converter = Tools.Converter;

	internal sealed class Opae27Payment : OpaePayment
	{
		public Opae27Payment(OpaeHeaderPart header, Opae27Part opae27Part, bool isCresusSalary)
			: base (header, isCresusSalary)
		{
			ExceptionThrower.ThrowIfNull (opae27Part, "opae27Part");

			this.opae27Part = opae27Part;
		}


		private Opae27Part Opae27Part
		{
			get
			{
				return this.opae27Part;
			}
		}


		public override Payment GetPayment()
		{
			var debtor = this.GetDebtor();
			var creditor = this.GetCreditor();
			var creditorAccount = this.GetCreditorAccount();
			var creditorFI = this.GetCreditorFinancialInstitution();
			var communication = this.GetCommunication();

			return new DomesticPayment(debtor: debtor,
				                       creditor: creditor,
				                       creditorAccount: creditorAccount,
				                       creditorFinancialInstitution: creditorFI,
									   amount: this.GetAmount(),
									   endToEndIdentification: this.GetEndToEndIdentification(),
									   requestedExecutionDate: this.GetRequestedExecutionDate(),
									   communication: communication,
				                       paymentPurpose: this.GetPaymentPurpose());
		}


		private Debtor GetDebtor()
		{
			var orderingPartyName          = this.Opae27Part.OrderingPartyName;
			var orderingPartyAccountNumber = this.Header.OrderingPartyAccountNumber;

			return Builder.GetPostalDebtor(orderingPartyName, orderingPartyAccountNumber);
		}

		private Creditor GetCreditor()
		{
			var beneficiaryName     = this.Opae27Part.BeneficiaryName;
			var beneficiaryPostCode = this.Opae27Part.BeneficiaryPostCode;	
			var beneficiaryTownName = this.Opae27Part.BeneficiaryTownName;
			var beneficiaryCountry  = "CH";

			return Builder.GetCreditor(beneficiaryName, beneficiaryPostCode, beneficiaryTownName, beneficiaryCountry);
		}

		/// <summary>
		/// The trimmed account number is also tested as an IBAN in GetCreditorFinancialInstitution
		/// when no institution number is given.
		/// </summary>
		private DomesticAccount GetCreditorAccount()
		{
			var beneficiaryAccountNumber = this.Opae27Part.BeneficiaryAccountNumber;

			return Builder.GetDomesticAccount(beneficiaryAccountNumber);
		}

		private DomesticFinancialInstitution GetCreditorFinancialInstitution()
		{
			var beneficiaryFiNumber      = this.Opae27Part.BeneficiaryFinancialInstitutionNumber;
			var beneficiaryAccountNumber = this.Opae27Part.BeneficiaryAccountNumber;

			// The length decides between BIC and bank code. Eight or more characters are taken as
			// a BIC; shorter non-blank values go to the bank code branch. When the field starts
			// with two spaces the part returns at most six characters, so that form always lands
			// in the bank code branch.
			var useBic = beneficiaryFiNumber.Length >= 8;

			if (useBic)
				return Builder.GetDomesticFinancialInstitutionBic (beneficiaryFiNumber);

			if (!Converter.IsNullOrWhiteSpace (beneficiaryFiNumber))
				return Builder.GetDomesticFinancialInstitutionBankCode (beneficiaryFiNumber);

			if (IbanChecker.IsIban (beneficiaryAccountNumber)) // Financial institution is unknown (filled with spaces). Use IBAN account bank code element.
			{
				// Only reached when the institution field is blank; the bank code is then taken
				// out of the IBAN account number itself.
				var bankCode2 = Builder.GetBankCodeFromIban (beneficiaryAccountNumber);
				return Builder.GetDomesticFinancialInstitutionBankCode (bankCode2);
			}

			// Reached when the institution field is blank and the account number is not an IBAN,
			// so GetPayment throws and no payment is built for this record.
			throw new FormatException ("Invalid financial institution number");
		}

		private Communication GetCommunication()
		{
			var communicationLines = this.Opae27Part.CommunicationLines;

			return Builder.GetCommunication (communicationLines.ToList());
		}

		private SwissFrancOrEuroAmount GetAmount()
		{
			var amount   = this.Opae27Part.Amount;
			var currency = this.Opae27Part.Currency;

			// Unlike the other record types, this record uses the amount builder that accepts
			// euros as well as Swiss francs.
			return Builder.GetSwissFrancOrEuroAmount (amount, currency);
		}


		private readonly Opae27Part opae27Part;
	}
}
