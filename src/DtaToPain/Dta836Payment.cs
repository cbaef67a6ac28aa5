/*
 * Converts a parsed record and its header into one of three payment kinds. GetPayment routes first
 * on the beneficiary IBAN prefix and then, for domestic IBANs, on the currency. LI or CH with CHF
 * or EUR gives a DomesticPayment, LI or CH with any other currency gives a
 * DomesticForeignCurrencyPayment, and any other prefix gives an InternationalPayment. Each branch
 * assembles debtor, creditor, account, institution, amount, ids and date through private helpers,
 * which read Dta836Part or DtaHeaderPart fields and pass them to Builder.
 */
using System;
using Quanotra.Common.Support.Extensions;
using Quanotra.Pain.Converter.Tools;
using Quanotra.Pain.Generator.CreditTransfer;
using System.Linq;

namespace Quanotra.Pain.Converter.DtaToPain
{
	internal sealed class Dta836Payment : DtaPayment
	{
        private readonly Dta836Part dta836Part;

        public Dta836Payment(DtaHeaderPart dtaHeaderPart, Dta836Part dta836Part) : base(dtaHeaderPart)
        {
            ExceptionThrower.ThrowIfNull(dta836Part, "dta836Part");
            
            this.dta836Part = dta836Part;
        }
        
        public Dta836Part Dta836Part
        {
            get
            {
                return this.dta836Part;
            }
        }

        public override Payment GetPayment()
		{
			var isDomesticPayment = this.IsDomesticPayment();
			
			if (isDomesticPayment)
			{
				return this.GetDomesticPayment();
			}
			else
			{
				return this.GetForeignPayment();
			}
		}

        private bool IsDomesticPayment()
        {
            var beneficiaryIban = this.Dta836Part.BeneficiaryIban;
            // The check is ordinal and case-sensitive, so only uppercase LI or CH prefixes count
            // as domestic; an IBAN starting li or DE goes to the foreign route.
            var isLiechtenstein = beneficiaryIban.StartsWith("LI", StringComparison.Ordinal);
            var isSwitzerland = beneficiaryIban.StartsWith("CH", StringComparison.Ordinal);

            var isDomesticPayment = isLiechtenstein || isSwitzerland;

            return isDomesticPayment;
        }

        private Payment GetDomesticPayment()
        {
            // This is reached only for LI or CH IBANs, so the currency split applies to domestic
            // payments alone.
            var isSwissFrancOrEuroPayment = this.IsSwissFrancOrEuroPayment();

            if (isSwissFrancOrEuroPayment)
            {
                return this.GetDomesticPaymentChfOrEuro();
            }
            else
            {
                return this.GetDomesticForeignCurrencyPayment();
            }
        }

        private bool IsSwissFrancOrEuroPayment()
        {
            var currency = this.Dta836Part.PaymentAmountCurrency;
            
            // Uses exact ordinal string equality, so only CHF and EUR written exactly this way
            // match.
            var isSwissFranc = currency == "CHF";
            var isEuro = currency == "EUR";

            var isSwissFrancOrEuroPayment = isSwissFranc || isEuro;

            return isSwissFrancOrEuroPayment;
        }

        private DomesticPayment GetDomesticPaymentChfOrEuro()
        {
            var debtor = this.GetDebtor();
            var creditor = this.GetCreditor();
            // The cast relies on Builder.GetIbanAccount returning a DomesticAccount for an LI or
            // CH IBAN; any other subtype throws InvalidCastException here.
            var creditorAccount = (DomesticAccount)this.GetCreditorAccount();
            var creditorFinancialInstitution = this.GetCreditorDomesticFinancialInstitution();
            
            var communication = this.GetCommunication();

            return new DomesticPayment(
                debtor,
                creditor,
                creditorAccount,
                creditorFinancialInstitution,
                this.GetSwissFrancOrEuroAmount(),
                this.GetEndToEndIdentification(),
                this.GetRequestedExecutionDate(),
                communication,
                this.GetPaymentPurpose());
        }

