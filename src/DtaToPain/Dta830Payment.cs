/*
 * Builds a credit-transfer Payment from one DTA 830 record and the file header, choosing among
 * three payment kinds. GetPayment branches on the record's domestic flag, and a domestic record
 * splits again on whether its currency is exactly EUR. The result is a domestic euro payment, a
 * domestic foreign-currency payment or an international payment. Each builder gathers its parts
 * through private getters that read Dta830Part fields and pass them to Builder, and the
 * foreign-currency and international kinds also carry a charge bearer. The execution date comes
 * from the record, while the debtor's clearing number still comes from the header.
 */
using Quanotra.Common.Support.Extensions;
using Quanotra.Pain.Converter.Tools;
using Quanotra.Pain.Generator.CreditTransfer;
using System;
using System.Linq;

namespace Quanotra.Pain.Converter.DtaToPain
{
	internal sealed class Dta830Payment
		: DtaPayment
	{

		readonly Dta830Part dta830Part;


		public Dta830Payment(DtaHeaderPart dtaHeaderPart, Dta830Part dta830Part)
			: base (dtaHeaderPart)
		{
			// Null is rejected up front, so every getter can read dta830Part directly.
			dta830Part.ThrowIfNull ("dta830Part");

			this.dta830Part = dta830Part;
		}


		public Dta830Part Dta830Part
		{
			get
			{
				return this.dta830Part;
			}
		}




		public override Payment GetPayment()
		{
			// Only a non-domestic flag leads to an international payment, and the currency is not
			// consulted on that path.
			bool isDomesticPayment = this.IsDomesticPayment ();

			if (isDomesticPayment)
			{
				return this.GetDomesticPayment ();
			}

			return this.GetInternationalPayment ();
		}


		private bool IsDomesticPayment()
		{
			// This flag makes it possible to distinguish between domestic and external transfers.
			// A distinction is made between domestic and outgoing payments:
			// - "0" = the payment can be made in Switzerland = domestic transfer
			// - "1" = payment cannot be made in Switzerland, outside transfer
			return this.Dta830Part.IsDomesticFinancialInstitution;
		}


		private Payment GetDomesticPayment()
		{
			bool isEuroPayment = this.IsEuroPayment ();

			if (isEuroPayment)
			{
				return this.GetDomesticEuroPayment ();
			}

			return this.GetdomesticForeignCurrencyPayment ();
		}


		private bool IsEuroPayment()
		{
			string currency = this.Dta830Part.PaymentAmountCurrency;

			// The comparison is exact and case-sensitive, so only the three letters EUR select the
			// euro path. Any other code, including lower case, takes the foreign-currency path.
			return currency == "EUR";
		}


		private Payment GetDomesticEuroPayment()
		{
			Debtor debtor															= this.GetDebtor ();
			Creditor creditor														= this.GetCreditor ();
			DomesticAccount account													= this.GetCreditorDomesticAccount ();
			DomesticFinancialInstitution financialInstitution						= this.GetCreditorDomesticFinancialInstitution ();
			Communication communication												= this.GetCommunication ();

			// The euro amount is cast to SwissFrancOrEuroAmount for DomesticPayment, whereas the
			// other two kinds take a ForeignAmount or a plain Amount.
			return new DomesticPayment (debtor, creditor, account, financialInstitution, (SwissFrancOrEuroAmount) this.GetEuroAmount (), this.GetEndToEndIdentification (), this.GetRequestedExecutionDate (), communication, this.GetPaymentPurpose ());
		}

		private Payment GetdomesticForeignCurrencyPayment()
		{
			Debtor debtor															= this.GetDebtor ();
			Creditor creditor														= this.GetCreditor ();
			DomesticAccount account													= this.GetCreditorDomesticAccount ();
			DomesticForeignCurrencyFinancialInstitution financialInstitution		= this.GetCreditorDomesticForeignCurrencyFinancialInstitution ();
			Communication communication												= this.GetCommunication ();

			return new DomesticForeignCurrencyPayment (debtor, creditor, account, financialInstitution, this.GetChargeBearer (), this.GetForeignAmount (), this.GetEndToEndIdentification (), this.GetRequestedExecutionDate (), communication, this.GetPaymentPurpose ());
		}

		private Payment GetInternationalPayment()
		{
			Debtor debtor															= this.GetDebtor ();
			Creditor creditor														= this.GetCreditor ();
			InternationalAccount acccount											= this.GetCreditorInternationalAccount ();
			InternationalFinancialInstitution financialInstitution					= this.GetCreditorInternationalFinancialInstitution ();
			Communication communication												= this.GetCommunication ();

			return new InternationalPayment (debtor, creditor, acccount, financialInstitution, this.GetChargeBearer (), this.GetAmount (), this.GetEndToEndIdentification (), this.GetRequestedExecutionDate (), communication, this.GetPaymentPurpose ());

		}


		private Debtor GetDebtor()
		{
			// The first line of the ordering party address goes in as the debtor's account, and an
			// address with no lines makes First throw.
			string ibanOrOtherAccount											= this.Dta830Part.OrderingPartyAddress.First ();
			string accountToBeDebited											= this.Dta830Part.AccountToBeDebited;
			string orderingPartyBankClearingNumber								= this.DtaHeaderPart.OrderingPartyBankClearingNumber;

			return Builder.GetDebtor (ibanOrOtherAccount, accountToBeDebited, orderingPartyBankClearingNumber);
		}


		private Creditor GetCreditor()
		{
			// The address is listed once so that the name (first line) and the remaining address
			// lines come from the same enumeration. An empty address makes First throw.
			var beneficiaryAddress												= this.Dta830Part.BeneficiaryAddress.ToList ();
			string name															= beneficiaryAddress.First ();
			var addressLines													= beneficiaryAddress.Skip (1);

			return Builder.GetCreditor (name, addressLines);
		}



		#region DomesticPayment

		private DomesticAccount GetCreditorDomesticAccount()
		{
			string ibanOrOtherAccount											= this.Dta830Part.BeneficiaryAccountNumber;

			return Builder.GetDomesticAccount (ibanOrOtherAccount);
		}


		private DomesticFinancialInstitution GetCreditorDomesticFinancialInstitution()
		{
			// Institution type A means the first line of institution data is used as a BIC.
			// Otherwise a non-blank institution number is used as a bank code. With neither, no
			// domestic institution can be built and a plain Exception is thrown.
			bool useSwift														= this.Dta830Part.BeneficiaryInstitutionType == "A";
			bool useClearingNumber												= !this.Dta830Part.BeneficiaryInstitutionNumber.IsNullOrWhiteSpace ();


			if (useSwift)
			{
				string swiftNumber												= this.Dta830Part.BeneficiaryInstitutionData.First ();
				return Builder.GetDomesticFinancialInstitutionBic (swiftNumber);
			}
			else if (useClearingNumber)
			{
				string clearingNumber											= this.Dta830Part.BeneficiaryInstitutionNumber;
				return Builder.GetDomesticFinancialInstitutionBankCode (clearingNumber);
			}
			else
			{
				throw new Exception ("Swift or clearing number required");
			}
		}

		#endregion


		#region DomesticForeignCurrencyPayment


		private DomesticForeignCurrencyFinancialInstitution GetCreditorDomesticForeignCurrencyFinancialInstitution()
		{
			// Uses the same type A test as for euro payments, but a missing code is not rejected.
			// The data lines are split into a country (the first line) and the remaining lines,
			// and the institution number is added as a clearing number only when it is not blank.
			bool hasSwift														= this.Dta830Part.BeneficiaryInstitutionType == "A";
			string name;

			if (hasSwift)
			{
				name									= this.Dta830Part.BeneficiaryInstitutionData.First ();
				return Builder.GetDomesticForeignCurrencyFinancialInstitution (name);
			}



			var beneficiaryInstitutionData										= this.Dta830Part.BeneficiaryInstitutionData.ToList ();
			string country														= beneficiaryInstitutionData.First ();
			var institutionData													= beneficiaryInstitutionData.Skip (1);

			string clearingNumber												= this.Dta830Part.BeneficiaryInstitutionNumber;
			bool useClearingNumber												= !clearingNumber.IsNullOrWhiteSpace ();



			if (useClearingNumber)
			{
				return Builder.GetDomesticForeignCurrencyFinancialInstitution (clearingNumber, country, institutionData);
			}

			return Builder.GetDomesticForeignCurrencyFinancialInstitution (country, institutionData);


		}

		#endregion

		#region InternationalPayment

		private InternationalAccount GetCreditorInternationalAccount()
		{
			string ibanOrOtherAccount											= this.Dta830Part.BeneficiaryAccountNumber;

			return Builder.GetInternationalAccount (ibanOrOtherAccount);
		}


		/// <summary>
		/// Follows the foreign-currency variant step for step but builds an international
		/// institution. With type A the first data line is the name. Otherwise the country is the
		/// first line, the remaining lines follow, and the clearing number is added only when it is
		/// not blank.
		/// </summary>
		private InternationalFinancialInstitution GetCreditorInternationalFinancialInstitution()
		{
			bool hasSwift														= this.Dta830Part.BeneficiaryInstitutionType == "A";
			string name;

			if (hasSwift)
			{
				name									= this.Dta830Part.BeneficiaryInstitutionData.First ();
				return Builder.GetInternationalFinancialInstitution (name);
			}



			var beneficiaryInstitutionData										= this.Dta830Part.BeneficiaryInstitutionData.ToList ();
			// If the institution data has no lines, First throws here before any Builder call.
			string country														= beneficiaryInstitutionData.First ();
			var institutionData													= beneficiaryInstitutionData.Skip (1);

			string clearingNumber												= this.Dta830Part.BeneficiaryInstitutionNumber;
			bool useClearingNumber												= !clearingNumber.IsNullOrWhiteSpace ();



			if (useClearingNumber)
			{
				return Builder.GetInternationalFinancialInstitution (clearingNumber, country, institutionData);
			}
				return Builder.GetInternationalFinancialInstitution (country, institutionData);


		}

		#endregion

		#region Common

		private Communication GetCommunication()
		{
			var paymentPurpose													= this.Dta830Part.PaymentReason;

			return Builder.GetCommunication (paymentPurpose.ToList ());
		}


		/// <summary>
		/// Only the first instruction line is read. CHG/OUR makes the debtor pay and CHG/BEN the
		/// beneficiary. Anything else means shared charges, and so does having no line at all,
		/// because FirstOrDefault then yields null and the switch falls to default.
		/// </summary>
		private RestrictedChargeBearer GetChargeBearer()
		{
			var paymentInstructions												= this.Dta830Part.PaymentInstructions;
			string code = paymentInstructions.FirstOrDefault ();

			switch (code)
			{
				case "CHG/OUR":
					return RestrictedChargeBearer.DebtorPays;

				case "CHG/BEN":
					return RestrictedChargeBearer.BeneficiaryPays;

				default:
					return RestrictedChargeBearer.Shared;
			}
		}


		/// <summary>
		/// The three amount getters read the same value and currency and differ only in the Builder
		/// method and result type, one for each payment kind.
		/// </summary>
		private EuroAmount GetEuroAmount()
		{
			decimal value														= this.Dta830Part.PaymentAmountValue;
			string currency														= this.Dta830Part.PaymentAmountCurrency;

			return Builder.GetEuroAmount (value, currency);
			
		}

		private ForeignAmount GetForeignAmount()
		{
			decimal value														= this.Dta830Part.PaymentAmountValue;
			string currency														= this.Dta830Part.PaymentAmountCurrency;

			return Builder.GetForeignAmount (value, currency);

		}
		
		private Amount GetAmount()
		{
			decimal value														= this.Dta830Part.PaymentAmountValue;
			string currency														= this.Dta830Part.PaymentAmountCurrency;

			return Builder.GetAmount (value, currency);
		}

		private Generator.Tools.SwiftString1To35 GetEndToEndIdentification()
		{
			string value														= this.Dta830Part.ReferenceNumber;

			return Builder.GetEndToEndIdentification (value);
		}

		private Generator.Tools.Date GetRequestedExecutionDate()
		{
			// The execution date is the record's own date from block 0, not the header's requested
			// processing date that the 827 conversion uses.
			var date															= this.Dta830Part.PaymentAmountDate;

			return Builder.GetRequestedExecutionDate (date);
		}

		#endregion

	}
}
