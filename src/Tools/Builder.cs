/*
 * Builds the generator's typed payment parts (names, addresses, accounts, financial institutions,
 * amounts, references and communications) from the raw strings, decimals and dates that the input
 * readers produce. Most methods pass their text through the Converter method for the target string
 * class and wrap the result. Larger parts such as creditors, debtors and institutions are
 * assembled by chaining the smaller builders. The account builders pick a concrete account type by
 * testing the string, always trying the IBAN check first. Nothing is shared between calls, so the
 * methods can be called in any order; bad input surfaces as an exception from a constructor or an
 * explicit ArgumentException.
 */
using Quanotra.Common.Support.Extensions;
using Quanotra.Pain.Generator.CreditTransfer;
using Quanotra.Pain.Generator.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Pain.Converter.Tools
{
    internal static class Builder
    {
        public static ExtendedSwiftString1To70 GetName(string name)
        {
            return Converter.ToExtendedSwiftString1To70(name);
        }

        /// <summary>
        /// Folds one to three raw address lines into the two lines an unstructured address holds. A
        /// null sequence is rejected by ThrowIfNull. A null line, or a line count outside 1..3,
        /// throws ArgumentException before anything is converted.
        /// </summary>
        public static UnstructuredAddress GetAddress(IEnumerable<string> address)
        {
            address.ThrowIfNull("address");
            // Materialising the sequence once means the null check, the count check and the
            // indexing all see the same lines, even when the source is lazy or can only be
            // enumerated once.
            var addressLines = address.ToList();
            if (addressLines.Any(l => l == null))
            {
                throw new ArgumentException("Invalid address");
            }
            if (addressLines.Count < 1 || addressLines.Count > 3)
            {
                throw new ArgumentException("Invalid address");
            }

            string line1;
            string line2;
            // Three lines are merged so they fit into two. For example, "Main St 1", "Building B"
            // and "8000 Town" give line1 "Main St 1 Building B" and line2 "8000 Town". The default
            // branch cannot be reached after the range check above.
            switch (addressLines.Count)
            {
                case 1:
                    line1 = addressLines[0];
                    line2 = null;
                    break;
                case 2:
                    line1 = addressLines[0];
                    line2 = addressLines[1];
                    break;
                case 3:
                    line1 = addressLines[0] + " " + addressLines[1];
                    line2 = addressLines[2];
                    break;
                default:
                    throw new NotImplementedException();
            }

            var string1 = Converter.ToExtendedSwiftString1To70(line1);
            // A one-line address leaves the second line null instead of converting an empty
            // string.
            var string2 = line2 != null ? Converter.ToExtendedSwiftString1To70(line2) : null;
            return new UnstructuredAddress(string1, string2);
        }

        /// <summary>
        /// Country, postcode and town go into separate fields. The postcode and the town are
        /// limited by different string classes (1–16 and 1–35), and the country must satisfy the
        /// CountryCode constructor.
        /// </summary>
        public static StructuredAddress GetAddress(string postcode, string townName, string country)
        {
            var postCode = Converter.ToExtendedSwiftString1To16(postcode);
            var townName1 = Converter.ToExtendedSwiftString1To35(townName);
            return new StructuredAddress(GetCountryCode(country), postCode, townName1);
        }

        public static IbanAccount GetIbanAccount(string iban)
        {
            var ibanNumber = new Iban(iban);
            return new IbanAccount(ibanNumber);
        }

        public static BankAccount GetBankAccount(string accountNumber)
        {
            var string1 = Converter.ToExtendedSwiftString1To34(accountNumber);
            return new BankAccount(string1);
        }

        public static PostalAccount GetPostalAccount(string accountNumber)
        {
            var string1 = Converter.ToExtendedSwiftString1To34(accountNumber);
            return new PostalAccount(string1);
        }

        public static IsBankCodeLine GetIsBankCodeLineAccount(string codeLine)
        {
            var string1 = Converter.ToExtendedSwiftString27(codeLine);
            return new IsBankCodeLine(string1);
        }

        public static IsrAccount GetIsrAccount(string accountNumber)
        {
            ExtendedSwiftString1To34 number = Converter.ToExtendedSwiftString1To34(accountNumber);
            return new IsrAccount(number);
        }

        /// <summary>
        /// The order of tests decides the account type. A string that passes the IBAN check stays
        /// an IBAN even if it is 27 characters long. Only a non-IBAN of exactly 27 characters
        /// becomes an IS bank code line, and anything else is kept as a plain bank account number.
        /// </summary>
        public static IsBankAccount GetIsBankAccount(string accountNumber)
        {
            if (IbanChecker.IsIban(accountNumber))
            {
                return GetIbanAccount(accountNumber);
            }
            else if (accountNumber.Length == 27)
            {
                return GetIsBankCodeLineAccount(accountNumber);
            }
            return GetBankAccount(accountNumber);
        }

        /// <summary>
        /// Same choice as GetIsBankAccount, but without the code-line branch, so a 27-character
        /// non-IBAN becomes a plain bank account here.
        /// </summary>
        public static DomesticAccount GetDomesticAccount(string accountNumber)
        {
            if (IbanChecker.IsIban(accountNumber))
            {
                return GetIbanAccount(accountNumber);
            }
            return GetBankAccount(accountNumber);
        }

        public static InternationalAccount GetInternationalAccount(string accountNumber)
        {
            if (IbanChecker.IsIban(accountNumber))
            {
                return GetIbanAccount(accountNumber);
            }
            return GetBankAccount(accountNumber);
        }

        public static Bic GetBic(string bic)
        {
            return new Bic(bic);
        }

        public static ExtendedSwiftString1To35 GetBankCode(string bankCode)
        {
            return Converter.ToExtendedSwiftString1To35(bankCode);
        }

        /// <summary>
        /// Returns the five characters that follow the two-letter country code and the two check
        /// digits. For example, an IBAN written without spaces as "CH99" + "12345" + further digits
        /// yields "12345". The IBAN check runs before the prefix check, so only valid IBANs are
        /// tested for a CH or LI prefix; any other country throws.
        /// </summary>
        public static string GetBankCodeFromIban(string iban)
        {
            iban.ThrowIf(i => !IbanChecker.IsIban(i), "Invalid iban");
            iban.ThrowIf(i => (i.Substring(0, 2) != "CH"
                && i.Substring(0, 2) != "LI"), "Foreign iban");
            return iban.Substring(4, 5);
        }

        public static Creditor GetCreditor(string name, IEnumerable<string> creditor)
        {
            return new Creditor(GetName(name), GetAddress(creditor));
        }

        public static Creditor GetCreditor(string name, string postcode, string townName, string country)
        {
            return new Creditor(GetName(name), GetAddress(postcode, townName, country));
        }

        /// <summary>
        /// The debtor's institution is identified by the clearing number, turned into a bank code.
        /// The account may be an IBAN or a plain account number, as decided by GetDomesticAccount.
        /// </summary>
        public static Debtor GetDebtor(string name, string accountNumber, string bankClearingNumber)
        {
            var institution = GetDomesticFinancialInstitutionBankCode(bankClearingNumber);
            return new Debtor(GetName(name), GetDomesticAccount(accountNumber), institution);
        }

        /// <summary>
        /// For a postal account the institution is not taken from the input. Every postal debtor
        /// gets the fixed institution built by GetPostFinancialInstitution.
        /// </summary>
        public static Debtor GetPostalDebtor(string name, string postalAccount)
        {
            var account = GetPostalAccount(postalAccount);
            var institution = GetPostFinancialInstitution();
            return new Debtor(GetName(name), account, institution);
        }

        public static DomesticFinancialInstitution GetPostFinancialInstitution()
        {
            var bic = new Bic("POFICHBEXXX");
            return new DomesticFinancialInstitution(bic);
        }

        public static DomesticFinancialInstitution GetDomesticFinancialInstitutionBic(string bic)
        {
            var string1 = GetBic(bic);
            return new DomesticFinancialInstitution(string1);
        }

        public static DomesticFinancialInstitution GetDomesticFinancialInstitutionBankCode(string bankCode)
        {
            var string1 = GetBankCode(bankCode);
            return new DomesticFinancialInstitution(string1);
        }

        /// <summary>
        /// Two overloads: one identifies the IS bank by bank code alone, the other by name together
        /// with a postal account number, which goes through the postal account builder.
        /// </summary>
        public static DomesticIsBankFinancialInstitution GetDomesticIsBankFinancialInstitution(string
            bankCode)
        {
            var string1 = GetBankCode(bankCode);
            return new DomesticIsBankFinancialInstitution(string1);
        }

        public static DomesticIsBankFinancialInstitution GetDomesticIsBankFinancialInstitution(string
            name, string postalAccountNumber)
        {
            var name1 = GetName(name);
            var account = GetPostalAccount(postalAccountNumber);
            return new DomesticIsBankFinancialInstitution(name1, account);
        }

        public static DomesticForeignCurrencyFinancialInstitution
            GetDomesticForeignCurrencyFinancialInstitution(string
            bic)
        {
            var string1 = GetBic(bic);
            return new DomesticForeignCurrencyFinancialInstitution(string1);
        }

        /// <summary>
        /// The three foreign-currency overloads accept a BIC, a bank code with name and address, or
        /// a name with address only. The address lines follow the one-to-three-line rule of
        /// GetAddress.
        /// </summary>
        public static DomesticForeignCurrencyFinancialInstitution
            GetDomesticForeignCurrencyFinancialInstitution(string bankCode, string name,
            IEnumerable<string> address)
        {
            var bankCode1 = GetBankCode(bankCode);
            var name1 = GetName(name);
            var address1 = GetAddress(address);
            return new DomesticForeignCurrencyFinancialInstitution(bankCode1, name1, address1);
        }

        public static DomesticForeignCurrencyFinancialInstitution
            GetDomesticForeignCurrencyFinancialInstitution(string name,
            IEnumerable<string> address)
        {
            var name1 = GetName(name);
            var address1 = GetAddress(address);
            return new DomesticForeignCurrencyFinancialInstitution(name1, address1);
        }

        public static InternationalFinancialInstitution GetInternationalFinancialInstitution(string bic)
        {
            var string1 = GetBic(bic);
            return new InternationalFinancialInstitution(string1);
        }

        public static InternationalFinancialInstitution GetInternationalFinancialInstitution(string name,
            IEnumerable<string> address)
        {
            var name1 = GetName(name);
            var address1 = GetAddress(address);
            return new InternationalFinancialInstitution(name1, address1);
        }

        /// <summary>
        /// This method takes the bank code first, but the constructor receives it last, after name
        /// and address.
        /// </summary>
        public static InternationalFinancialInstitution GetInternationalFinancialInstitution(string
            bankCode,
            string name, IEnumerable<string> address)
        {
            var bankCode1 = GetBankCode(bankCode);
            var name1 = GetName(name);
            var address1 = GetAddress(address);
            return new InternationalFinancialInstitution(name1, address1, bankCode1);
        }

        /// <summary>
        /// Unlike the other name-based overloads, this one builds a structured address from
        /// postcode, town and country instead of free-form lines.
        /// </summary>
        public static InternationalFinancialInstitution GetInternationalFinancialInstitution(string name,
            string postCode, string townName, string country)
        {
            var name1 = GetName(name);
            var address1 = GetAddress(postCode, townName, country);
            return new InternationalFinancialInstitution(name1, address1);
        }

        /// <summary>
        /// A null or empty list gives null, meaning no communication, rather than an error. A list
        /// that contains a null line throws. Otherwise the lines are joined with single spaces and
        /// must fit the 1–140 string class, so ["Invoice 12", "May"] becomes "Invoice 12 May".
        /// </summary>
        public static Communication GetCommunication(IList<string> communicationLines)
        {
            if (communicationLines != null && communicationLines.Count > 0)
            {
                if (communicationLines.Any(l => l == null))
                {
                    throw new ArgumentException("Invalid communication");
                }

                var string1 = string.Join(" ", communicationLines.ToArray());
                var string2 = Converter.ToExtendedSwiftString1To140(string1);
                return new Communication(string2);
            }
            return null;
        }

        /// <summary>
        /// ISR references and end-to-end identifications use the non-extended 1–35 string class,
        /// unlike names and addresses, which use the extended classes.
        /// </summary>
        public static IsrReferenceNumber GetIsrReferenceNumber(string referenceNumber)
        {
            var string1 = Converter.ToSwiftString1To35(referenceNumber);
            return new IsrReferenceNumber(string1);
        }

        public static Amount GetAmount(decimal value, string currency)
        {
            var amount = new AmountValue(value);
            var currencyCode = new CurrencyCode(currency);
            return new Amount(amount, currencyCode);
        }

        /// <summary>
        /// The currency check is an exact, case-sensitive comparison, so "chf" is rejected. The
        /// value is checked only after the currency has passed.
        /// </summary>
        public static SwissFrancAmount GetSwissFrancAmount(decimal value, string currency)
        {
            if (currency != "CHF")
            {
                throw new ArgumentException("Invalid currency");
            }

            var amount = new AmountValue(value);
            return new SwissFrancAmount(amount);
        }

        public static EuroAmount GetEuroAmount(decimal value, string currency)
        {
            if (currency != "EUR")
            {
                throw new ArgumentException("Invalid currency");
            }

            var amount = new AmountValue(value);
            return new EuroAmount(amount);
        }

        /// <summary>
        /// The AmountValue is built before the currency switch, so an invalid value fails first.
        /// Only exactly "CHF" or "EUR" are accepted, and each maps to its own amount subtype.
        /// </summary>
        public static SwissFrancOrEuroAmount GetSwissFrancOrEuroAmount(decimal value, string currency)
        {
            var amount = new AmountValue(value);
            switch (currency)
            {
                case "CHF":
                    return new SwissFrancAmount(amount);
                case "EUR":
                    return new EuroAmount(amount);
                default:
                    throw new ArgumentException("Invalid currency");
            }
        }

        /// <summary>
        /// Accepts any code that CurrencyCode accepts, including CHF and EUR; no restriction to
        /// foreign currencies is applied here.
        /// </summary>
        public static ForeignAmount GetForeignAmount(decimal value, string currency)
        {
            var amount = new AmountValue(value);
            var currencyCode = new CurrencyCode(currency);
            return new ForeignAmount(amount, currencyCode);
        }

        public static SwiftString1To35 GetEndToEndIdentification(string endToEndIdentification)
        {
            var string1 = Converter.ToSwiftString1To35(endToEndIdentification);
            return string1;
        }

        public static CountryCode GetCountryCode(string countryCode)
        {
            return new CountryCode(countryCode);
        }

        public static Date GetRequestedExecutionDate(DateTime date)
        {
            return new Date(date);
        }
    }
}
