/*
 * Turns a parsed three-block record and its header into an IsrPayment. GetPayment collects each
 * piece through a private helper, which reads a Dta826Part or DtaHeaderPart property and hands it
 * to Builder. It then passes the pieces to the IsrPayment constructor in that constructor's fixed
 * argument order.
 */
using Quanotra.Pain.Generator.CreditTransfer;
using System.Linq;
using System;
using Quanotra.Common.Support.Extensions;
using Quanotra.Pain.Converter.Tools;
using Quanotra.Pain.Generator.Tools;

namespace Quanotra.Pain.Converter.DtaToPain
{
	internal sealed class Dta826Payment : DtaPayment
	{
        private readonly Dta826Part dta826Part;
        
        public Dta826Payment(DtaHeaderPart dtaHeaderPart, Dta826Part dta826Part) : base(dtaHeaderPart)
        {
            ExceptionThrower.ThrowIfNull(dta826Part, "dta826Part");
            
            this.dta826Part = dta826Part;
        }
        
        public Dta826Part Dta826Part
        {
            get
            {
                return this.dta826Part;
            }
        }

        public override Payment GetPayment()
        {
            var debtor = this.GetDebtor();
            var creditorAccount = this.GetIsrAccount();
            var creditorId = this.GetIsrReferenceNumber();
            var amount = this.GetAmount();
            var endToEndId = this.GetEndToEndIdentification();
            var requestedExecutionDate = this.GetRequestedExecutionDate();
            var paymentPurpose = this.GetPaymentPurpose();
            
            // No Creditor is built for this record, because Dta826Part reads no beneficiary name
            // or address; null fills that argument.
            Creditor creditor = null;
            
            return new IsrPayment(
                debtor,
                creditorAccount,
                creditorId,
                amount,
                endToEndId,
                requestedExecutionDate,
                creditor,
                paymentPurpose);
        }

        private Debtor GetDebtor()
        {
            // Only the first non-blank ordering-party line is used. If all four lines are blank,
            // First throws InvalidOperationException.
            var address = this.Dta826Part.OrderingPartyAddress.First();
            var account = this.Dta826Part.AccountToBeDebited;
            // The clearing number comes from the header block, not from the record's own fields.
            var bankClearingNumber = this.DtaHeaderPart.OrderingPartyBankClearingNumber;
            
            return Builder.GetDebtor(address, account, bankClearingNumber);
        }

        private IsrAccount GetIsrAccount()
        {
            var isrAccount = this.Dta826Part.BeneficiaryIsrAccountNumber;
            return Builder.GetIsrAccount(isrAccount);
        }

        private IsrReferenceNumber GetIsrReferenceNumber()
        {
            var reference = this.Dta826Part.IsrReferenceNumber;
            return Builder.GetIsrReferenceNumber(reference);
        }
        
        private SwissFrancOrEuroAmount GetAmount()
        {
            var value = this.Dta826Part.PaymentAmountValue;
            var currency = this.Dta826Part.PaymentAmountCurrency;
            
            return Builder.GetSwissFrancAmount(value, currency);
        }

        private Date GetRequestedExecutionDate()
        {
            // The execution date is the header's RequestedProcessingDate, whereas Dta836Payment
            // takes its date from the record part.
            var date = this.DtaHeaderPart.RequestedProcessingDate;

            return Builder.GetRequestedExecutionDate(date);
        }

        private SwiftString1To35 GetEndToEndIdentification()
        {
            // The 11-char reference at chars 58 to 68 of the first block becomes the end-to-end id
            // without trimming.
            var reference = this.dta826Part.ReferenceNumber;
            
            return Builder.GetEndToEndIdentification(reference);
        }
	}
}
