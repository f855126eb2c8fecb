/*
 * Talks to a remote general-ledger web API over JSON. Each public method loads the school's
 * settings, gets a token from GetAccessToken, sends one HTTP request, and reads the reply into the
 * nested GL_ data-contract classes. It then copies the reply into the smaller summary classes it
 * returns. The only state shared between calls is the runtime cache holding each school's token,
 * so credentials are posted at most once per school per 15-minute window. The readers skip the
 * request entirely for an unconfigured school, while AddDeposit and AddPerson always call the
 * service.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;

namespace sellaRel.nEEConnect
{
    /// <summary>
    /// Has no instance members: everything is static or nested, so callers use it without creating
    /// an object.
    /// </summary>
    public class GLConnect
    {
        /// <summary>
        /// Returns the school's cached token if one is stored. Otherwise it posts the database and
        /// vendor credentials to /security/access_token, caches the token from the reply, and
        /// returns it. Every other method calls this first and appends the result to its URL as the
        /// token query parameter.
        /// </summary>
        internal static string GetAccessToken(EEConnectSettings settings) 
        {
            // The null test is needed because school_id is nullable. Zero and negative ids are
            // rejected too, so no cache entry is ever made for them.
            if (settings.school_id == null || settings.school_id <= 0)
            {
                throw new ArgumentException("school_id is required.", "settings");
            }

            // Keeps one entry per school: a school_id of 12 gives the key GLConnectAccessToken_12,
            // so schools never share a token.
            string cacheKey = "GLConnectAccessToken_" + settings.school_id.ToString();
            clCache.RuntimeCache cache = new clCache.RuntimeCache();

            if (cache.Contains(cacheKey))
            {
                return cache.Get<string>(cacheKey);
            }

            WebRequest request = WebFactory.GetWeb().Create(settings.ApiUrl + "/security/access_token");

            UTF8Encoding encoder = new UTF8Encoding();
            // The body is built by hand rather than serialized. database_number goes in unquoted
            // as a number, and the other three values are wrapped in double quotes. The doubled
            // braces are String.Format escapes that produce the literal { and } of the JSON
            // object.
            byte[] data = encoder.GetBytes(String.Format("{{database_number: {0}, database_key: \"{1}\", vendor_id: \"{2}\", vendor_key: \"{3}\"}}", settings.DataBaseId, settings.DatabaseKey, settings.ApiVendorId, settings.ApiVendorKey));

            request.Method = "POST";
            request.ContentType = "application/json";
            // Uses the UTF-8 byte count, which differs from the string length whenever a value
            // holds non-ASCII characters.
            request.ContentLength = data.Length;
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(data, 0, data.Length);
            }

            string responseString;
            using (WebResponse response = request.GetResponse())
            {
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    responseString = sr.ReadToEnd();
                    sr.Close();
                }
            }

            // Only the token member is read, because GL_AccessToken declares a single DataMember
            // named token.
            GL_AccessToken result = Newtonsoft.Json.JsonConvert.DeserializeObject<GL_AccessToken>(responseString);

            string accessToken = result.Token;

            // The entry is stored with an expiry 15 minutes after now; a call made later than that
            // posts the credentials again.
            cache.Insert(cacheKey, accessToken, DateTime.Now.AddMinutes(15));

            return accessToken;
        }

        /// <summary>
        /// Wraps the single deposit in a deposits array, posts it to /gl/deposits, and turns the
        /// first deposit in the reply into a summary. Unlike the readers below, it does not check
        /// IsConfigured before calling the service.
        /// </summary>
        public static FinancialDepositSummary AddDeposit(int schoolId, int loggedInUserId, GL_FinancialDeposit deposit)
        {
            EEConnectSettings settings = EEConnectSettings.GetBasicSettings(schoolId, loggedInUserId);

            string accessToken = GetAccessToken(settings);

            WebRequest request = WebFactory.GetWeb().Create(String.Format("{0}/gl/deposits?token={1}", settings.ApiUrl, accessToken));

            UTF8Encoding encoder = new UTF8Encoding();

            GL_FinancialDepositData data = new GL_FinancialDepositData
            {
                Deposits = new GL_FinancialDeposit[] { deposit }
            };

            // With these settings, any field equal to its type's default is left out of the body.
            // For example, a deposit whose BankId is 0 and whose PostDate is null is sent without
            // bank_id or post_date. So the service sees such fields as absent, and a value of 0 or
            // DateTime.MinValue is never sent.
            string dataString = Newtonsoft.Json.JsonConvert.SerializeObject(
                data, 
                Newtonsoft.Json.Formatting.None,
                new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore });

            byte[] bytes = encoder.GetBytes(dataString);

            request.Method = "POST";
            request.ContentType = "application/json";
            request.ContentLength = bytes.Length;
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }

            string returnValue;
            using (WebResponse response = request.GetResponse())
            {
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    returnValue = sr.ReadToEnd();
                    sr.Close();
                }
            }

            GL_FinancialDepositData results = Newtonsoft.Json.JsonConvert.DeserializeObject<GL_FinancialDepositData>(returnValue);

            // The service reports failures per item in the message field. The first non-empty
            // message among the returned deposits becomes the exception text, and a reply whose
            // items have no messages counts as success.
            string errorMessage = results.Deposits.Select(r => r.Message).FirstOrDefault(r => !string.IsNullOrEmpty(r));

            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ApplicationException(errorMessage);
            }

            // The first deposit in the reply must carry cr_deposit_id and deposit_number, since
            // the summary constructor reads both with .Value.
            return new FinancialDepositSummary(results.Deposits.First());
        }

        /// <summary>
        /// Follows the same steps as AddDeposit, but posts to /person/people a people array holding
        /// the one GL_PostPeople.
        /// </summary>
        public static FinancialPaymentPerson AddPerson(int schoolId, int loggedInUserId, GL_PostPeople person)
        {
            EEConnectSettings settings = EEConnectSettings.GetBasicSettings(schoolId, loggedInUserId);

            string accessToken = GetAccessToken(settings);

            WebRequest request = WebFactory.GetWeb().Create(String.Format("{0}/person/people?token={1}", settings.ApiUrl, accessToken));

            UTF8Encoding encoder = new UTF8Encoding();

            GL_PostPeopleData data = new GL_PostPeopleData
            {
                People = new GL_PostPeople[] { person }
            };

            string dataString = Newtonsoft.Json.JsonConvert.SerializeObject(
                data,
                Newtonsoft.Json.Formatting.None,
                new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore });

            byte[] bytes = encoder.GetBytes(dataString);

            request.Method = "POST";
            request.ContentType = "application/json";
            request.ContentLength = bytes.Length;
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }

            string returnValue;
            using (WebResponse response = request.GetResponse())
            {
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    returnValue = sr.ReadToEnd();
                    sr.Close();
                }
            }

            GL_PostPeopleData results = Newtonsoft.Json.JsonConvert.DeserializeObject<GL_PostPeopleData>(returnValue);

            // Only messages on the person records are checked here; a message inside a person's
            // bio is not read.
            string errorMessage = results.People.Select(r => r.Message).FirstOrDefault(r => !string.IsNullOrEmpty(r));

            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ApplicationException(errorMessage);
            }

            // The returned person must include a bio, because the FinancialPaymentPerson
            // constructor copies the bio field by field.
            return new FinancialPaymentPerson(results.People.First());
        }

        /// <summary>
        /// Makes a GET to /gl/accounts/ and keeps only the accounts the filter below allows. An
        /// unconfigured school gets an empty list and no request is made.
        /// </summary>
        public static IEnumerable<FinancialAccount> FinancialAccountList(int schoolId, int loggedInUserId)
        {
            EEConnectSettings settings = EEConnectSettings.GetBasicSettings(schoolId, loggedInUserId);

            if (settings.IsConfigured)
            {
                string accessToken = GetAccessToken(settings);

                WebRequest request = WebFactory.GetWeb().Create(String.Format("{0}/gl/accounts/?token={1}", settings.ApiUrl, accessToken));

                string responseString;
                using (WebResponse response = request.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                    {
                        responseString = sr.ReadToEnd();
                        sr.Close();
                    }
                }

                GL_FinancialAccountData result = Newtonsoft.Json.JsonConvert.DeserializeObject<GL_FinancialAccountData>(responseString);

                // Per-account messages are not checked here, unlike in the other readers. An
                // account with status InactiveForEntry, or with category Expense or FundBalance,
                // is dropped. The result is a deferred LINQ query over the already downloaded
                // array, so filtering and mapping run each time the caller enumerates it.
                return result.Accounts.Where(r => 
                    r.Status == BankAccountStatus.Active 
                    && (r.Category == BankAccountCategory.Asset 
                        || r.Category == BankAccountCategory.Revenue 
                        || r.Category == BankAccountCategory.Liability))
                    .Select(r=> new FinancialAccount {
                        Account = r.AccountNumber,
                        Description = r.Description,
                        Category = r.Category
                    });
            }

            return new List<FinancialAccount>();
        }

        /// <summary>
        /// Makes a GET to /gl/deposits/ and maps every deposit to a short summary, after raising
        /// the first non-empty item message. An unconfigured school gets an empty list.
        /// </summary>
        public static IEnumerable<FinancialDepositSummary> FinancialDepositList(int schoolId, int loggedInUserId)
        {
            EEConnectSettings settings = EEConnectSettings.GetBasicSettings(schoolId, loggedInUserId);

            if (settings.IsConfigured)
            {
                string accessToken = GetAccessToken(settings);

                WebRequest request = WebFactory.GetWeb().Create(String.Format("{0}/gl/deposits/?token={1}", settings.ApiUrl, accessToken));

                string responseString;
                using (WebResponse response = request.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                    {
                        responseString = sr.ReadToEnd();
                        sr.Close();
                    }
                }

                GL_FinancialDepositData result = Newtonsoft.Json.JsonConvert.DeserializeObject<GL_FinancialDepositData>(responseString);

                string errorMessage = result.Deposits.Select(r => r.Message).FirstOrDefault(r => !string.IsNullOrEmpty(r));

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    throw new ApplicationException(errorMessage);
                }
                // Each deposit needs cr_deposit_id and deposit_number, which are read with .Value.
                // The projected and actual figures stay unset here, whereas FinancialDepositGet
                // fills them through the summary constructor.
                return result.Deposits.Select(r => new FinancialDepositSummary
                {
                    Id = r.BBDatabaseId.Value,
                    Number = r.DepositNumber.Value,
                    Date = r.DepositDate,
                    Description = r.Description,
                });
            }

            return new List<FinancialDepositSummary>();
        }

        /// <summary>
        /// Fetches one deposit by id and returns its full summary, or null when the school is not
        /// configured.
        /// </summary>
        public static FinancialDepositSummary FinancialDepositGet(int schoolId, int id, int loggedInUserId)
        {
            EEConnectSettings settings = EEConnectSettings.GetBasicSettings(schoolId, loggedInUserId);

            if (settings.IsConfigured)
            {
                string accessToken = GetAccessToken(settings);

                // For an id of 35, the URL is ApiUrl + /gl/deposits/35?token= plus the token. The
                // reply still arrives as a deposits array, and only its first element is read.
                WebRequest request = WebFactory.GetWeb().Create(String.Format("{0}/gl/deposits/{1}?token={2}", settings.ApiUrl, id, accessToken));

                string responseString;
                using (WebResponse response = request.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                    {
                        responseString = sr.ReadToEnd();
                        sr.Close();
                    }
                }

                GL_FinancialDepositData result = Newtonsoft.Json.JsonConvert.DeserializeObject<GL_FinancialDepositData>(responseString);

                GL_FinancialDeposit deposit = result.Deposits.FirstOrDefault();

                if (deposit == null)
                {
                    return null;
                }

                if (!string.IsNullOrEmpty(deposit.Message))
                {
                    throw new ApplicationException(deposit.Message);
                }

                return new FinancialDepositSummary(deposit);
            }
            return null;
        }

        /// <summary>
        /// Makes a GET to /gl/bank_accounts/ and returns the id and description of each bank
        /// account, after the usual message check. An unconfigured school gets an empty list.
        /// </summary>
        public static IEnumerable<BankAccountSummary> BankAccountList(int schoolId, int loggedInUserId)
        {
            EEConnectSettings settings = EEConnectSettings.GetBasicSettings(schoolId, loggedInUserId);

            if (settings.IsConfigured)
            {
                string accessToken = GetAccessToken(settings);

                WebRequest request = WebFactory.GetWeb().Create(String.Format("{0}/gl/bank_accounts/?token={1}", settings.ApiUrl, accessToken));

                string responseString;
                using (WebResponse response = request.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                    {
                        responseString = sr.ReadToEnd();
                        sr.Close();
                    }
                }

                // The reply is read into GL_BankAccountData because its items inherit message from
                // GL_Item, which the check below relies on.
                GL_BankAccountData result = Newtonsoft.Json.JsonConvert.DeserializeObject<GL_BankAccountData>(responseString);

                string errorMessage = result.BankAccounts.Select(r => r.Message).FirstOrDefault(r => !string.IsNullOrEmpty(r));

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    throw new ApplicationException(errorMessage);
                }
                return result.BankAccounts.Select(r => new BankAccountSummary
                {
                    Id = r.BankAccountId,
                    Description = r.Description,
                });
            }

            return new List<BankAccountSummary>();
        }

        /// <summary>
        /// Account holds the account_number text, not the numeric gl7_account_id.
        /// </summary>
        public class FinancialAccount
        {
            public string Account { get; set; }
            public string Description { get; set; }
            public BankAccountCategory Category { get; set; }
        }

        /// <summary>
        /// The parameterless constructor serves the list method's object initializer. The other
        /// constructor copies a full deposit, including the projected and actual counts and totals.
        /// </summary>
        public class FinancialDepositSummary
        {
            public FinancialDepositSummary()
            {
            }
            public FinancialDepositSummary(GL_FinancialDeposit deposit)
            {
                Id = deposit.BBDatabaseId.Value;
                Number = deposit.DepositNumber.Value;
                Date = deposit.DepositDate;
                Description = deposit.Description;
                ProjectedNumber = deposit.ProjectedNumber;
                ProjectedTotalAmount = deposit.ProjectedTotalAmount;
                ActualNumber = deposit.ActualNumber;
                ActualTotalAmount = deposit.ActualTotalAmount;
            }

            public int Id { get; set; }
            public int Number { get; set; }
            public DateTime Date { get; set; }
            public string Description { get; set; }
            public int? ProjectedNumber { get; set; }
            public decimal? ProjectedTotalAmount { get; set; }
            public int? ActualNumber { get; set; }
            public decimal? ActualTotalAmount { get; set; }
        }

        public class BankAccountSummary
        {
            public int Id { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Flattens a returned GL_PostPeople, keeping its record id, display name, change date and
        /// the three bio fields.
        /// </summary>
        public class FinancialPaymentPerson
        {
            public FinancialPaymentPerson()
            {
            }
            public FinancialPaymentPerson(GL_PostPeople person)
            {
                EA7RecordID = person.EA7RecordID;
                NameForDisplay = person.NameForDisplay;
                DateChanged = person.DateChanged;
                Bio = new FinancialPaymentPersonBio {
                    FirstName = person.Bio.FirstName,
                    LastName = person.Bio.LastName,
                    RecordType = person.Bio.RecordType
                };
            }

            public int EA7RecordID { get; set; }
            public string NameForDisplay { get; set; }
            public DateTime DateChanged { get; set; }
            public FinancialPaymentPersonBio Bio { get; set; }
        }

        public class FinancialPaymentPersonBio
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public PersonRecordType RecordType { get; set; }
        }

        /// <summary>
        /// The GL_ classes mirror the service's JSON. Because DataContract is present, Json.NET
        /// maps only members marked DataMember and uses each Name as the JSON key.
        /// </summary>
        [DataContract]
        public class GL_AccessToken
        {
            [DataMember(Name = "token")]
            public string Token { get; set; }
        }

        [DataContract]
        public class GL_FinancialAccountData
        {
            [DataMember(Name = "accounts")]
            public GL_FinancialAccount[] Accounts { get; set; }
        }

        /// <summary>
        /// Base for reply items that can carry an error text; the methods above raise the first
        /// non-empty one.
        /// </summary>
        [DataContract]
        public class GL_Item
        {
            [DataMember(Name = "message")]
            public string Message { get; set; }
        }

        [DataContract]
        public class GL_FinancialAccount : GL_Item
        {
            [DataMember(Name = "gl7_account_id")]
            public int AccountId { get; set; }
            [DataMember(Name = "description")]
            public string Description { get; set; }
            [DataMember(Name = "account_number")]
            public string AccountNumber { get; set; }
            [DataMember(Name = "category")]
            public BankAccountCategory Category { get; set; }
            [DataMember(Name = "status")]
            public BankAccountStatus Status { get; set; }
        }
        [DataContract]
        public class GL_FinancialBankAccountData
        {
            [DataMember(Name = "bank_accounts")]
            public GL_FinancialBankAccount[] BankAccounts { get; set; }
        }

        [DataContract]
        public class GL_FinancialBankAccount
        {
            [DataMember(Name = "bank_account_id")]
            public int BankAccountId { get; set; }
            [DataMember(Name = "account_id")]
            public string AccountId { get; set; }
            [DataMember(Name = "description")]
            public string Description { get; set; }
        }

        [DataContract]
        public class GL_FinancialDepositData
        {
            [DataMember(Name = "deposits")]
            public GL_FinancialDeposit[] Deposits { get; set; }
        }

        [DataContract]
        public class GL_FinancialDeposit : GL_Item
        {
            [DataMember(Name = "bank_description")]
            public string BankDescription { get; set; }
            [DataMember(Name = "bank_id")]
            public int BankId { get; set; }
            [DataMember(Name = "bank_account_id")]
            public int BankAccountId { get; set; }
            /// <summary>
            /// Nullable, so a deposit being created can leave it out of the request. The summaries
            /// require it to be present in replies.
            /// </summary>
            [DataMember(Name = "cr_deposit_id")]
            public int? BBDatabaseId { get; set; }
            /// <summary>
            /// Typed with the nested System enum declared below, not with the System namespace.
            /// </summary>
            [DataMember(Name = "system_of_origin")]
            public System SystemOfOrigin { get; set; }
            [DataMember(Name = "deposit_number")]
            public int? DepositNumber { get; set; }
            [DataMember(Name = "deposit_date")]
            public DateTime DepositDate { get; set; }
            [DataMember(Name = "entry_date")]
            public DateTime EntryDate { get; set; }
            [DataMember(Name = "deposit_status")]
            public DepositStatus DepositStatus { get; set; }
            [DataMember(Name = "description")]
            public string Description { get; set; }
            [DataMember(Name = "post_date")]
            public DateTime? PostDate { get; set; }
            [DataMember(Name = "post_status")]
            public PostStatus PostStatus { get; set; }
            [DataMember(Name = "actual_number")]
            public int? ActualNumber { get; set; }
            [DataMember(Name = "actual_total_amount")]
            public decimal? ActualTotalAmount { get; set; }
            [DataMember(Name = "projected_number")]
            public int? ProjectedNumber { get; set; }
            [DataMember(Name = "projected_total_amount")]
            public decimal? ProjectedTotalAmount { get; set; }
            [DataMember(Name = "user_defined_id")]
            public string UserDefinedID { get; set; }
        }

        [DataContract]
        public class GL_BankAccountData
        {
            [DataMember(Name = "bank_accounts")]
            public GL_BankAccount[] BankAccounts { get; set; }
        }

        [DataContract]
        public class GL_BankAccount : GL_Item
        {
            [DataMember(Name = "bank_account_id")]
            public int BankAccountId { get; set; }
            [DataMember(Name = "account_id")]
            public string AccountId { get; set; }
            [DataMember(Name = "description")]
            public string Description { get; set; }
        }

        /// <summary>
        /// Serves as both the request and the reply shape for AddPerson. ea7_record_id and
        /// date_changed are not nullable, so when they are left at 0 or the default date they are
        /// dropped from the request body.
        /// </summary>
        [DataContract]
        public class GL_PostPeople : GL_Item
        {
            [DataMember(Name = "ea7_record_id")]
            public int EA7RecordID { get; set; }
            [DataMember(Name = "name_for_display")]
            public string NameForDisplay {get;set;}
            [DataMember(Name = "date_changed")]
            public DateTime DateChanged {get;set;}
            [DataMember(Name = "bio")]
            public GL_PostPeopleBio Bio {get;set;}
        }

        [DataContract]
        public class GL_PostPeopleBio : GL_Item
        {
            [DataMember(Name = "first_name")]
            public string FirstName {get;set;}
            [DataMember(Name = "last_name")]
            public string LastName {get;set;}
            [DataMember(Name = "record_type")]
            public PersonRecordType RecordType {get;set;}
        }

        [DataContract]
        public class GL_PostPeopleData
        {
            [DataMember(Name="people")]
            public GL_PostPeople[] People { get; set; }
        }


        /// <summary>
        /// Closed takes the value 2 by implicit numbering.
        /// </summary>
        public enum DepositStatus
        {
            Open = 1,
            Closed
        }
        /// <summary>
        /// Each value is a distinct power of two, from 1 up to 256.
        /// </summary>
        public enum PaymentMethod
        {
            Check = 1,
            Cash = 2,
            COD = 4,
            CreditCard = 8,
            ReceivedEFT = 16,
            Other = 32,
            EFTAutomaticPayment = 64,
            NonEFTAutomaticPayment = 128,
            CashiersCheck = 256
        }
        public enum PersonRecordType
        {
            Individual = 1
        }

        public enum PostStatus
        {
            NotYetPosted = 1,
            Posted = 2,
            DoNotPost = 3
        }

        /// <summary>
        /// Inside GLConnect, the simple name System resolves to this enum rather than the
        /// namespace. That is why the file writes out fully qualified names with care, and a new
        /// member named like System.X here would hit the enum.
        /// </summary>
        public enum System
        {
            AccountsPayable = 4,
            StudentBilling = 16,
            CashReceipts = 2048
        }

        /// <summary>
        /// Implicit numbering gives Liability 2, FundBalance 3, Revenue 4 and Expense 5. Transfer
        /// is pinned to 7, so 6 has no member.
        /// </summary>
        public enum BankAccountCategory
        {
            Asset = 1,
            Liability,
            FundBalance,
            Revenue,
            Expense,
            Transfer = 7
        }

        /// <summary>
        /// InactiveForEntry is 2 and InactiveForAll is 3; FinancialAccountList keeps only Active
        /// accounts.
        /// </summary>
        public enum BankAccountStatus
        {
            Active = 1,
            InactiveForEntry,
            InactiveForAll
        }

    }
}
