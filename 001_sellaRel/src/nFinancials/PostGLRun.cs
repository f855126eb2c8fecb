/*
 * Models a general-ledger posting run and the transactions it posts. Static methods fetch a run,
 * list runs in a date range, mark a run posted and read the posting status, each through the
 * school's provider. PostGLRunTransactionList loads a run's rows and then gives each row that has
 * no journal reference one built from the school's JournalPostingSetting. FileWriter turns those
 * rows into CSV text; properties tagged with PostGLRunExportField supply both the header names and
 * the cell values. PostGLRunFindTransactionParameter carries the search filters and renders its
 * lists as XML strings for the provider.
 */
using quateBex;
using clEnum;
using sellaRel.nTools;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace sellaRel.nFinancials
{
    [DataContract()]
    public class PostGLRun : BaseObj, IPostGLRun
    {
        /// <summary>
        /// This is created on first read by FindTransactionParameters and is never handed out as
        /// null.
        /// </summary>
        private IPostGLRunFindTransactionParameter _findParameters;

        [DataMember]
		[DALColumn("id")]
        public int? Id { get; set; }

        [DataMember]
		[DALColumn("debit_total")]
        public decimal DebitTotal { get; set; }

        [DataMember]
		[DALColumn("credit_total")]
        public decimal CreditTotal { get; set; }

        [DataMember]
		[DALColumn("number_transactions")]
        public int NumberTransactions { get; set; }

        [DataMember]
		[DALColumn("run_date")]
        public DateTime? RunDate { get; set; }

        [DataMember]
		[DALColumn("run_user_id")]
        public int RunUserId { get; set; }

        private string _runUserName;
        [DataMember]
		[DALColumn("run_user_name")]
        public string RunUserName
        {
            get { return _runUserName; }
            set { _runUserName = StringUtility.ScrubText(value); }
        }

        [DataMember]
        public bool Temporary { get; set; }

        [DataMember]
        public IPostGLRunFindTransactionParameter FindTransactionParameters
        {
            get
            {
                // A null field, including one set to null through the setter, is replaced by a new
                // PostGLRunFindTransactionParameter. That new object is kept, so later reads
                // return the same instance.
                return _findParameters ?? (_findParameters = new PostGLRunFindTransactionParameter());
            }
            set
            {
                _findParameters = value;
            }
        }

        public string FileName
        {
            get
            {
                // For example, run 42 gives "PostToGL_<sortable date>_42.csv". Without a RunDate
                // the date part is empty, giving "PostToGL__42.csv". A null Id leaves the part
                // after the last underscore empty.
                return string.Format("PostToGL_{0}_{1}.csv", RunDate.HasValue ? RunDate.Value.Date.ToSortableDateString() : "", this.Id);
            }
        }

        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // The provider returns the new run's key, and it becomes Id; school_id must be set or
            // .Value throws.
            Id = DbProviderFactory.GetDbProvider(
                school_id.Value).PostGLRunSave(loggedInUserId, this);
            return Id.Value;
        }

        public static PostGLRun PostGLRunGet(int schoolId, int loggedInUserId, int? postGLRunId)
        {
            // The provider receives this instance, which carries the school and run id, and the
            // same object is returned, so whatever the provider sets on it reaches the caller.
            var instance = new PostGLRun()
            {
                school_id = schoolId,
                Id = postGLRunId
            };
            DbProviderFactory.GetDbProvider(schoolId).PostGLRunGet(loggedInUserId, instance);
            return instance;
        }

        public static List<PostGLRun> PostGLRunList(int schoolId, int loggedInUserId, DateTime? start, DateTime? end)
        {
            return cCBO.FillList<PostGLRun>(DbProviderFactory.GetDbProvider(schoolId).PostGLRunList(loggedInUserId, start, end));
        }

        public static void PostGLRunMarkPosted(int schoolId, int loggedInUserId, int postGLRunId)
        {
            DbProviderFactory.GetDbProvider(schoolId).PostGLRunMarkPosted(loggedInUserId, postGLRunId);
        }

        public static PostGLRun PostGLRunStatusGet(int schoolId, int loggedInUserId)
        {
            // This follows the same pattern as PostGLRunGet, but no run id is given; only the
            // school is set before the provider call.
            var instance = new PostGLRun()
            {
                school_id = schoolId
            };
            DbProviderFactory.GetDbProvider(schoolId).PostGLRunStatusGet(loggedInUserId, instance);
            return instance;
        }

        public static List<PostGLRun.PostTransaction> PostGLRunTransactionList(
            int schoolId,
            int loggedInUserId,
            int postGLRunId)
        {
            cList<PostGLRun.PostTransaction> list = 
                cCBO.FillList<PostGLRun.PostTransaction>(
                DbProviderFactory.GetDbProvider(schoolId).PostGLRunTransactionList(loggedInUserId, postGLRunId));
            // References are filled in after loading, so the caller and FileWriter always see rows
            // with a reference.
            PopulateJournalReferences(list, schoolId, loggedInUserId);
            return list;
        }

        private static void PopulateJournalReferences(List<PostTransaction> list, int schoolId, int loggedInUserId)
        {
            // An empty list skips the settings lookup altogether.
            if (list.Count > 0)
            {
                // some transaction will not have a journal reference
                var setting = JournalPostingSetting.JournalPostingSettingGet(schoolId, loggedInUserId);
                // The parts are sorted by SortOrder once and reused for every row, so the
                // reference pieces always appear in that order.
                var reference = setting.Parts.OrderBy(r => r.SortOrder).ToList();
                foreach (var item in list)
                {
                    // A row that already has a reference keeps it as is, without the prefix. A
                    // null or empty one gets the setting's prefix followed by the built text.
                    if (string.IsNullOrEmpty(item.JournalReference))
                    {
                        item.JournalReference = setting.JournalReferencePrefix + BuildJournalReference(item, reference);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the parts in the given order and appends text only for parts whose TransactionType
        /// equals the row's. A FieldId not listed in the switch appends nothing. For example, the
        /// parts LastName, Space, TransactionId on a row for Smith with transaction 15 give "Smith
        /// 15".
        /// </summary>
        internal static string BuildJournalReference(PostTransaction row, List<JournalPostingSetting.ReferencePart> parts)
        {
            var builder = new StringBuilder(100);
            foreach (var part in parts)
            {
                if (part.TransactionType == row.TransactionType)
                {
                    switch (part.FieldId)
                    {
                        case cEnum.PostingReferenceField.Space:
                            builder.Append(" ");
                            break;
                        case cEnum.PostingReferenceField.Dash:
                            builder.Append("-");
                            break;
                        case cEnum.PostingReferenceField.UserId:
                            // StringBuilder.Append with a null value appends nothing, so a row
                            // with no user, or with empty name fields, contributes no text for
                            // those parts.
                            builder.Append(row.UserId);
                            break;
                        case cEnum.PostingReferenceField.LastName:
                            builder.Append(row.UserLastName);
                            break;
                        case cEnum.PostingReferenceField.MiddleName:
                            builder.Append(row.UserMiddleName);
                            break;
                        case cEnum.PostingReferenceField.FirstName:
                            builder.Append(row.UserFirstName);
                            break;
                        case cEnum.PostingReferenceField.TransactionType:
                            builder.Append(Common.BuildTransactionName(row.TransactionType));
                            break;
                        case cEnum.PostingReferenceField.TransactionId:
                            builder.Append(row.TransactionId);
                            break;
                        case cEnum.PostingReferenceField.PayType:
                            // A pay type part adds text only when the row has a pay type.
                            if (row.PayType.HasValue)
                            {
                                builder.Append(Common.BuildPayType(row.PayType.Value));
                            }
                            break;
                        case cEnum.PostingReferenceField.ChargeFor:
                            builder.Append("Charge for");
                            break;
                        case cEnum.PostingReferenceField.PaymentFor:
                            builder.Append("Payment for");
                            break;
                        case cEnum.PostingReferenceField.CreditFor:
                            builder.Append("Credit for");
                            break;
                        case cEnum.PostingReferenceField.EnrollmentDepositFor:
                            builder.Append("Enrollment deposit for");
                            break;
                    }
                }
            }
            // This fallback runs when no part matched or every matching part added nothing, giving
            // for example "<transaction name> TransID-15 DistID-3". The caller still puts the
            // prefix in front of it.
            if (builder.Length == 0)
            {
                builder.Append(string.Format("{0} TransID-{1} DistID-{2}", Common.BuildTransactionName(row.TransactionType), row.TransactionId, row.DistributionId));
            }
            return builder.ToString();
        }
        
        public class FileWriter
        {
            /// <summary>
            /// Loads the run's transactions, with references already filled in, and returns the
            /// whole CSV as one string.
            /// </summary>
            public static string GetDataFile(int schoolId, int loggedInUserId, int postGLRunId)
            {
                return GetDataFile(PostGLRunTransactionList(schoolId, loggedInUserId, postGLRunId));
            }
            
            private static string GetDataFile(List<PostTransaction> dataItems)
            {
                var list = new List<string>();
                var properties = GetExportableProperties();
                // The header row is always written, so a run with no transactions yields a file
                // holding only the header line.
                list.Add(GetHeaderRow(properties));
                if (dataItems.Count > 0)
                {
                    // Header and data rows come from the same property list, so every cell lines
                    // up under its header.
                    var propertyInfos = properties.Select(p => p.Value).ToList();
                    foreach (var item in dataItems)
                    {
                        list.Add(GetDataRow(propertyInfos, item));
                    }
                }
                // Rows are joined with Environment.NewLine, and there is no newline after the last
                // row.
                return string.Join(Environment.NewLine, list);
            }
            
            private static string GetDataRow(List<PropertyInfo> propertyInfos, PostTransaction item)
            {
                var dataItems = propertyInfos.Select(p => 
                    {
                        // Each value is read through reflection. string.Join later turns it into
                        // text with its ToString under the current culture, and a null becomes
                        // empty.
                        return p.GetValue(item);
                    }
                 ).ToList();
                // Every value is wrapped in double quotes and the values are separated by commas;
                // for example, 12.50 and Debit give "12.50","Debit".
                return '\"'
                    + string.Join("\",\"",dataItems)
                    + '\"'
                ;
            }
            
            private static List<KeyValuePair<string, PropertyInfo>> GetExportableProperties()
            {
                // The column order is the order in which cCBO.GetPropertyInfo returns the
                // properties of PostTransaction.
                var properties = cCBO.GetPropertyInfo(typeof(PostTransaction));
                var valueList = new List<KeyValuePair<string, PropertyInfo>>();
                foreach (var item in properties)
                {
                    // Only properties that carry PostGLRunExportField become columns, and the
                    // attribute's FieldName is the header text.
                    var dealAttributes = (PostGLRunExportField)item.GetCustomAttributes(typeof(PostGLRunExportField), false).FirstOrDefault();
                    if (dealAttributes != null)
                    {
                        valueList.Add(new KeyValuePair<string,PropertyInfo>(dealAttributes.FieldName, item));
                    }
                }
                return valueList;
            }
            
            private static string GetHeaderRow(List<KeyValuePair<string, PropertyInfo>> properties)
            {
                var names = properties.Select(p=>p.Key);
                return '\"'
                    + string.Join("\",\"", names)
                    + '\"'
                ;
            }
        }
        
        [DataContract()]
        public class PostTransaction
        {
            private string _accountName;
            private string _accountNumber;
            private string _journal_reference;
            private string _user_lastname;
            private string _user_middlename;
            private string _user_firstname;
            
            [DataMember]
			[DALColumn("id")]
            public int? Id { get; set; }

            [DALColumn("transaction_id")]
            [DataMember]
            public int TransactionId { get; set; }

            [DALColumn("distribution_id")]
            [DataMember]
            public int DistributionId { get; set; }

            [DALColumn("type_code")]
            [DataMember]
            public cEnum.TransactionType TransactionType { get; set; }

            [DataMember]
            public string TransactionName
            {
                get
                {
                    // For example, transaction 15 gives "<transaction name> - 15". This value is
                    // serialized but is not one of the CSV columns.
                    return Common.BuildTransactionName(TransactionType) + " - " + TransactionId.ToString();
                }
            }

            [DataMember]
			[DALColumn("account_name")]
            public string AccountName
            {
                get { return _accountName; }
                set { _accountName = StringUtility.ScrubText(value); }
            }

            [DataMember]
			[DALColumn("debit_amount")]
            public decimal? DebitAmount { get; set; }

            [DALColumn("credit_amount")]
            [DataMember]
            public decimal? CreditAmount { get; set; }

            [DALColumn("post_date")]
            [DataMember]
            public DateTime? PostDate { get; set; }

            
            [PostGLRunExportField("Batch Number")]
            public string BatchNumber
            {
                get
                {
                    // Every exported row carries the fixed text "BatchNumber" in this column;
                    // BatchImportID and Journal work the same way.
                    return "BatchNumber";
                }
            }
            
            [PostGLRunExportField("Batch Import ID")]
            public string BatchImportID
            {
                get
                {
                    return "BatchImportID";
                }
            }

            [DALColumn("account_number")]
            [PostGLRunExportField("Account number")]
            [DataMember]
            public string AccountNumber
            {
                get { return _accountNumber; }
                set { _accountNumber = StringUtility.ScrubText(value); }
            }

            [PostGLRunExportField("Post date")]
            public string PostDateCsv
            {
                get
                {
                    // When PostDate is missing, the date used is today's date at the time of
                    // export, so re-exporting on another day gives a different value.
                    return (PostDate.HasValue ? PostDate.Value.Date : DateTime.Today).ToSortableDateString();
                }
            }
            
            [PostGLRunExportField("Type")]
            public string DistributionType
            {
                get
                {
                    // Any CreditAmount value, even zero, makes the row a Credit; only a null
                    // credit makes it a Debit.
                    return this.CreditAmount.HasValue ? "Credit" : "Debit";
                }
            }
            
            [PostGLRunExportField("Amount")]
            public decimal Amount
            {
                get
                {
                    // The credit amount wins when both are set. With neither set, the amount is 0.
                    return this.CreditAmount ?? this.DebitAmount ?? 0;
                }
            }
            
            [PostGLRunExportField("Journal")]
            public string Journal
            {
                get
                {
                    return "PostFromOnAccount";
                }
            }
            
            [PostGLRunExportField("Journal Reference")]
            [DataMember]
            public string JournalReference
            {
                get { return _journal_reference; }
                set { _journal_reference = StringUtility.ScrubText(value); }
            }
            
            /// <summary>
            /// This repeats Amount, so the same figure appears in two CSV columns under different
            /// headers.
            /// </summary>
            [PostGLRunExportField("Transaction Distribution Amount")]
            public decimal DistributionAmount
            {
                get
                {
                    return this.Amount;
                }
            }
            
            [DataMember]
			[DALColumn("user_id")]
            public int? UserId { get; set; }

            [DataMember]
			[DALColumn("lastname")]
            public string UserLastName
            {
                get { return _user_lastname; }
                set { _user_lastname = StringUtility.ScrubText(value); }
            }

            [DataMember]
			[DALColumn("middlename")]
            public string UserMiddleName
            {
                get { return _user_middlename; }
                set { _user_middlename = StringUtility.ScrubText(value); }
            }

            [DataMember]
			[DALColumn("firstname")]
            public string UserFirstName
            {
                get { return _user_firstname; }
                set { _user_firstname = StringUtility.ScrubText(value); }
            }

            [DataMember]
			[DALColumn("pay_type_code")]
            public cEnum.PaymentPayType? PayType { get; set; }
        }

        [DataContract]
        public class PostGLRunFindTransactionParameter : IPostGLRunFindTransactionParameter
        {

            [DataMember]
            public DateTime? StartDate { get; set; }

            [DataMember]
            public DateTime? EndDate { get; set; }

            [DataMember]
            public List<cEnum.TransactionType> TransactionTypes { get; set; }

            /// <summary>
            /// When TransactionTypes is null the result is an empty string. Otherwise the list goes
            /// to ToXml with the root name "trans_types", and each item is written with its integer
            /// enum value in a type_code attribute.
            /// </summary>
            public string TransactionTypesXml
            {
                get
                {
                    if (this.TransactionTypes != null)
                    {
                        return TransactionTypes.ToXml("trans_types", (writer, item) =>
                          {
                              writer.WriteAttributeString("type_code", ((int)item).ToString());
                          }
                        );
                    }
                    else
                    {
                        return "";
                    }
                }
            }

            [DataMember]
            public List<PostGLRunParameterBillingItem> BillingItems;

            public string BillingItemsXml
            {
                get
                {
                    if (this.BillingItems != null)
                    {
                        // If any item's id is null, zero or negative, the property returns null
                        // instead of XML. A null list gives an empty string instead, so callers
                        // see two different kinds of empty result.
                        if (BillingItems.Exists(r => r.BillingItemHeaderId.GetValueOrDefault() <= 0))
                        {
                            // a billing item id is not defined
                            return null;
                        }
                        else
                        {
                            return BillingItems.ToXml("billing_items", (writer, item) =>
                              {
                                  // By this point every id is positive, so each ToString writes a
                                  // number into the id attribute.
                                  writer.WriteAttributeString("id", item.BillingItemHeaderId.ToString());
                              }
                            );
                        }
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }

        [DataContract]
        public class PostGLRunParameterBillingItem
        {
            [DataMember]
			[DALColumn("billing_item_header_id")]
            public int? BillingItemHeaderId { get; set; }
        }
    }

    /// <summary>
    /// Can be placed only on properties, at most once on each, and is inherited by overriding
    /// properties. FileWriter reads it with inherit set to false.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PostGLRunExportField : Attribute
    {
        public PostGLRunExportField(string fieldName)
        {
            // FieldName is used as the CSV header text for the tagged property.
            this.FieldName = fieldName;
        }

        public string FieldName
        {
            get;
            set;
        }
    }
}
