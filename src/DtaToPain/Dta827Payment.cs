/*
 * Turns one DTA 827 record and its file header into a credit-transfer Payment. GetPayment first
 * classifies the record by which fields are filled in, then calls one of three builders. Each
 * builder gathers the debtor, creditor, account, institution, amount, reference, date and
 * communication. It does this through small getters that read Dta827Part or the header and pass
 * the raw strings to Builder. The header supplies the beneficiary clearing number, the ordering
 * party's clearing number and the execution date, and the record supplies everything else.
 */
using Quanotra.Common.Support.Extensions;
using Quanotra.Pain.Converter.Tools;
using Quanotra.Pain.Generator.CreditTransfer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Pain.Converter.DtaToPain
{
	internal sealed class Dta827Payment
		: DtaPayment
	{

		private enum PaymentType
		{
			BankPayment, // Transfer to a bank account
			PostalPayment, // Transfer to a postal account
			PostalOrder, // Money order to a postal account
			BankPaymentWithPostalAccount, // Transfer to a bank account and information about the postal account
		}


		readonly Dta827Part					dta827Part;


		public Dta827Payment(DtaHeaderPart dtaHeaderPart, Dta827Part dta827Part)
			: base (dtaHeaderPart)
		{
			// A null record is rejected here, so every getter below can read dta827Part without
			// its own check.
			dta827Part.ThrowIfNull ("dta827Part");

			this.dta827Part = dta827Part;
		}


		public Dta827Part Dta827Part
		{
			get
			{
				return this.dta827Part;
			}
		}


		public override Payment GetPayment()
		{
			// The classified type decides which builder runs. PostalOrder has no case here, so a
			// record classified that way reaches the default branch and throws
			// NotSupportedException.
			switch (this.GetPaymentType ())
			{
				case PaymentType.BankPayment:

					return GetBankPayment ();

				case PaymentType.BankPaymentWithPostalAccount:

					return GetBankPaymentWithPostalAccount ();

				case PaymentType.PostalPayment:

					return GetPostalPayment ();

				default:

					throw new NotSupportedException ();
			}
		}


		/// <summary>
		/// The order of the tests matters. A beneficiary clearing number in the header wins even if
		/// an end beneficiary account is also present. Only when neither is set does the
		/// beneficiary account decide the type: null or empty gives a postal order, and anything
		/// else gives a postal payment.
		/// </summary>
		private PaymentType GetPaymentType()
		{
			bool hasBankClearingNumber			= this.DtaHeaderPart.BeneficiaryBankClearingNumber != null;
			// Only null counts as absent for the end beneficiary account, whereas for the
			// beneficiary account below an empty string also counts as absent.
			bool hasEndBenificiaryAccountNumber	= this.Dta827Part.EndBeneficiaryAccountNumber != null;
			bool noBenificiaryAccountNumber		= string.IsNullOrEmpty (this.Dta827Part.BeneficiaryAccountNumber);


			if (hasBankClearingNumber)
			{
				return PaymentType.BankPayment;
			}
			else if (hasEndBenificiaryAccountNumber)
			{
				return PaymentType.BankPaymentWithPostalAccount;
			}
			else
			{
				if (noBenificiaryAccountNumber)
				{
					return PaymentType.PostalOrder;
				}

				return PaymentType.PostalPayment;
			}
		}


		private BankIsPayment GetBankPayment()
		{
			Debtor debtor									= this.GetDebtor ();
			Creditor creditor								= this.GetCreditor ();
			IsBankAccount creditorAccount					= this.GetCreditorAccountForBankPayment ();
			DomesticIsBankFinancialInstitution creditorFi	= this.GetCreditorFinancialInstitutionForBankPayment ();
			Communication communication						= this.GetCommunication ();

			return new BankIsPayment (debtor, creditor, creditorAccount, creditorFi, this.GetAmount (), this.GetEndToEndIdentification (), this.GetRequestedExecutionDate (), communication, this.GetPaymentPurpose ());
		}
		
		
		/// <summary>
		/// The creditor and the account are those of the end beneficiary, while the beneficiary's
		/// own fields are used to describe the bank that holds that account.
		/// </summary>
		private BankIsPayment GetBankPaymentWithPostalAccount()
		{
			Debtor debtor									= this.GetDebtor ();
			Creditor creditor								= this.GetCreditorForBankPaymentWithPostalAccount ();
			IsBankAccount creditorAccount					= this.GetCreditorAccountForBankPaymentWithPostalAccount ();
			DomesticIsBankFinancialInstitution creditorFi	= this.GetCreditorFinancialInstitutionForBankPaymentWithPostalAccount ();
			Communication communication						= this.GetCommunication ();

			return new BankIsPayment (debtor, creditor, creditorAccount, creditorFi, this.GetAmount (), this.GetEndToEndIdentification (), this.GetRequestedExecutionDate (), communication, this.GetPaymentPurpose ());
		}
		
		private PostalIsPayment GetPostalPayment()
		{
			Debtor debtor					= this.GetDebtor ();
			Creditor creditor				= this.GetCreditor ();
			PostalAccount creditorAccount	= this.GetCreditorAccountForPostalPayment ();
			Communication communication		= this.GetCommunication ();

			return new PostalIsPayment (debtor, creditor, creditorAccount, this.GetAmount (), this.GetEndToEndIdentification (), this.GetRequestedExecutionDate (), communication, this.GetPaymentPurpose ());
		}


		private Debtor GetDebtor()
		{
			// The first line of the ordering party address is passed as the debtor's account.
			// First throws InvalidOperationException if the address has no lines.
			string ibanOrOtherAccount						= this.Dta827Part.OrderingPartyAddress.First ();
			string accountToBeDebited						= this.Dta827Part.AccountToBeDebited;
			string orderingPartyBankClearingNumber			= this.DtaHeaderPart.OrderingPartyBankClearingNumber;

			return Builder.GetDebtor (ibanOrOtherAccount, accountToBeDebited, orderingPartyBankClearingNumber);
		}


		private Creditor GetCreditor()
		{
			// The address is listed once so that First and Skip work on the same lines: line one
			// is the name and the rest are address lines. An empty address makes First throw.
			var beneficiaryAddress							= this.Dta827Part.BeneficiaryAddress.ToList ();
			string name										= beneficiaryAddress.First ();
			IEnumerable<string> addressLines				= beneficiaryAddress.Skip (1);

			return Builder.GetCreditor (name, addressLines);
		}


		private Creditor GetCreditorForBankPaymentWithPostalAccount()
		{
			// The same name and address split as GetCreditor, but taken from the end beneficiary
			// address.
			var endBeneficiaryAddress						= this.Dta827Part.EndBeneficiaryAddress.ToList ();
			string name										= endBeneficiaryAddress.First ();
			IEnumerable<string> addressLines				= endBeneficiaryAddress.Skip (1);

			return Builder.GetCreditor (name, addressLines);
		}


		private IsBankAccount GetCreditorAccountForBankPayment()
		{
			string ibanOrOtherAccount						= this.Dta827Part.BeneficiaryAccountNumber;

			return Builder.GetIsBankAccount (ibanOrOtherAccount);
		}


		private IsBankAccount GetCreditorAccountForBankPaymentWithPostalAccount()
		{
			string ibanOrOtherAccount						= this.Dta827Part.EndBeneficiaryAccountNumber;

			return Builder.GetIsBankAccount (ibanOrOtherAccount);
		}


		private PostalAccount GetCreditorAccountForPostalPayment()
		{
			string ibanOrOtherAccount						= this.Dta827Part.BeneficiaryAccountNumber;

			return Builder.GetPostalAccount (ibanOrOtherAccount);
		}


		private DomesticIsBankFinancialInstitution GetCreditorFinancialInstitutionForBankPayment()
		{
			string bankClearingNumber						= this.DtaHeaderPart.BeneficiaryBankClearingNumber;

			return Builder.GetDomesticIsBankFinancialInstitution (bankClearingNumber);
		}
		private DomesticIsBankFinancialInstitution GetCreditorFinancialInstitutionForBankPaymentWithPostalAccount()
		{
			// For this payment type the first beneficiary address line is passed as the bank
			// clearing number, together with the beneficiary account number.
			string bankClearingNumber						= this.Dta827Part.BeneficiaryAddress.First ();
			string benificiaryAccount						= this.Dta827Part.BeneficiaryAccountNumber;

			return Builder.GetDomesticIsBankFinancialInstitution (bankClearingNumber, benificiaryAccount);
		}


		private Communication GetCommunication()
		{
			IEnumerable<string> paymentPurpose				= this.Dta827Part.PaymentReason;

			// ToList hands Builder a materialized list, so the reason lines are enumerated once
			// here.
			return Builder.GetCommunication (paymentPurpose.ToList ());

		}


		private SwissFrancOrEuroAmount GetAmount()
		{
			decimal value									= this.Dta827Part.PaymentAmountValue;
			string currency									= this.Dta827Part.PaymentAmountCurrency;

			// The currency is passed on as read. The value and currency become the
			// SwissFrancOrEuroAmount that both the bank and the postal payment constructors take.
			return Builder.GetSwissFrancAmount (value, currency);
		}
		
		
		private Generator.Tools.Date GetRequestedExecutionDate()
		{
			// For 827 the execution date comes from the header's requested processing date, not
			// from the record.
			var date										= this.DtaHeaderPart.RequestedProcessingDate;
			return Builder.GetRequestedExecutionDate (date);
		}


		private Generator.Tools.SwiftString1To35 GetEndToEndIdentification()
		{
			// The record's reference number becomes the end-to-end identification of the payment.
			string value									= this.Dta827Part.ReferenceNumber;
			return Builder.GetEndToEndIdentification (value);
		}


	}
}
