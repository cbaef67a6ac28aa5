// Replacement for the maker's library Quanotra.Pain.Generator, which cannot be had: written from
// this program's calls, with only the members that it calls.
using Quanotra.Pain.Generator.Tools;
using System.Xml.Linq;

namespace Quanotra.Pain.Generator.CreditTransfer
{
    /// <summary>
    /// An account that a domestic payment may credit.
    /// </summary>
    public interface DomesticAccount
    {
    }

    /// <summary>
    /// An account that an international payment may credit.
    /// </summary>
    public interface InternationalAccount
    {
    }

    /// <summary>
    /// An account that a bank payment with inpayment slip may credit.
    /// </summary>
    public interface IsBankAccount
    {
    }

    /// <summary>
    /// An account given by its IBAN.
    /// </summary>
    public sealed class IbanAccount : MessagePart, DomesticAccount, InternationalAccount, IsBankAccount
    {
        private readonly Iban iban;

        public IbanAccount(Iban iban)
        {
            this.iban = iban;
        }

        internal override object ToXml()
        {
            return new XElement("IBAN", this.iban);
        }
    }

    /// <summary>
    /// An account given by another identification than an IBAN.
    /// </summary>
    public abstract class OtherAccount : MessagePart
    {
        private readonly CheckedText identification;

        internal OtherAccount(CheckedText identification)
        {
            this.identification = identification;
        }

        internal override object ToXml()
        {
            return new XElement("Othr", new XElement("Id", this.identification));
        }
    }

    /// <summary>
    /// A bank account number that is no IBAN.
    /// </summary>
    public sealed class BankAccount : OtherAccount, DomesticAccount, InternationalAccount, IsBankAccount
    {
        public BankAccount(ExtendedSwiftString1To34 number)
            : base(number)
        {
        }
    }

    /// <summary>
    /// A postal account number.
    /// </summary>
    public sealed class PostalAccount : OtherAccount
    {
        public PostalAccount(ExtendedSwiftString1To34 number)
            : base(number)
        {
        }
    }

    /// <summary>
    /// The participant number of an ISR (orange inpayment slip).
    /// </summary>
    public sealed class IsrAccount : OtherAccount
    {
        public IsrAccount(ExtendedSwiftString1To34 number)
            : base(number)
        {
        }
    }

    /// <summary>
    /// The 27-character code line of a bank inpayment slip.
    /// </summary>
    public sealed class IsBankCodeLine : OtherAccount, IsBankAccount
    {
        public IsBankCodeLine(ExtendedSwiftString27 codeLine)
            : base(codeLine)
        {
        }
    }
}
