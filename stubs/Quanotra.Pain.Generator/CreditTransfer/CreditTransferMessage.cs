// Replacement for the maker's library Quanotra.Pain.Generator, which cannot be had: written from
// this program's calls, with only the members that it calls.
using Quanotra.Pain.Generator.Tools;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Pain.Generator.CreditTransfer
{
    /// <summary>
    /// A part of the message that writes its own XML content.
    /// </summary>
    public abstract class MessagePart
    {
        /// <summary>
        /// The content of the part's element: elements without namespace, or an array of them;
        /// the message puts them into its namespace.
        /// </summary>
        internal abstract object ToXml();
    }

    /// <summary>
    /// A customer credit transfer initiation message (pain.001.001.03.ch.02).
    /// </summary>
    public sealed class CreditTransferMessage
    {
        private static readonly XNamespace painNamespace =
            "http://www.six-interbank-clearing.com/de/pain.001.001.03.ch.02.xsd";

        private readonly SwiftString1To35 messageIdentification;
        private readonly ExtendedSwiftString1To70 initiatingPartyName;
        private readonly Software software;
        private readonly IEnumerable<Payment> payments;

        /// <summary>
        /// The payments sequence is read once, when the message is built.
        /// </summary>
        public CreditTransferMessage(SwiftString1To35 messageIdentification,
            ExtendedSwiftString1To70 initiatingPartyName, Software software, IEnumerable<Payment> payments)
        {
            this.messageIdentification = messageIdentification;
            this.initiatingPartyName = initiatingPartyName;
            this.software = software;
            this.payments = payments;
        }

        /// <summary>
        /// Builds the message: the group header, then one payment information block for each
        /// debtor, requested execution date and kind of payment, in the order of their first
        /// payment.
        /// </summary>
        public XDocument BuildXmlForMessage()
        {
            var payments = this.payments.ToList();
            var paymentInformations = payments
                .GroupBy(p => p.GroupKey)
                .Select((g, i) => CreditTransferMessage.GetPaymentInformation(g.ToList(), i + 1));

            var root = new XElement("Document",
                new XElement("CstmrCdtTrfInitn",
                    new XElement("GrpHdr",
                        new XElement("MsgId", this.messageIdentification),
                        new XElement("CreDtTm", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)),
                        new XElement("NbOfTxs", payments.Count),
                        new XElement("CtrlSum", CreditTransferMessage.GetControlSum(payments)),
                        new XElement("InitgPty",
                            new XElement("Nm", this.initiatingPartyName),
                            this.software.ToXml())),
                    paymentInformations));

            foreach (var element in root.DescendantsAndSelf())
            {
                element.Name = CreditTransferMessage.painNamespace + element.Name.LocalName;
            }

            return new XDocument(new XDeclaration("1.0", "utf-8", null), root);
        }

        private static XElement GetPaymentInformation(List<Payment> payments, int number)
        {
            var first = payments[0];

            return new XElement("PmtInf",
                new XElement("PmtInfId", "PMTINF-" + number),
                new XElement("PmtMtd", "TRF"),
                new XElement("BtchBookg", "true"),
                new XElement("NbOfTxs", payments.Count),
                new XElement("CtrlSum", CreditTransferMessage.GetControlSum(payments)),
                new XElement("ReqdExctnDt", first.RequestedExecutionDate),
                first.Debtor.ToXml(),
                payments.Select(p => p.ToXml()));
        }

        /// <summary>
        /// The sum of the amounts, with two decimals.
        /// </summary>
        private static string GetControlSum(IEnumerable<Payment> payments)
        {
            return payments.Sum(p => p.Amount.Value).ToString("0.00", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The software that creates the message, given as the initiating party's contact details.
    /// </summary>
    public sealed class Software : MessagePart
    {
        private readonly ExtendedSwiftString1To70 name;
        private readonly ExtendedSwiftString1To35 version;

        public Software(ExtendedSwiftString1To70 name, ExtendedSwiftString1To35 version)
        {
            this.name = name;
            this.version = version;
        }

        internal override object ToXml()
        {
            return new XElement("CtctDtls", new XElement("Nm", this.name), new XElement("Othr", this.version));
        }
    }
}