        /// <summary>
        /// Differs from the CHF or EUR case by adding a charge bearer, using a ForeignAmount and
        /// choosing the institution through the foreign-currency variant.
        /// </summary>
        private DomesticForeignCurrencyPayment GetDomesticForeignCurrencyPayment()
        {
            var debtor = this.GetDebtor();
            var creditor = this.GetCreditor();
            var creditorAccount = (DomesticAccount)this.GetCreditorAccount();
            var creditorFinancialInstitution = this.GetCreditorDomesticForeignCurrencyFinancialInstitution();
            var communication = this.GetCommunication();

            return new DomesticForeignCurrencyPayment(
                debtor,
                creditor,
                creditorAccount,
                creditorFinancialInstitution,
                this.GetChargeBearer(),
                this.GetForeignAmount(),
                this.GetEndToEndIdentification(),
                this.GetRequestedExecutionDate(),
                communication,
                this.GetPaymentPurpose());
        }

        private Payment GetForeignPayment()
        {
            var debtor = this.GetDebtor();
            var creditor = this.GetCreditor();
            // Follows the same cast rule as the domestic branches, here expecting an
            // InternationalAccount for an IBAN that is neither LI nor CH.
            var creditorAccount = (InternationalAccount)this.GetCreditorAccount();
            var creditorFinancialInstitution = this.GetCreditorInternationalFinancialInstitution();
            var communication = this.GetCommunication();

            return new InternationalPayment(
                debtor,
                creditor,
                creditorAccount,
                creditorFinancialInstitution,
                this.GetChargeBearer(),
                this.GetAmount(),
                this.GetEndToEndIdentification(),
                this.GetRequestedExecutionDate(),
                communication,
                this.GetPaymentPurpose());
        }

        private Debtor GetDebtor()
        {
            // Only the first ordering-party line is passed on. An empty sequence makes First throw
            // InvalidOperationException.
            var address = this.Dta836Part.OrderingPartyAddress.First();
            var account = this.Dta836Part.AccountToBeDebited;
            var bankClearingNumber = this.DtaHeaderPart.OrderingPartyBankClearingNumber;
            
            return Builder.GetDebtor(address, account, bankClearingNumber);
        }

        private Creditor GetCreditor()
        {
            // The lines are materialised once, so First and Skip read the same lines. The first
            // line goes to Builder apart from the rest: for example, lines L1, L2, L3 split into
            // L1 and the pair L2, L3.
            var list = this.Dta836Part.Beneficiary.ToList();

            var first = list.First();
            var rest = list.Skip(1);

            return Builder.GetCreditor(first, rest);
        }

        private IbanAccount GetCreditorAccount()
        {
            var iban = this.Dta836Part.BeneficiaryIban;
            
            return Builder.GetIbanAccount(iban);
        }

        private DomesticFinancialInstitution GetCreditorDomesticFinancialInstitution()
        {
            var institutionType = this.Dta836Part.BeneficiaryInstitutionType;
            
            // Type A takes the first institution line as a BIC. Type D ignores the institution
            // lines and derives a bank code from the beneficiary IBAN. Any other type code reaches
            // the NotImplementedException below.
            switch (institutionType)
            {
                case "A":
                    var bic = this.Dta836Part.BeneficiaryInstitution.First();
                    return Builder.GetDomesticFinancialInstitutionBic(bic);
                case "D":
                    var iban = this.Dta836Part.BeneficiaryIban;
                    var bankCode = Builder.GetBankCodeFromIban(iban);
                    return Builder.GetDomesticFinancialInstitutionBankCode(bankCode);
            }

            throw new NotImplementedException();
        }

