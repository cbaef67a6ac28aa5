// Replacement for the maker's library Quanotra.Pain.Generator, which cannot be had: written from
// this program's calls, with only the members that it calls.
using Quanotra.Pain.Generator.Tools;
using System.Xml.Linq;

namespace Quanotra.Pain.Generator.CreditTransfer
{
    /// <summary>
    /// An amount in any currency.
    /// </summary>
    public class Amount : MessagePart
    {
        private readonly AmountValue value;
        private readonly CurrencyCode currency;

        public Amount(AmountValue value, CurrencyCode currency)
        {
            this.value = value;
            this.currency = currency;
        }

        internal decimal Value
        {
            get
            {
                return this.value.Value;
            }
        }

        internal override object ToXml()
        {
            return new XElement("InstdAmt", new XAttribute("Ccy", this.currency), this.value);
        }
    }

    /// <summary>
    /// An amount in another currency than Swiss francs or euros.
    /// </summary>
    public sealed class ForeignAmount : Amount
    {
        public ForeignAmount(AmountValue value, CurrencyCode currency)
            : base(value, currency)
        {
        }
    }

    /// <summary>
    /// An amount in Swiss francs or in euros.
    /// </summary>
    public abstract class SwissFrancOrEuroAmount : Amount
    {
        internal SwissFrancOrEuroAmount(AmountValue value, string currency)
            : base(value, new CurrencyCode(currency))
        {
        }
    }

    /// <summary>
    /// An amount in Swiss francs (CHF).
    /// </summary>
    public sealed class SwissFrancAmount : SwissFrancOrEuroAmount
    {
        public SwissFrancAmount(AmountValue value)
            : base(value, "CHF")
        {
        }
    }

    /// <summary>
    /// An amount in euros (EUR).
    /// </summary>
    public sealed class EuroAmount : SwissFrancOrEuroAmount
    {
        public EuroAmount(AmountValue value)
            : base(value, "EUR")
        {
        }
    }
}
