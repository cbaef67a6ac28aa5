/*
 * Exposes the fields of a record of three blocks as strings and a decimal, each cut from a fixed
 * char range. DtaPart places each block in its slot by block number and does the substring reads.
 */
using System;
using System.Collections.Generic;

namespace Quanotra.Pain.Converter.DtaToPain
{
	internal sealed class Dta826Part : DtaPart
	{
        internal Dta826Part(IEnumerable<Block> blocks) : base(blocks)
        {
        }

        /// <summary>
        /// Minimum and maximum are both 3, so blocks 01 to 03 must all be present and no fourth
        /// block is accepted.
        /// </summary>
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
                return 3;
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

        /// <summary>
        /// Takes chars 102 to 113 of the first block, removes trailing spaces and parses the result
        /// with Tools.Converter.ParseDtaDecimal.
        /// </summary>
        public decimal PaymentAmountValue
        {
            get
            {
                var value = this.GetStringAt(0, 102, 12);
                return Tools.Converter.ParseDtaDecimal(value.TrimEnd());
            }
        }

        /// <summary>
        /// Reads four 20-char lines from the second block, chars 2 to 81. Blank lines are left out,
        /// so the sequence can hold fewer than four items.
        /// </summary>
        public IEnumerable<string> OrderingPartyAddress
        {
            get
            {
                return this.GetStringsAt(1, 2, 4, 20);
            }
        }

        /// <summary>
        /// Reads 9 chars at index 5 of the third block and drops a leading 0000. So 000012345
        /// becomes 12345, while 010123456 stays as it is.
        /// </summary>
        public string BeneficiaryIsrAccountNumber
        {
            get
            {
                var account = this.GetStringAt(2, 5, 9);
                
                if (account.StartsWith("0000", StringComparison.Ordinal))
                {
                    return account.Substring(4);
                }

                return account;
            }
        }

        /// <summary>
        /// Depends on BeneficiaryIsrAccountNumber. With a 5-char account the 27-char reference is
        /// only right-trimmed. Otherwise 11 leading zeros are cut, leaving the last 16 chars, and
        /// any other value is returned whole.
        /// </summary>
        public string IsrReferenceNumber
        {
            get
            {
                var reference = this.GetStringAt(2, 94, 27);
                
                if (this.BeneficiaryIsrAccountNumber.Length == 5)
                {
                    return reference.TrimEnd();
                }
                if (reference.StartsWith("00000000000", StringComparison.Ordinal))
                {
                    return reference.Substring(11);
                }

                return reference;
            }
        }
	}
}
