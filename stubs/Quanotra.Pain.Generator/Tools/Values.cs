// Replacement for the maker's library Quanotra.Pain.Generator, which cannot be had: written from
// this program's calls, with only the members that it calls.
using System;
using System.Globalization;

namespace Quanotra.Pain.Generator.Tools
{
    /// <summary>
    /// An amount greater than zero.
    /// </summary>
    public sealed class AmountValue
    {
        public AmountValue(decimal value)
        {
            if (value <= 0)
            {
                throw new ArgumentException("Invalid amount: " + value.ToString(CultureInfo.InvariantCulture));
            }

            this.Value = value;
        }

        internal decimal Value
        {
            get;
        }

        /// <summary>
        /// The amount with two decimals, e.g. 150.25.
        /// </summary>
        public override string ToString()
        {
            return this.Value.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A calendar date, without its time of day.
    /// </summary>
    public sealed class Date
    {
        private readonly DateTime value;

        public Date(DateTime value)
        {
            this.value = value.Date;
        }

        /// <summary>
        /// The date as yyyy-MM-dd.
        /// </summary>
        public override string ToString()
        {
            return this.value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
