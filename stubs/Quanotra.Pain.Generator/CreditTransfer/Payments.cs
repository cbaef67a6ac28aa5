// Replacement for the maker's library Quanotra.Pain.Generator, which cannot be had: written from
// this program's calls, with only the members that it calls.
using Quanotra.Pain.Generator.Tools;
using System.Xml.Linq;

namespace Quanotra.Pain.Generator.CreditTransfer
{
    /// <summary>
    /// Who bears the charges of a payment.
    /// </summary>
    public enum RestrictedChargeBearer
    {
        DebtorPays,
        BeneficiaryPays,
        Shared,
    }

    /// <summary>
    /// The category purpose of a payment.
    /// </summary>
    public enum PaymentPurpose
    {
        SalaryPayment,
    }

    /// <summary>
    /// Unstructured remittance information.
    /// </summary>
    public sealed class Communication : MessagePart
    {
        private readonly ExtendedSwiftString1To140 text;

        public Communication(ExtendedSwiftString1To140 text)
        {
            this.text = text;
        }

        internal override object ToXml()
        {
            return new XElement("Ustrd", this.text);
        }
    }

    /// <summary>
    /// The reference number of an ISR, given as structured remittance information.
    /// </summary>
    public sealed class IsrReferenceNumber : MessagePart
    {
        private readonly SwiftString1To35 reference;

        public IsrReferenceNumber(SwiftString1To35 reference)
        {
            this.reference = reference;
        }

        internal override object ToXml()
        {
            return new XElement("Strd", new XElement("CdtrRefInf", new XElement("Ref", this.reference)));
        }
    }

    /// <summary>
    /// One credit transfer; its kind decides its local instrument, its institution and its
    /// charges.
    /// </summary>
    public abstract class Payment
    {
        private readonly string localInstrument;
        private readonly Creditor creditor;
        private readonly MessagePart creditorAccount;
        private readonly FinancialInstitution creditorFinancialInstitution;
        private readonly RestrictedChargeBearer? chargeBearer;
        private readonly SwiftString1To35 endToEndIdentification;
        private readonly MessagePart remittanceInformation;
        private readonly PaymentPurpose? paymentPurpose;

        internal Payment(string localInstrument, Debtor debtor, Creditor creditor, MessagePart creditorAccount,
            FinancialInstitution creditorFinancialInstitution, RestrictedChargeBearer? chargeBearer, Amount amount,
            SwiftString1To35 endToEndIdentification, Date requestedExecutionDate, MessagePart remittanceInformation,
            PaymentPurpose? paymentPurpose)
        {
            this.localInstrument = localInstrument;
            this.Debtor = debtor;
            this.creditor = creditor;
            this.creditorAccount = creditorAccount;
            this.creditorFinancialInstitution = creditorFinancialInstitution;
            this.chargeBearer = chargeBearer;
            this.Amount = amount;
            this.endToEndIdentification = endToEndIdentification;
            this.RequestedExecutionDate = requestedExecutionDate;
            this.remittanceInformation = remittanceInformation;
            this.paymentPurpose = paymentPurpose;
        }

        internal Debtor Debtor
        {
            get;
        }

        internal Amount Amount
        {
            get;
        }

        internal Date RequestedExecutionDate
        {
            get;
        }

        /// <summary>
        /// Payments of the same debtor, requested execution date and kind share this key, and so
        /// one payment information block.
        /// </summary>
        internal string GroupKey
        {
            get
            {
                return string.Concat((object[])this.Debtor.ToXml()) + this.RequestedExecutionDate + this.GetType().Name;
            }
        }

        /// <summary>
        /// The payment's CdtTrfTxInf element.
        /// </summary>
        internal XElement ToXml()
        {
            var paymentTypeInformation = new XElement("PmtTpInf",
                this.localInstrument == null ? null : new XElement("LclInstrm", new XElement("Prtry", this.localInstrument)),
                this.paymentPurpose == PaymentPurpose.SalaryPayment ? new XElement("CtgyPurp", new XElement("Cd", "SALA")) : null);
            var creditorAgent = this.creditorFinancialInstitution == null ? null
                : new XElement("CdtrAgt", new XElement("FinInstnId", this.creditorFinancialInstitution.ToXml()));

            return new XElement("CdtTrfTxInf",
                new XElement("PmtId", new XElement("EndToEndId", this.endToEndIdentification)),
                paymentTypeInformation.HasElements ? paymentTypeInformation : null,
                new XElement("Amt", this.Amount.ToXml()),
                this.chargeBearer == null ? null : new XElement("ChrgBr", Payment.GetChargeBearerCode(this.chargeBearer.Value)),
                creditorAgent,
                this.creditor?.ToXml(),
                new XElement("CdtrAcct", new XElement("Id", this.creditorAccount.ToXml())),
                this.remittanceInformation == null ? null : new XElement("RmtInf", this.remittanceInformation.ToXml()));
        }

