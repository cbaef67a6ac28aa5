/*
 * Exposes the fields of a record of three to five blocks as strings cut from fixed ranges. Blocks
 * 04 and 05 are optional, so the properties that read them yield null or an empty sequence when
 * those blocks are absent.
 */
using System.Collections.Generic;

namespace Quanotra.Pain.Converter.DtaToPain
{
	internal sealed class Dta827Part : DtaPart
	{
        internal Dta827Part(IEnumerable<Block> blocks) : base(blocks)
        {
        }

        protected override int MinBlockNumber
        {
            get
            {
                return 3;
            }
        }

        protected override int MaxBlockNumber
        {
            get
            {
                return 5;
            }
        }

        public string ReferenceNumber
        {
            get
            {
                return this.GetStringAt(0, 58, 11);
            }
        }

        public string AccountToBeDebited
        {
            get
            {
                var account = this.GetStringAt(0, 69, 24);
                return account.TrimEnd();
            }
        }

        public string PaymentAmountCurrency
        {
            get
            {
                return this.GetStringAt(0, 99, 3);
            }
        }

        public decimal PaymentAmountValue
        {
            get
            {
                var value = this.GetStringAt(0, 102, 12);
                return Tools.Converter.ParseDtaDecimal(value.TrimEnd());
            }
        }

        public IEnumerable<string> OrderingPartyAddress
        {
            get
            {
                // Reads four 24-char lines at chars 2 to 97 of the second block; these are wider
                // than the 20-char lines of Dta826Part.
                return this.GetStringsAt(1, 2, 4, 24);
            }
        }

        public string BeneficiaryAccountNumber
        {
            get
            {
                return this.GetStringAt(2, 5, 27).TrimEnd();
            }
        }

        public IEnumerable<string> BeneficiaryAddress
        {
            get
            {
                // Reads chars 32 to 127, so the four lines end exactly at the 128-char edge of the
                // block.
                return this.GetStringsAt(2, 32, 4, 24);
            }
        }

        public IEnumerable<string> PaymentReason
        {
            get
            {
                // Reads from the fourth block; if that block was not supplied, GetStringsAt yields
                // nothing.
                return this.GetStringsAt(3, 2, 4, 28);
            }
        }

        public string EndBeneficiaryAccountNumber
        {
            get
            {
                // The null-conditional is needed because GetStringAt returns null when the fifth
                // block is absent, and the property then returns null.
                return this.GetStringAt(4, 5, 27)?.TrimEnd();
            }
        }

        public IEnumerable<string> EndBeneficiaryAddress
        {
            get
            {
                return this.GetStringsAt(4, 32, 4, 24);
            }
        }
	}
}