        private DomesticForeignCurrencyFinancialInstitution GetCreditorDomesticForeignCurrencyFinancialInstitution()
        {
            var institutionType = this.Dta836Part.BeneficiaryInstitutionType;
            
            switch (institutionType)
            {
                case "A":
                    var bic = this.Dta836Part.BeneficiaryInstitution.First();
                    return Builder.GetDomesticForeignCurrencyFinancialInstitution(bic);
                // Type D here uses both the bank code derived from the IBAN and the institution
                // lines, with the first line passed apart from the rest.
                case "D":
                    var iban = this.Dta836Part.BeneficiaryIban;
                    var bankCode = Builder.GetBankCodeFromIban(iban);
                    var list = this.Dta836Part.BeneficiaryInstitution.ToList();
                    var first = list.First();
                    var rest = list.Skip(1);
                    return Builder.GetDomesticForeignCurrencyFinancialInstitution(bankCode, first, rest);
            }

            throw new NotImplementedException();
        }

        private InternationalFinancialInstitution GetCreditorInternationalFinancialInstitution()
        {
            var institutionType = this.Dta836Part.BeneficiaryInstitutionType;
            
            switch (institutionType)
            {
                case "A":
                    // Single, unlike First in the domestic cases, throws InvalidOperationException
                    // unless the sequence holds exactly one element.
                    var bic = this.Dta836Part.BeneficiaryInstitution.Single();
                    return Builder.GetInternationalFinancialInstitution(bic);
                // Type D derives no bank code from the IBAN here; the institution lines alone
                // describe the bank, with the first line passed apart from the rest.
                case "D":
                    var list = this.Dta836Part.BeneficiaryInstitution.ToList();
                    var first = list.First();
                    var rest = list.Skip(1);
                    return Builder.GetInternationalFinancialInstitution(first, rest);
            }

            throw new NotImplementedException();
        }

        private Communication GetCommunication()
        {
            var purpose = this.Dta836Part.Purpose.ToList();
            return Builder.GetCommunication(purpose);
        }

        private RestrictedChargeBearer GetChargeBearer()
        {
            var charges = this.Dta836Part.Charges;
            
            // Maps the one-char charges code: 0 means the debtor pays, 1 the beneficiary pays and
            // 2 the charges are shared. Any other value, including a blank, throws
            // NotImplementedException.
            switch (charges)
            {
                case "0":
                    return RestrictedChargeBearer.DebtorPays;
                case "1":
                    return RestrictedChargeBearer.BeneficiaryPays;
                case "2":
                    return RestrictedChargeBearer.Shared;
            }

            throw new NotImplementedException();
        }

        private SwissFrancOrEuroAmount GetSwissFrancOrEuroAmount()
        {
            var value = this.Dta836Part.PaymentAmountValue;
            var currency = this.Dta836Part.PaymentAmountCurrency;
            
            return Builder.GetSwissFrancOrEuroAmount(value, currency);
        }

        private ForeignAmount GetForeignAmount()
        {
            var value = this.Dta836Part.PaymentAmountValue;
            var currency = this.Dta836Part.PaymentAmountCurrency;

            return Builder.GetForeignAmount(value, currency);
        }

        private Amount GetAmount()
        {
            var value = this.Dta836Part.PaymentAmountValue;
            var currency = this.Dta836Part.PaymentAmountCurrency;

            return Builder.GetAmount(value, currency);
        }

        private Generator.Tools.SwiftString1To35 GetEndToEndIdentification()
        {
            var isInvoicePurpose = this.Dta836Part.PurposeType == "I";
            string reference;
            
            if (isInvoicePurpose)
            {
                reference = this.Dta836Part.Purpose.Single();
            }
            else
            {
                reference = this.Dta836Part.ReferenceNumber;
            }
            
            return Builder.GetEndToEndIdentification(reference);
        }

        private Generator.Tools.Date GetRequestedExecutionDate()
        {
            // The execution date comes from PaymentAmountDate of the record part, not from the
            // header as in Dta826Payment.
            var date = this.Dta836Part.PaymentAmountDate;

            return Builder.GetRequestedExecutionDate(date);
        }
	}
}
