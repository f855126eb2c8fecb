/*
 * Loads a payment gateway account row and turns it into a CCPAccountInfo. The mapped Encrypted
 * properties receive the stored values. Their setters decrypt with cEncryption.DecryptTripleDES
 * and pass the plain text through the scrubbing setters, and their getters re-encrypt on demand.
 * The password column holds either one encrypted password or a data XML block, which
 * GetPayPalPwdSig splits into a separately encrypted password and signature.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using clCCProcessing.nUtils;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
using sellaRel.nTools;

namespace sellaRel.nPayment
{
    /// <summary>
    /// Returns the list of Gateways info
    /// </summary>
    public class CCPAccountInfoFactory
    {
        /// <summary>
        /// Plain-text credentials, set only through the property setters, which run ScrubText on
        /// every value.
        /// </summary>
        private string _password;
        private string _sig;
        private string _account;

        #region column mapping

        [DALColumn("ID")]
        public int Id { get; set; }

        [DALColumn("school_id")]
        public int SchoolId { get; set; }

        public string AccountNumber
        {
            get { return _account; }
            set { _account = value.ScrubText(); }
        }

        /// <summary>
        /// Account Number encrypted in the ccp_account table
        /// </summary>
        [DALColumn("account_num")]
        public string AccountNumberEncrypted
        {
            get
            {
                // Encrypts the current plain account number each time it is read; an empty result
                // is turned into null.
                string encrypAcct = cEncryption.EncryptTripleDES(AccountNumber);
                return (string.IsNullOrEmpty(encrypAcct)) ? null : encrypAcct;
            }
            set
            {
                // A null or empty stored value leaves the account number null; anything else is
                // decrypted first.
                AccountNumber = !string.IsNullOrEmpty(value) ? cEncryption.DecryptTripleDES(value) : null;
            }
        }

        public string AccountPassword
        {
            get { return _password; }
            set { _password = value.ScrubText(); }
        }

        public string AccountSignature
        {
            get { return _sig; }
            set { _sig = value.ScrubText(); }
        }

        [DALColumn("account_pwd")]
        public string AccountPasswordEncrypted
        {
            get
            {
                // Only the password is encrypted here, so reading this property never reproduces
                // the data XML form with a signature.
                string encrypt = cEncryption.EncryptTripleDES(AccountPassword);
                return (string.IsNullOrEmpty(encrypt)) ? null : encrypt;
            }
            set
            {
                // Leading whitespace is ignored when detecting the XML form; any other value is
                // treated as a bare encrypted password.
                if (!string.IsNullOrEmpty(value) && value.TrimStart().StartsWith(@"<data"))
                {
                    // Handle xml encoded data
                    SortedList<string, string> pps = GetPayPalPwdSig(value);
                    // Both pwd and sig must be present, since the SortedList indexer throws
                    // KeyNotFoundException for a missing key.
                    AccountPassword = cEncryption.DecryptTripleDES(pps["pwd"]);
                    AccountSignature = cEncryption.DecryptTripleDES(pps["sig"]);
                }
                else
                {
                    // Handle Password only data (default)
                    AccountPassword = !string.IsNullOrEmpty(value) ? cEncryption.DecryptTripleDES(value) : null;
                }
            }
        }

        [DALColumn("gateway_id")]
        public int GatewayId { get; set; }

        [DALColumn("short_description")]
        public string GatewayName { get; set; }

        [DALColumn("active_ind")]
        public int Active { get; set; }

        [DALColumn("recurring_group_id")]
        public int RecurringGroupId { get; set; }

        [DALColumn("merchant_account_identifier")]
        public Guid MerchantAccountIdentifier { get; set; }

        [DALColumn("api_key")]
        public string ApiKey { get; set; }

        [DALColumn("bbsp_partner")]
        public int BbspPartner { get; set; }

        [DALColumn("recurrence_activated")]
        public int RecurrenceActivated { get; set; }

        #endregion column mapping

        /// <summary>
        /// Create a populated CCPAccountInfo object
        /// </summary>
        /// <param name="schoolId">School</param>
        /// <param name="fcGatewaySettingsId">Gateway</param>
        /// <returns></returns>
        public static CCPAccountInfo Create(int schoolId, int fcGatewaySettingsId)
        {
            var format = cCBO.FillType<CCPAccountInfoFactory>(
                ((IDbDataProviderForPaymentServices) DbProviderFactory.GetDbProvider(schoolId))
                    .GatewayGet(fcGatewaySettingsId));

            // With no row, an empty CCPAccountInfo is returned rather than null.
            if (format == null)
            {
                return new CCPAccountInfo();
            }
            // Only these values are carried over; the signature, active flag, recurrence and
            // partner columns stay on the factory object.
            return new CCPAccountInfo
                       {
                           SchoolId = schoolId,
                           FcCcpeSettingsID = fcGatewaySettingsId,
                           CCPAcctNumber = format.AccountNumber,
                           CCPAcctPassword = format.AccountPassword,
                           CCPApiKey = format.ApiKey,
                           GatewayId = format.GatewayId,
                           Gateway = (CCGatewayEnum) format.GatewayId,
                           GatewayName = format.GatewayName,
                           CcpMerchantId = format.MerchantAccountIdentifier
                       };
        }

        internal static SortedList<string, string> GetPayPalPwdSig(string ppXml)
        {
            // Takes xml encoded data item
            // <data><pwd>enc_password</pwd><sig>enc_signature</sig></data>
            // retrieves pwd + sig
            // returns as SortedList

            var spwdsig = new SortedList<string, string>();

            // Load xml
            var xd = new XmlDocument();
            // Clearing the resolver stops the parser from fetching external resources such as DTDs
            // or entities while loading.
            xd.XmlResolver = null;
            // Malformed XML makes LoadXml throw an XmlException, which reaches the caller of the
            // password setter.
            xd.LoadXml(ppXml);

            // grab pwd + sig
            XmlNode nPwd = xd.SelectSingleNode(@"data/pwd");
            // A missing element leaves its key out instead of adding an empty value.
            if (nPwd != null)
            {
                spwdsig.Add("pwd", nPwd.InnerText);
            }
            XmlNode nSig = xd.SelectSingleNode(@"data/sig");
            if (nSig != null)
            {
                spwdsig.Add("sig", nSig.InnerText);
            }

            xd = null;

            return spwdsig;
        }
    }
}
