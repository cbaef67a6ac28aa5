/*
 * Turns one type-37 record into an InternationalPayment. Creditor, international account,
 * financial institution, charge bearer, communication and amount come from the Opae37Part. The
 * debtor combines the part's ordering party name with the header's account number. Execution date,
 * end-to-end identification and purpose come from the header through the base class.
 */
namespace Quanotra.Pain.Converter.OpaeToPain
{
	using Quanotra.Common.Support.Extensions;
	using Quanotra.Pain.Generator.CreditTransfer;
	using Quanotra.Pain.Generator.Tools;
	using System.Linq;
	using Builder = Tools.Builder;

	internal sealed class Opae37Payment : OpaePayment
	{
		public Opae37Payment(OpaeHeaderPart header, Opae37Part opae37Part, bool isCresusSalary)
			: base (header, isCresusSalary)
		{
			ExceptionThrower.ThrowIfNull (opae37Part, "opae37Part");

			this.opae37Part = opae37Part;
		}


		private Opae37Part Opae37Part
		{
			get
			{
				return this.opae37Part;
			}
		}


		public override Payment GetPayment()
		{
			var debtor = this.GetDebtor();
			var creditor = this.GetCreditor();
			var creditorAccount = this.GetCreditorAccount();
			var creditorFI = this.GetCreditorFinancialInstitution();
			var communication = this.GetCommunication();

			return new InternationalPayment(debtor: debtor,
				                            creditor: creditor,
				                            creditorAccount: creditorAccount,
				                            creditorFinancialInstitution: creditorFI,
				                            chargeBearer: this.GetChargeBearer(),
									        amount: this.GetAmount(),
									        endToEndIdentification: this.GetEndToEndIdentification(),
									        requestedExecutionDate: this.GetRequestedExecutionDate(),
									        communication: communication,
				                            paymentPurpose: this.GetPaymentPurpose());
		}


		private Debtor GetDebtor()
		{
			var orderingPartyName          = this.Opae37Part.OrderingPartyName;
			var orderingPartyAccountNumber = this.Header.OrderingPartyAccountNumber;

			return Builder.GetPostalDebtor(orderingPartyName, orderingPartyAccountNumber);
		}

		private Creditor GetCreditor()
		{
			var beneficiaryName     = this.Opae37Part.BeneficiaryName;
			var beneficiaryPostCode = this.Opae37Part.BeneficiaryPostCode;	
			var beneficiaryTownName = this.Opae37Part.BeneficiaryTownName;
			// The country is read from the record instead of being fixed to CH.
			var beneficiaryCountry  = this.Opae37Part.BeneficiaryCountry;

			return Builder.GetCreditor(beneficiaryName, beneficiaryPostCode, beneficiaryTownName, beneficiaryCountry);
		}

		private InternationalAccount GetCreditorAccount()
		{
			var beneficiaryAccountNumber = this.Opae37Part.BeneficiaryAccountNumber;

			return Builder.GetInternationalAccount (beneficiaryAccountNumber);
		}

		private InternationalFinancialInstitution GetCreditorFinancialInstitution()
		{
			var beneficiaryFiSwift       = this.Opae37Part.BeneficiaryFinancialInstitutionSwift;
			// The bank is identified by BIC when the SWIFT field holds anything but spaces.
			// Otherwise its name, post code and town are used, and the country passed for the bank
			// is the beneficiary's country.
			var isBicProvided            = !Tools.Converter.IsNullOrWhiteSpace (beneficiaryFiSwift);

			if (isBicProvided)
			{
				return Builder.GetInternationalFinancialInstitution (beneficiaryFiSwift);
			}
			else
			{
				var beneficiaryFiName        = this.Opae37Part.BeneficiaryFinancialInstitutionName;
				var beneficiaryFiPostCode    = this.Opae37Part.BeneficiaryFinancialInstitutionPostCode;	
				var beneficiaryFiTownName    = this.Opae37Part.BeneficiaryFinancialInstitutionTownName;
				var beneficiaryFiCountry     = this.Opae37Part.BeneficiaryCountry;

				return Builder.GetInternationalFinancialInstitution(beneficiaryFiName, beneficiaryFiPostCode, beneficiaryFiTownName, beneficiaryFiCountry);
			}
		}

		private Communication GetCommunication()
		{
			var communicationLines = this.Opae37Part.CommunicationLines;

			// The communication lines are materialised into a list before being handed to the
			// builder.
			return Builder.GetCommunication (communicationLines.ToList());
		}

		/// <summary>
		/// Only the exact codes "OUR" and "BEN" are mapped. Any other value, including a blank one,
		/// falls back to Shared.
		/// </summary>
		private RestrictedChargeBearer GetChargeBearer()
		{
			switch (this.Opae37Part.Charges)
			{
				case "OUR":
					return RestrictedChargeBearer.DebtorPays;

				case "BEN":
					return RestrictedChargeBearer.BeneficiaryPays;

				default:
					return RestrictedChargeBearer.Shared;
			}
		}

		private Amount GetAmount()
		{
			var amount   = this.Opae37Part.Amount;
			var currency = this.Opae37Part.Currency;

			// Amount and currency code go to the general amount builder, not the Swiss franc or
			// euro builders used by the other record types.
			return Builder.GetAmount (amount, currency);
		}


		/// <summary>
		/// Set once in the constructor and never null after it.
		/// </summary>
		private readonly Opae37Part opae37Part;
	}
}
