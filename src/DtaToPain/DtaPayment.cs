/*
 * Splits a stream of blocks into records and wraps each one as a typed payment. Create groups the
 * blocks with GetGroups and drops single-block groups. It reads the header from each group's first
 * block and picks the payment class by its TransactionType. The whole chain is deferred LINQ, so
 * parsing and its exceptions happen only as the result is enumerated, and each new enumeration
 * redoes the work on the blocks.
 */
using System;
using Quanotra.Common.Support.Extensions;
using Quanotra.Pain.Generator.CreditTransfer;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Pain.Converter.DtaToPain
{
	internal abstract class DtaPayment
	{
        private readonly DtaHeaderPart dtaHeaderPart;

        protected DtaPayment(DtaHeaderPart dtaHeaderPart)
        {
            ExceptionThrower.ThrowIfNull(dtaHeaderPart, "dtaHeaderPart");

            this.dtaHeaderPart = dtaHeaderPart;
        }
        
        public DtaHeaderPart DtaHeaderPart
        {
            get
            {
                return this.dtaHeaderPart;
            }
        }

        public abstract Payment GetPayment();
		
		/// <summary>
		/// Only salary or pension headers set a purpose; otherwise null leaves the purpose unset.
		/// </summary>
		protected PaymentPurpose? GetPaymentPurpose()
		{
			if (this.DtaHeaderPart.IsSalaryOrPensionPayment)
			{
                return PaymentPurpose.SalaryPayment;
			}
			
			return null;
		}
		
		public static IEnumerable<DtaPayment> Create(IEnumerable<Block> blocks)
		{
            ExceptionThrower.ThrowIfNull(blocks, "blocks");

			// A group is kept only if it holds more than its header block. For block numbers 01 02
			// 03 01 01 02 the groups are [01 02 03], [01] and [01 02], and [01] is dropped.
			var groups = DtaPayment.GetGroups(blocks).Where(g => g.Count > 1);
			var dtaPayments = groups.Select(g => DtaPayment.GetDtaPayment(g));

			return dtaPayments;
		}

        private static DtaPayment GetDtaPayment(List<Block> group)
        {
            var header = new DtaHeaderPart(group[0]);

            switch (header.TransactionType)
            {
                case TransactionType.TA826:
                    return DtaPayment.GetDta826Payment(header, group);
                case TransactionType.TA827:
                    return DtaPayment.GetDta827Payment(header, group);
                case TransactionType.TA830:
                    return DtaPayment.GetDta830Payment(header, group);
                case TransactionType.TA836:
                    return DtaPayment.GetDta836Payment(header, group);
                // A transaction type outside these four throws NotImplementedException.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The header block stays in the group that is passed on, so the part also finds block 01
        /// in slot 0 and reads its own first-block fields from the same line.
        /// </summary>
        private static Dta826Payment GetDta826Payment(DtaHeaderPart header, List<Block> group)
        {
            var dta826Part = new Dta826Part(group);

            return new Dta826Payment(header, dta826Part);
        }

        private static Dta827Payment GetDta827Payment(DtaHeaderPart header, List<Block> group)
        {
            var dta827Part = new Dta827Part(group);
            
            return new Dta827Payment(header, dta827Part);
        }
                
        private static Dta830Payment GetDta830Payment(DtaHeaderPart header, List<Block> group)
        {
            var dta830Part = new Dta830Part(group);
            
            return new Dta830Payment(header, dta830Part);
        }
                
        private static Dta836Payment GetDta836Payment(DtaHeaderPart header, List<Block> group)
        {
            var dta836Part = new Dta836Part(group);
            return new Dta836Payment(header, dta836Part);
        }

        private static IEnumerable<List<Block>> GetGroups(IEnumerable<Block> blocks)
        {
            var list = default(List<Block>);

            foreach (var block in blocks)
            {
                if (block == null)
                {
                    throw new ArgumentException("Invalid block");
                }

                var number = int.Parse(block.GetStringAt(0, 2));

                // A block numbered 01 closes and yields the group in progress, then opens a new
                // group; every other block joins the current group.
                if (number == 1)
                {
                    if (list != null)
                    {
                        yield return list;
                    }
                    
                    list = new List<Block>();
                }

                list.Add(block);
            }

            // The last group has no following 01 to close it, so it is yielded after the loop.
            if (list != null)
            {
                yield return list;
            }
        }
	}
}
