/*
 * Checks and clean-up of the card and bank data of a payment before it goes to a gateway.
 */
using System;
using System.Linq;
using clEnum.cEnum;

namespace clCCProcessing.nUtils
{
    public static class cCCUtils
    {
        /// <summary>
        /// All but the last four characters become '*', e.g. 4111111111111111 gives
        /// ************1111; four characters or fewer are returned as they are.
        /// </summary>
        public static string MaskCCNumber(string cardNumber)
        {
            if (string.IsNullOrEmpty(cardNumber) || cardNumber.Length <= 4)
                return cardNumber;
            return new string('*', cardNumber.Length - 4) + cardNumber.Substring(cardNumber.Length - 4);
        }

        /// <summary>
        /// True when the payment carries enough to be sent: a payment type and, for a bank payment
        /// (IsEFT), routing and account numbers, otherwise a card number of 12 to 19 digits that
        /// passes the Luhn check and an expiry MM/YY that has not passed.
        /// </summary>
        public static bool CheckPaymentInfo(CCPProcessingInfo paymentInfo)
        {
            if (paymentInfo == null || string.IsNullOrWhiteSpace(paymentInfo.PaymentType))
                return false;
            if (paymentInfo.IsEFT)
                return IsDigits(paymentInfo.BankRoutingNum) && IsDigits(paymentInfo.BankAccountNum);
            return IsCardNumber(paymentInfo.CardNumber) && IsOpenExpiry(paymentInfo.CardExpiration);
        }

        public static string GetNoPaymentInfoMessage(AppCategoryEnum appCategory)
        {
            return "The payment information for this " + appCategory + " payment is missing or incomplete. Please enter the card or bank account details again.";
        }

        /// <summary>Trims the text fields of the payment, so that no stray blanks reach the gateway.</summary>
        public static void CleanCCPProcessingInfoItems(ref CCPProcessingInfo info)
        {
            info.PaymentType = Clean(info.PaymentType);
            info.FirstName = Clean(info.FirstName);
            info.LastName = Clean(info.LastName);
            info.Address = Clean(info.Address);
            info.City = Clean(info.City);
            info.State = Clean(info.State);
            info.PostalCode = Clean(info.PostalCode);
            info.Country = Clean(info.Country);
            info.CardType = Clean(info.CardType);
            info.CardNumber = Clean(info.CardNumber);
            info.CardExpiration = Clean(info.CardExpiration);
            info.CardCCV = Clean(info.CardCCV);
            info.BankRoutingNum = Clean(info.BankRoutingNum);
            info.BankAccountNum = Clean(info.BankAccountNum);
            info.BankAccountType = Clean(info.BankAccountType);
            info.BankAccountHolderType = Clean(info.BankAccountHolderType);
            info.ChargeComment = Clean(info.ChargeComment);
            info.CustSKU = Clean(info.CustSKU);
        }

        internal static bool IsCardNumber(string cardNumber)
        {
            if (!IsDigits(cardNumber) || cardNumber.Length < 12 || cardNumber.Length > 19)
                return false;
            int sum = 0;
            for (int i = 0; i < cardNumber.Length; i++)
            {
                int digit = cardNumber[cardNumber.Length - 1 - i] - '0';
                if (i % 2 == 1)
                {
                    digit *= 2;
                    if (digit > 9)
                        digit -= 9;
                }
                sum += digit;
            }
            return sum % 10 == 0;
        }

        /// <summary>True for MM/YY (or MM/YYYY) naming this month or a later one.</summary>
        internal static bool IsOpenExpiry(string expiration)
        {
            string[] parts = (expiration ?? string.Empty).Split('/');
            int month, year;
            if (parts.Length != 2 || !int.TryParse(parts[0], out month) || !int.TryParse(parts[1], out year) || month < 1 || month > 12)
                return false;
            if (year < 100)
                year += 2000;
            DateTime now = DateTime.Today;
            return year > now.Year || (year == now.Year && month >= now.Month);
        }

        private static bool IsDigits(string value)
        {
            return !string.IsNullOrEmpty(value) && value.All(char.IsDigit);
        }

        private static string Clean(string value)
        {
            return value == null ? null : value.Trim();
        }
    }
}
