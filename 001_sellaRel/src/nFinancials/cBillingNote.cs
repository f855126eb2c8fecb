/*
 * Business objects for tuition billing: notes with their people, note types, billing items and
 * action types. Static list and get methods pick the school's financial data provider by school
 * id, call it, and turn the rows into objects with cCBO.FillList. The CreateObject, UpdateObject
 * and DeleteObject overrides each call NotLoadedFromDb first and then hand the whole object to the
 * provider, using the object's school_id to choose it. Child collections (users, per-grade
 * amounts, distributions, posting settings) are turned into XML strings by the *Xml properties.
 * Save errors whose messages name certain database constraints are rethrown as cBLException
 * carrying a message key.
 */
using System.Collections.Generic;
using System.Linq;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nFinancials
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A dated billing note with a title, description, type text and the users attached to it.
    /// </summary>
    [DataContract]
    public class BillingNote : BaseObj, IBillingNote
    {
        /// <summary>
        /// Nullable until the note is created; BillingNoteGet treats the note as found only when Id
        /// is above zero.
        /// </summary>
        [DataMember, DALColumn("id")] public int? Id { get; set; }

        /// <summary>
        /// Has no DALColumn, unlike Type, which is read from billing_note_type_description.
        /// </summary>
        [DataMember]
        public int BillingNoteTypeId { get; set; }

        [DataMember, DALColumn("billing_note_type_description")]
        public string Type { get; set; }

        [DataMember, DALColumn("date")]
        public DateTime Date { get; set; }

        private string _title;

        [DataMember, DALColumn("title")]
        public string Title
        {
            get { return _title; }
            // Every assignment goes through ScrubText, so the field only ever holds the scrubbed
            // form of the value.
            set { _title = StringUtility.ScrubText(value); }
        }

        private string _description;

        [DataMember, DALColumn("description")]
        public string Description
        {
            get { return _description; }
            set { _description = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// Filled by BillingNoteGet from the rows the provider returns.
        /// </summary>
        [DataMember]
        public List<User> Users { get; set; }

        /// <summary>
        /// Writes only users with Id above zero, each with an id attribute, under the "users" name.
        /// For example, users with Ids 5, 0 and 7 give entries for 5 and 7 only. Returns an empty
        /// string, not null, when Users is null.
        /// </summary>
        public string UsersXml
        {
            get
            {
                return Users != null
                           ? Users.Where(r => r.Id > 0)
                                 .ToXml("users", (writer, item) =>
                                     {
                                         writer.WriteAttributeString("id", item.Id.ToString());
                                     })
                           : "";
            }
        }

        #region List

        /// <summary>
        /// The provider takes the logged-in user first and the note's user second, which is the
        /// reverse of this method's parameter order.
        /// </summary>
        public static List<BillingNote> BillingNoteList(int schoolId, int userId, int loggedInUserId)
        {
            var list =
                ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingNoteList(loggedInUserId, userId);
            return cCBO.FillList<BillingNote>(list); 
        }

        /// <summary>
        /// Builds an empty note with school_id set and passes it to the provider together with the
        /// note id; the provider fills it, and the rows it returns become Users. If Id is still
        /// null or not positive afterwards, the lifted comparison is false and null is returned.
        /// </summary>
        public static BillingNote BillingNoteGet(int schoolId, int noteId, int loggedInUserId)
        {
            var result = new BillingNote { school_id = schoolId };
            result.Users =
                cCBO.FillList<User>(((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingNoteGet(loggedInUserId, noteId, result));

            return (result.Id > 0)
                       ? result
                       : null;
        }

        /// <summary>
        /// Lists users suggested as other people for a note about the given user; as in
        /// BillingNoteList, the provider takes the logged-in user first.
        /// </summary>
        public static List<User> BillingNoteSuggestedOtherPeopleList(int schoolId, int userId, int loggedInUserId)
        {
            var list =
                ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingNoteSuggestedOtherPeopleList(
                    loggedInUserId, userId);
            return cCBO.FillList<User>(list); 
        }
        #endregion

        #region Save Methods

        /// <summary>
        /// school_id must be set, because the (int) cast needs a value. The id returned by
        /// BillingNoteSave becomes Id and is returned to the caller.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Id = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider((int)school_id)).BillingNoteSave(loggedInUserId, this);

            return (int)Id;
        }

        /// <summary>
        /// Uses the same BillingNoteSave call as CreateObject, ignores its result and always
        /// returns 0.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider((int)school_id)).BillingNoteSave(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// Deletes through the provider using this object; always returns 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider((int)school_id)).BillingNoteDelete(loggedInUserId, this);

            return 0;
        }

        #endregion

    }

    /// <summary>
    /// A billing note type entry; its fields come from TableEntry. Saving runs through Save below,
    /// which translates the duplicate-description error.
    /// </summary>
    [DataContract]
    public class BillingNoteType : TableEntry, IBillingNoteType
    {
        #region List and Get
        /// <summary>
        /// The plain list and the detail list both fill the same type; they differ only in which
        /// provider call supplies the rows.
        /// </summary>
        public static List<BillingNoteType> BillingNoteTypeList(int schoolId)
        {
            var list = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingNoteTypeList();

            return cCBO.FillList<BillingNoteType>(list); 
        }

        public static List<BillingNoteType> BillingNoteTypeDetailList(int schoolId)
        {
            var list = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingNoteTypeDetailList();
            return cCBO.FillList<BillingNoteType>(list);
        }

        #endregion

        #region Save Methods
        /// <summary>
        /// The id returned by Save becomes Id and is returned; the cast throws if it is null.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Id = Save(loggedInUserId);

            return (int)Id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // The id from Save is not needed on update, so the method returns 0.
            Save(loggedInUserId);

            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider((int)school_id)).BillingNoteTypeDelete(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// Wraps the provider save so that a clash on the description's unique index is raised as a
        /// cBLException with a message key. Any other failure is rethrown unchanged.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            int result;
            try
            {
                result = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider((int)school_id)).BillingNoteTypeSave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                // Matches the index name anywhere in the message, ignoring case.
                if (ex.Message.IndexOf("UX_billing_note_type_description", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new nBlExceptions.cBLException("ERR_BILLING_NOTE_TYPE_DESCRIPTION_UNIQUE");
                }

                // The bare throw keeps the original exception and its stack trace.
                throw;
            }

            return result;
        }
        #endregion
    }

    /// <summary>
    /// A billable item for one school year. It has an amount or multiplier, per-grade amounts,
    /// account distributions, a posting schedule and late-fee rules. The KnownType entry lets the
    /// data contract serializer handle the concrete late-fee class behind the interface-typed
    /// LateFeeSetting.
    /// </summary>
    [DataContract, KnownType(typeof(BillingItemLateFeeSetting))]
    public class BillingItem : BaseObj, IBillingItem
    {
        [DataMember, DALColumn("id")]
        public int? Id { get; set; }

        /// <summary>
        /// Per-grade amounts. Filled from the second result set in BillingItemList and from the
        /// first in BillingItemGet.
        /// </summary>
        [DataMember]
        public List<BillingItemGradeLevel> GradeLevels;

        [DataMember]
        public int SchoolYearId { get; set; }

        [DataMember, DALColumn("billing_item_header_id")]
        public int BillingItemHeaderId { get; set; }

        private string _name;

        [DataMember, DALColumn("name")]
        public string Name
        {
            get { return _name; }
            set { _name = StringUtility.ScrubText(value); }
        }

        private string _description;

        [DataMember, DALColumn("description")]
        public string Description
        {
            get { return _description; }
            set { _description = StringUtility.ScrubText(value); }
        }

        [DataMember, DALColumn("amount_method_code")]
        public cEnum.BillingItemAmountMethod AmountMethod { get; set; }
        [DataMember, DALColumn("amount")]
        public decimal? Amount { get; set; }

        /// <summary>
        /// Not stored on its own; it reads and writes Multiplier scaled by 100. Setting 7.5 stores
        /// a Multiplier of 0.075, and reading gives 7.5 again. Null passes through both ways.
        /// </summary>
        [DataMember]
        public decimal? Percentage {
            get
            {
                return Multiplier == null
                    ? (decimal?)null
                    : Multiplier.Value * 100;

            }
            set
            {
                Multiplier = value == null
                    ? (decimal?)null
                    : value.Value / 100;
            }
        }

        /// <summary>
        /// Mapped to the column but not a DataMember, so over the wire this value travels only as
        /// Percentage.
        /// </summary>
        [DALColumn("multiplier")]
        public decimal? Multiplier { get; set; }

        [DataMember, DALColumn("type_code")]
        public cEnum.BillingItemType Type { get; set; }
        [DataMember, DALColumn("in_use")]
        public bool InUse { get; set; }
        [DataMember, DALColumn("include_in_trp")]
        public bool IncludeInTRP { get; set; }
        [DataMember, DALColumn("required")]
        public bool Required { get; set; }
        [DataMember, DALColumn("generate_on_date")]
        public DateTime? GenerateOnDate { get; set; }

        [DataMember, DALColumn("late_fee")]
        public bool LateFee { get; set; }
        /// <summary>
        /// Read from the database but not serialized.
        /// </summary>
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        /// <summary>
        /// One grade's amount for a billing item. BillingItemId is used only to match rows to items
        /// when loading and is not serialized.
        /// </summary>
        [DataContract]
        public class BillingItemGradeLevel
        {
            [DALColumn("billing_item_id")]
            public int BillingItemId { get; set; }
            [DataMember, DALColumn("grade_id")]
            public int GradeId { get; set; }
            [DataMember, DALColumn("amount")]
            public decimal Amount { get; set; }
        }

        /// <summary>
        /// Skips rows with a non-positive GradeId or Amount. A grade 3 row with amount 0 is left
        /// out, which is how a grade's amount can be dropped. Returns an empty string when
        /// GradeLevels is null.
        /// </summary>
        public string GradeLevelsXml
        {
            get
            {
                return GradeLevels != null
                           ? GradeLevels.Where(r => r.GradeId > 0 && r.Amount > 0)
                                 .ToXml("grade_levels", (writer, item) =>
                                     {
                                         writer.WriteAttributeString("grade_id", item.GradeId.ToString());
                                         writer.WriteAttributeString("amount", item.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                     })
                           : "";
            }
        }

        private IBillingItemPostSetting _postSetting;

        [DataMember]
        public IBillingItemPostSetting PostSetting
        {
            // The getter never returns null: it creates a default BillingItemPostSetting on first
            // read, including after null has been assigned.
            get { return _postSetting ?? (_postSetting = new BillingItemPostSetting()); }
            set { _postSetting = value; }
        }

        /// <summary>
        /// The posting schedule for a billing item: method, day of month, month count, starting
        /// month, destination and a deferred-revenue flag.
        /// </summary>
        [DataContract]
        public class BillingItemPostSetting : IBillingItemPostSetting
        {
            [DALColumn("billing_item_id")]
            public int BillingItemId { get; set; }
            [DataMember, DALColumn("post_method_code")]
            public cEnum.BillingItemPostMethod PostMethodCode { get; set; }
            [DataMember, DALColumn("day_of_month")]
            public byte? DayOfMonth { get; set; }
            [DataMember, DALColumn("number_of_months")]
            public byte? NumberOfMonths { get; set; }
            [DataMember, DALColumn("starting_month")]
            public byte? StartingMonth { get; set; }
            [DataMember]
            public cEnum.BillingItemPostDestination PostDestinationCode { get; set; }
            [DataMember, DALColumn("post_to_deferred_revenue")]
            public bool PostToDeferredRevenue { get; set; }

            /// <summary>
            /// Returns an empty string when neither the method nor the destination is set.
            /// Otherwise it fills in whichever is missing and writes one "settings" element whose
            /// attributes are the codes as numbers.
            /// </summary>
            public string GenerateXml()
            {
                // A byte is never negative, so this tests that both codes are zero.
                if ((byte)PostMethodCode <= 0 && (byte)PostDestinationCode <= 0)
                {
                    return "";
                }

                //Defaults
                if ((byte)PostMethodCode == 0)
                {
                    PostMethodCode = cEnum.BillingItemPostMethod.Monthly;
                }

                if ((byte)PostDestinationCode == 0)
                {
                    PostDestinationCode = cEnum.BillingItemPostDestination.Or;
                }


                var sb = new System.Text.StringBuilder();
                // With OmitXmlDeclaration set, the output starts at the settings element, even
                // though WriteStartDocument is called.
                var settings = new System.Xml.XmlWriterSettings
                {
                    CheckCharacters = true,
                    CloseOutput = true,
                    OmitXmlDeclaration = true
                };

                using (var writer = System.Xml.XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("settings");


                    writer.WriteAttributeString("post_method_code", ((byte)PostMethodCode).ToString());
                    // For a nullable byte, null > 0 is false, so the optional attributes are left
                    // out when they are null or zero.
                    if (DayOfMonth > 0)
                    {
                        writer.WriteAttributeString("day_of_month", DayOfMonth.ToString());
                    }
                    if (NumberOfMonths > 0)
                    {
                        writer.WriteAttributeString("number_of_months", NumberOfMonths.ToString());
                    }
                    if (StartingMonth > 0)
                    {
                        writer.WriteAttributeString("starting_month", StartingMonth.ToString());
                    }
                    writer.WriteAttributeString("post_destination_code", ((byte)PostDestinationCode).ToString());
                    // The flag is written as 1 or 0, not true or false.
                    writer.WriteAttributeString("post_to_deferred_revenue", PostToDeferredRevenue ? "1" : "0");

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // The writer must be closed or flushed before sb is read; Close here and
                    // Dispose at the end of the using both do that.
                    writer.Close();
                }

                return sb.ToString();
            }
        }

        public string PostSettingXml
        {
            // PostSetting must hold a BillingItemPostSetting; if another IBillingItemPostSetting
            // is assigned, this cast fails.
            get { return ((BillingItemPostSetting)PostSetting).GenerateXml(); }
        }

        /// <summary>
        /// One account row for a billing item. It has an optional grade or grade level group, an
        /// account number and name, and a multiplier.
        /// </summary>
        [DataContract]
        public class BillingItemDistribution
        {
            [DataMember, DALColumn("id")]
            public int? Id { get; set; }
            [DALColumn("billing_item_id")]
            public int BillingItemId { get; set; }
            [DataMember, DALColumn("grade_id")]
            public int? GradeId { get; set; }
            [DataMember, DALColumn("grade_level_group")]
            public byte? GradeLevelGroup { get; set; }
            private string _accountNumber;

            [DataMember, DALColumn("account_number")]
            public string AccountNumber
            {
                get { return _accountNumber; }
                set { _accountNumber = StringUtility.ScrubText(value); }
            }

            private string _accountName;

            [DataMember, DALColumn("account_name")]
            public string AccountName
            {
                get { return _accountName; }
                set { _accountName = StringUtility.ScrubText(value); }
            }

            [DataMember, DALColumn("multiplier")]
            public decimal Multiplier { get; set; }
        }

        /// <summary>
        /// Filled only by BillingItemGet; BillingItemList and BillingItemFilteredList leave it
        /// null.
        /// </summary>
        [DataMember]
        public List<BillingItemDistribution> Distributions;

        /// <summary>
        /// Unlike GradeLevelsXml, no row is skipped. Id, GradeId and GradeLevelGroup are written
        /// only when they are not null. account_number and multiplier are always written.
        /// account_name is written only when it is not blank. Returns an empty string when
        /// Distributions is null.
        /// </summary>
        public string DistributionsXml
        {
            get
            {
                return Distributions != null
                           ? Distributions.ToXml("distributions", (writer, item) =>
                               {
                                   if (item.Id != null)
                                   {
                                       writer.WriteAttributeString("id", item.Id.ToString());
                                   }
                                   if (item.GradeId != null)
                                   {
                                       writer.WriteAttributeString("grade_id", item.GradeId.ToString());
                                   }
                                   if (item.GradeLevelGroup != null)
                                   {
                                       writer.WriteAttributeString("grade_level_group", item.GradeLevelGroup.ToString());
                                   }
                                   writer.WriteAttributeString("account_number", item.AccountNumber);

                                   if (!string.IsNullOrWhiteSpace(item.AccountName))
                                   {
                                       writer.WriteAttributeString("account_name", item.AccountName);
                                   }

                                   writer.WriteAttributeString("multiplier", item.Multiplier.ToString(System.Globalization.CultureInfo.InvariantCulture));
                               })
                           : "";
            }
        }

        /// <summary>
        /// Late-fee rules: minimum balance, minimum days past due, who is charged, and how the
        /// transaction and due dates are set. Every member is nullable, so an unset rule stays
        /// null.
        /// </summary>
        [DataContract]
        public class BillingItemLateFeeSetting : IBillingItemLateFeeSetting
        {           
            [DataMember, DALColumn("late_fee_min_balance")]
            public decimal? MinBalance { get; set; }
            [DataMember, DALColumn("late_fee_min_days_past_due")]
            public int? MinDaysPastDue { get; set; }
            [DataMember, DALColumn("late_fee_responsibility_type_code")]
            public cEnum.LateFeeResponsibilityType? ResponsibilityType { get; set; }
            [DataMember, DALColumn("late_fee_family_responsibility_charge_code")]
            public cEnum.LateFeeFamilyResponsibilityCharge? FamilyResponsibilityCharge { get; set; }
            [DataMember, DALColumn("late_fee_tran_date_type_code")]
            public cEnum.LateFeeTranDateType? TranDateType { get; set; }
            [DataMember, DALColumn("late_fee_tran_date_day")]
            public int? TranDateDay { get; set; }
            [DataMember, DALColumn("late_fee_tran_date_month_code")]
            public cEnum.MonthCurrentNext? TranDateMonth { get; set; }
            [DataMember, DALColumn("late_fee_due_date_type_code")]
            public cEnum.LateFeeDueDateType? DueDateType { get; set; }
            [DataMember, DALColumn("late_fee_due_date_day")]
            public int? DueDateDay { get; set; }
            [DataMember, DALColumn("late_fee_due_date_month_code")]
            public cEnum.MonthCurrentNext? DueDateMonth { get; set; }
        }

        /// <summary>
        /// Like PostSetting, the getter creates a default BillingItemLateFeeSetting on first read,
        /// so it never returns null. DALSubInfo names that concrete class for the interface-typed
        /// property.
        /// </summary>
        [DataMember, DALSubInfo(typeof(BillingItemLateFeeSetting))]
        public IBillingItemLateFeeSetting LateFeeSetting
        {
            get { return _lateFeeSetting ?? (_lateFeeSetting = new BillingItemLateFeeSetting()); }
            set { _lateFeeSetting = value; }
        }
        private IBillingItemLateFeeSetting _lateFeeSetting;

        #region List
        
        /// <summary>
        /// Reads two result sets from one reader: billing items first, then grade-level rows. Each
        /// grade row is attached to the item whose Id equals its BillingItemId. Rows with no
        /// matching item are dropped, and items with no rows keep GradeLevels null.
        /// </summary>
        public static List<BillingItem> BillingItemList(int schoolId, int schoolYearId, int loggedInUserId)
        {
            List<BillingItem> result = null;
            using (var dr =
                ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingItemList(loggedInUserId, schoolYearId))
            {
                result = cCBO.FillList<BillingItem>(dr, false);

                // Moves the reader to the grade-level result set; this step must come after the
                // items are filled.
                dr.NextResult();
                foreach (var gradeLevel in cCBO.FillList<BillingItemGradeLevel>(dr))
                {
                    // A linear search per grade row, so the cost grows with items times rows.
                    var billingItem = result.FirstOrDefault(b => b.Id == gradeLevel.BillingItemId && b.Id.HasValue);
                    if (billingItem != null)
                    {
                        if (billingItem.GradeLevels == null)
                            billingItem.GradeLevels = new List<BillingItemGradeLevel>();

                        billingItem.GradeLevels.Add(gradeLevel);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Items for one grade in a school year; these come without grade levels or distributions.
        /// </summary>
        public static List<BillingItem> BillingItemFilteredList(int schoolId, int schoolYearId, int gradeId, int loggedInUserId)
        {
            var list =
                ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingItemFilteredList(
                    loggedInUserId, schoolYearId, gradeId);

            return cCBO.FillList<BillingItem>(list);
        }

        /// <summary>
        /// The provider fills the passed-in item and returns a reader. Its first result set holds
        /// grade levels and its second holds distributions. Here GradeLevels is always assigned
        /// from the fill, unlike in BillingItemList. Returns null when Id is not positive after the
        /// call.
        /// </summary>
        public static BillingItem BillingItemGet(int schoolId, int id, int loggedInUserId)
        {
            var result = new BillingItem { school_id = schoolId };

            using (var dr = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingItemGet(loggedInUserId, id, result))
            {
                result.GradeLevels =
                    cCBO.FillList<BillingItemGradeLevel>(dr, false);

                dr.NextResult();

                result.Distributions = cCBO.FillList<BillingItemDistribution>(dr, false);
            }

            return (result.Id > 0)
                       ? result
                       : null;
        }

        #endregion

        #region Save Methods

        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // The cast throws if Save hands back no id, and school_id must already be set.
            Id = Save(loggedInUserId);

            return (int)Id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // Saves the same way as CreateObject but ignores the returned id and returns 0.
            Save(loggedInUserId);

            return 0;
        }

        /// <summary>
        /// Turns three known database failures into cBLException keys, checked in order so the
        /// first match wins. For example, a message containing CK_billing_item_description becomes
        /// ERR_BILLINGITEMS_NAME_UNIQUE. Any other message is rethrown as is.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            int result;
            try
            {
                result = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider((int)school_id)).BillingItemSave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                // The provider message already contains this key; it is raised again with the same
                // key as a cBLException.
                if (ex.Message.IndexOf("ERR_BILLINGITEM_INVALID_DISTRIBUTION_PERCENTAGES", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new nBlExceptions.cBLException("ERR_BILLINGITEM_INVALID_DISTRIBUTION_PERCENTAGES");
                }
                if (ex.Message.IndexOf("CK_billing_item_description", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new nBlExceptions.cBLException("ERR_BILLINGITEMS_NAME_UNIQUE");
                }
                // A clash on this index is reported as ERR_BILLINGITEMS_LATEFEE_UNIQUE.
                if (ex.Message.IndexOf("IX_billing_item_school_year_late_fee", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new nBlExceptions.cBLException("ERR_BILLINGITEMS_LATEFEE_UNIQUE");
                }

                throw;
            }

            return result;
        }

        /// <summary>
        /// There is no error translation on delete; provider exceptions pass straight through.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider((int)school_id)).BillingItemDelete(loggedInUserId, this);

            return 0;
        }
        #endregion
    }

    /// <summary>
    /// A billing action type entry with the same list, save and delete pattern as BillingNoteType,
    /// using the action-type provider calls.
    /// </summary>
    [DataContract]
    public class BillingActionType : TableEntry, IBillingActionType
    {
        #region List and Get
        /// <summary>
        /// The plain list and the detail list both fill BillingActionType; only the provider call
        /// differs.
        /// </summary>
        public static List<BillingActionType> BillingActionTypeList(int schoolId)
        {
            var list = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingActionTypeList();

            return cCBO.FillList<BillingActionType>(list);
        }

        public static List<BillingActionType> BillingActionTypeDetailList(int schoolId)
        {
            var list = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingActionTypeDetailList();
            return cCBO.FillList<BillingActionType>(list);
        }

        #endregion

        #region Save Methods
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // The id returned by Save becomes Id; the cast throws if it is null.
            Id = Save(loggedInUserId);

            return (int)Id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Save(loggedInUserId);

            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider((int)school_id)).BillingActionTypeDelete(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// A clash on the action type description's unique index is rethrown as
        /// ERR_BILLING_ACTION_TYPE_DESCRIPTION_UNIQUE; any other exception is rethrown unchanged
        /// with its stack trace.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            int result;
            try
            {
                result = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider((int)school_id)).BillingActionTypeSave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                if (ex.Message.IndexOf("UX_billing_action_type_description", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new nBlExceptions.cBLException("ERR_BILLING_ACTION_TYPE_DESCRIPTION_UNIQUE");
                }

                throw;
            }

            return result;
        }
        #endregion
    }
}
