// Replacement for the maker's library Quanotra.Pain.Generator, which cannot be had: written from
// this program's calls, with only the members that it calls.
using Quanotra.Pain.Generator.Tools;
using System.Xml.Linq;

namespace Quanotra.Pain.Generator.CreditTransfer
{
    /// <summary>
    /// A financial institution: the children of its FinInstnId element, in the schema's order
    /// (BIC, ClrSysMmbId, Nm, PstlAdr, Othr). Absent parts are left out.
    /// </summary>
    public abstract class FinancialInstitution : MessagePart
    {
        private readonly XElement[] identification;

        /// <summary>
        /// A domestic bank code is written with the Swiss clearing system CHBCC, an international
        /// one without a clearing system.
        /// </summary>
        internal FinancialInstitution(Bic bic = null, ExtendedSwiftString1To35 bankCode = null,
            bool isDomesticBankCode = true, ExtendedSwiftString1To70 name = null, MessagePart address = null,
            PostalAccount postalAccount = null)
        {
            var clearingSystem = isDomesticBankCode ? new XElement("ClrSysId", new XElement("Cd", "CHBCC")) : null;

            this.identification = new[]
            {
                bic == null ? null : new XElement("BIC", bic),
                bankCode == null ? null : new XElement("ClrSysMmbId", clearingSystem, new XElement("MmbId", bankCode)),
                name == null ? null : new XElement("Nm", name),
                address == null ? null : new XElement("PstlAdr", address.ToXml()),
                (XElement)postalAccount?.ToXml(),
            };
        }

        internal override object ToXml()
        {
            return this.identification;
        }
    }

    /// <summary>
    /// A Swiss institution, given by its BIC or its bank code.
    /// </summary>
    public sealed class DomesticFinancialInstitution : FinancialInstitution
    {
        public DomesticFinancialInstitution(Bic bic)
            : base(bic: bic)
        {
        }

        public DomesticFinancialInstitution(ExtendedSwiftString1To35 bankCode)
            : base(bankCode: bankCode)
        {
        }
    }

    /// <summary>
    /// The institution of a bank payment with inpayment slip: its bank code, or its name and postal
    /// account.
    /// </summary>
    public sealed class DomesticIsBankFinancialInstitution : FinancialInstitution
    {
        public DomesticIsBankFinancialInstitution(ExtendedSwiftString1To35 bankCode)
            : base(bankCode: bankCode)
        {
        }

        public DomesticIsBankFinancialInstitution(ExtendedSwiftString1To70 name, PostalAccount postalAccount)
            : base(name: name, postalAccount: postalAccount)
        {
        }
    }

    /// <summary>
    /// The Swiss institution of a payment in a currency other than Swiss francs or euros.
    /// </summary>
    public sealed class DomesticForeignCurrencyFinancialInstitution : FinancialInstitution
    {
        public DomesticForeignCurrencyFinancialInstitution(Bic bic)
            : base(bic: bic)
        {
        }

        public DomesticForeignCurrencyFinancialInstitution(ExtendedSwiftString1To35 bankCode,
            ExtendedSwiftString1To70 name, UnstructuredAddress address)
            : base(bankCode: bankCode, name: name, address: address)
        {
        }

        public DomesticForeignCurrencyFinancialInstitution(ExtendedSwiftString1To70 name, UnstructuredAddress address)
            : base(name: name, address: address)
        {
        }
    }

    /// <summary>
    /// The institution of an international payment.
    /// </summary>
    public sealed class InternationalFinancialInstitution : FinancialInstitution
    {
        public InternationalFinancialInstitution(Bic bic)
            : base(bic: bic)
        {
        }

        public InternationalFinancialInstitution(ExtendedSwiftString1To70 name, UnstructuredAddress address)
            : base(name: name, address: address)
        {
        }

        public InternationalFinancialInstitution(ExtendedSwiftString1To70 name, UnstructuredAddress address,
            ExtendedSwiftString1To35 bankCode)
            : base(bankCode: bankCode, isDomesticBankCode: false, name: name, address: address)
        {
        }

        public InternationalFinancialInstitution(ExtendedSwiftString1To70 name, StructuredAddress address)
            : base(name: name, address: address)
        {
        }
    }
}
