// Replacement for the maker's library Quanotra.Pain.Generator, which cannot be had: written from
// this program's calls, with only the members that it calls.
using Quanotra.Pain.Generator.Tools;
using System.Xml.Linq;

namespace Quanotra.Pain.Generator.CreditTransfer
{
    /// <summary>
    /// The party whose account is debited: its name, account and financial institution.
    /// </summary>
    public sealed class Debtor : MessagePart
    {
        private readonly ExtendedSwiftString1To70 name;
        private readonly MessagePart account;
        private readonly DomesticFinancialInstitution agent;

        public Debtor(ExtendedSwiftString1To70 name, DomesticAccount account, DomesticFinancialInstitution agent)
            : this(name, (MessagePart)account, agent)
        {
        }

        public Debtor(ExtendedSwiftString1To70 name, PostalAccount account, DomesticFinancialInstitution agent)
            : this(name, (MessagePart)account, agent)
        {
        }

        private Debtor(ExtendedSwiftString1To70 name, MessagePart account, DomesticFinancialInstitution agent)
        {
            this.name = name;
            this.account = account;
            this.agent = agent;
        }

        internal override object ToXml()
        {
            return new[]
            {
                new XElement("Dbtr", new XElement("Nm", this.name)),
                new XElement("DbtrAcct", new XElement("Id", this.account.ToXml())),
                new XElement("DbtrAgt", new XElement("FinInstnId", this.agent.ToXml())),
            };
        }
    }

    /// <summary>
    /// The party whose account is credited: its name and postal address.
    /// </summary>
    public sealed class Creditor : MessagePart
    {
        private readonly ExtendedSwiftString1To70 name;
        private readonly MessagePart address;

        public Creditor(ExtendedSwiftString1To70 name, UnstructuredAddress address)
        {
            this.name = name;
            this.address = address;
        }

        public Creditor(ExtendedSwiftString1To70 name, StructuredAddress address)
        {
            this.name = name;
            this.address = address;
        }

        internal override object ToXml()
        {
            return new XElement("Cdtr", new XElement("Nm", this.name), new XElement("PstlAdr", this.address.ToXml()));
        }
    }

    /// <summary>
    /// An address of one or two free lines.
    /// </summary>
    public sealed class UnstructuredAddress : MessagePart
    {
        private readonly ExtendedSwiftString1To70 line1;
        private readonly ExtendedSwiftString1To70 line2;

        /// <summary>
        /// The second line may be null.
        /// </summary>
        public UnstructuredAddress(ExtendedSwiftString1To70 line1, ExtendedSwiftString1To70 line2)
        {
            this.line1 = line1;
            this.line2 = line2;
        }

        internal override object ToXml()
        {
            return new[]
            {
                new XElement("AdrLine", this.line1),
                this.line2 == null ? null : new XElement("AdrLine", this.line2),
            };
        }
    }

    /// <summary>
    /// An address given by post code, town and country.
    /// </summary>
    public sealed class StructuredAddress : MessagePart
    {
        private readonly CountryCode country;
        private readonly ExtendedSwiftString1To16 postCode;
        private readonly ExtendedSwiftString1To35 townName;

        public StructuredAddress(CountryCode country, ExtendedSwiftString1To16 postCode, ExtendedSwiftString1To35 townName)
        {
            this.country = country;
            this.postCode = postCode;
            this.townName = townName;
        }

        internal override object ToXml()
        {
            return new[]
            {
                new XElement("PstCd", this.postCode),
                new XElement("TwnNm", this.townName),
                new XElement("Ctry", this.country),
            };
        }
    }
}