        private static string GetChargeBearerCode(RestrictedChargeBearer chargeBearer)
        {
            switch (chargeBearer)
            {
                case RestrictedChargeBearer.DebtorPays:
                    return "DEBT";
                case RestrictedChargeBearer.BeneficiaryPays:
                    return "CRED";
                default:
                    return "SHAR";
            }
        }
    }

    /// <summary>
    /// A payment with an orange inpayment slip (ISR), local instrument CH01.
    /// </summary>
    public sealed class IsrPayment : Payment
    {
        /// <summary>
        /// The creditor and the payment purpose may be null.
        /// </summary>
        public IsrPayment(Debtor debtor, IsrAccount isrAccount, IsrReferenceNumber isrReference,
            SwissFrancOrEuroAmount amount, SwiftString1To35 endToEndIdentification, Date requestedExecutionDate,
            Creditor creditor, PaymentPurpose? paymentPurpose)
            : base("CH01", debtor, creditor, isrAccount, null, null, amount, endToEndIdentification,
                requestedExecutionDate, isrReference, paymentPurpose)
        {
        }
    }

    /// <summary>
    /// A payment with a red inpayment slip to a postal account, local instrument CH02.
    /// </summary>
    public sealed class PostalIsPayment : Payment
    {
        public PostalIsPayment(Debtor debtor, Creditor creditor, PostalAccount creditorAccount,
            SwissFrancOrEuroAmount amount, SwiftString1To35 endToEndIdentification, Date requestedExecutionDate,
            Communication communication, PaymentPurpose? paymentPurpose)
            : base("CH02", debtor, creditor, creditorAccount, null, null, amount, endToEndIdentification,
                requestedExecutionDate, communication, paymentPurpose)
        {
        }
    }

    /// <summary>
    /// A payment with a red inpayment slip to a bank account, local instrument CH03.
    /// </summary>
    public sealed class BankIsPayment : Payment
    {
        public BankIsPayment(Debtor debtor, Creditor creditor, IsBankAccount creditorAccount,
            DomesticIsBankFinancialInstitution creditorFinancialInstitution, SwissFrancOrEuroAmount amount,
            SwiftString1To35 endToEndIdentification, Date requestedExecutionDate, Communication communication,
            PaymentPurpose? paymentPurpose)
            : base("CH03", debtor, creditor, (MessagePart)creditorAccount, creditorFinancialInstitution, null, amount,
                endToEndIdentification, requestedExecutionDate, communication, paymentPurpose)
        {
        }
    }

    /// <summary>
    /// A domestic payment in Swiss francs or euros.
    /// </summary>
    public sealed class DomesticPayment : Payment
    {
        public DomesticPayment(Debtor debtor, Creditor creditor, DomesticAccount creditorAccount,
            DomesticFinancialInstitution creditorFinancialInstitution, SwissFrancOrEuroAmount amount,
            SwiftString1To35 endToEndIdentification, Date requestedExecutionDate, Communication communication,
            PaymentPurpose? paymentPurpose)
            : base(null, debtor, creditor, (MessagePart)creditorAccount, creditorFinancialInstitution, null, amount,
                endToEndIdentification, requestedExecutionDate, communication, paymentPurpose)
        {
        }
    }

    /// <summary>
    /// A domestic payment in another currency than Swiss francs or euros.
    /// </summary>
    public sealed class DomesticForeignCurrencyPayment : Payment
    {
        public DomesticForeignCurrencyPayment(Debtor debtor, Creditor creditor, DomesticAccount creditorAccount,
            DomesticForeignCurrencyFinancialInstitution creditorFinancialInstitution,
            RestrictedChargeBearer chargeBearer, ForeignAmount amount, SwiftString1To35 endToEndIdentification,
            Date requestedExecutionDate, Communication communication, PaymentPurpose? paymentPurpose)
            : base(null, debtor, creditor, (MessagePart)creditorAccount, creditorFinancialInstitution, chargeBearer,
                amount, endToEndIdentification, requestedExecutionDate, communication, paymentPurpose)
        {
        }
    }

    /// <summary>
    /// A payment abroad, in any currency.
    /// </summary>
    public sealed class InternationalPayment : Payment
    {
        public InternationalPayment(Debtor debtor, Creditor creditor, InternationalAccount creditorAccount,
            InternationalFinancialInstitution creditorFinancialInstitution, RestrictedChargeBearer chargeBearer,
            Amount amount, SwiftString1To35 endToEndIdentification, Date requestedExecutionDate,
            Communication communication, PaymentPurpose? paymentPurpose)
            : base(null, debtor, creditor, (MessagePart)creditorAccount, creditorFinancialInstitution, chargeBearer,
                amount, endToEndIdentification, requestedExecutionDate, communication, paymentPurpose)
        {
        }
    }
}
