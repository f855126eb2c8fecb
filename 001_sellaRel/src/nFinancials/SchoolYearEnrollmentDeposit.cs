/*
 * Holds one school year's enrollment deposit setup: scalar settings plus four child lists for
 * amounts, payment dates, billing items and account distributions. The static getter fills the
 * scalars through the provider, then reads the four lists from one reader in a fixed result-set
 * order. Create and update both go through Save, which checks the amount date ranges before any
 * database call and turns known database error text into cBLException codes. Each child list can
 * also be rendered as an XML string, with attribute names that match its column names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;
using clEnum;

namespace sellaRel.nFinancials {
    [System.Runtime.Serialization.DataContract()]
    public class SchoolYearEnrollmentDeposit : BaseObj, quateBex.nBusObjInterfaces.nFinancials.ISchoolYearEnrollmentDeposit {

        #region properties

        /// <summary>
        /// Backing field for Description; it only ever holds text that has passed through
        /// StringUtility.ScrubText.
        /// </summary>
        private string _description;

        /// <summary>
        /// Amount rows keyed by grade, payment plan, student status and optional date range; when
        /// AmountMethod is AmountsByDate their ranges must chain without gaps (see
        /// ValidateAmountDates).
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public List<SchoolYearEnrollmentDepositAmount> Amounts;
        /// <summary>
        /// Loaded in ascending Date order by the getter; Save fails with
        /// ERR_ENROLLMENTDEPOSIT_UNIQUEDATE if two entries collide on the date key.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public List<SchoolYearEnrollmentDepositDate> Dates;
        [System.Runtime.Serialization.DataMember()]
        public List<SchoolYearEnrollmentDepositBillingItem> BillingItems;
        [System.Runtime.Serialization.DataMember()]
        public List<SchoolYearEnrollmentDepositDistribution> Distributions;

        [System.Runtime.Serialization.DataMember()]
        public int? Id { get; set; }
        [System.Runtime.Serialization.DataMember()]
        public int SchoolYearId { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string Description {
            get {
                return _description;
            }
            set {
                _description = StringUtility.ScrubText(value);
            }
        }

        [System.Runtime.Serialization.DataMember()]
        public cEnum.EnrollmentDepositAmountMethod AmountMethod { get; set; }

        /// <summary>
        /// Fraction form of Percentage and not a data member, so serialization carries the value
        /// only through Percentage; for example, setting Percentage to 25 stores 0.25 here, and
        /// reading gives back 25.00.
        /// </summary>
        public decimal? Multiplier { get; set; }

        /// <summary>
        /// Null passes through in both directions, so a missing multiplier stays missing rather
        /// than becoming zero.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public decimal? Percentage {
            get {
                if ((Multiplier == null)) {
                    return ((decimal?)(null));
                }
                return (Multiplier.Value * ((decimal)(100)));
            }
            set {
                decimal? temp_Multiplier;
                if ((value == null)) {
                    temp_Multiplier = ((decimal?)(null));
                } else {
                    temp_Multiplier = (value.Value / ((decimal)(100)));
                }
                Multiplier = temp_Multiplier;
            }
        }

        [System.Runtime.Serialization.DataMember()]
        public cEnum.EnrollmentDepositFinancialAidMethod FinancialAidMethod { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public cEnum.EnrollmentDepositFacultyMethod FacultyMethod { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public cEnum.DisbursementMethod DisbursementMethod { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public DateTime? DisbursementDate { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public cEnum.ChargeInclusionMethod ChargeInclusionMethod { get; set; }

        /// <summary>
        /// Returns an empty string when Amounts is null; otherwise each row gets an attribute only
        /// for its non-null values, so absent attributes mean unset rather than zero.
        /// </summary>
        public string AmountsXml {
            get {
                if ((Amounts != null)) {
                    return Amounts.ToXml("amounts", (w, item) => {
                        if ((item.Id != null)) {
                            w.WriteAttributeString("id", item.Id.Value.ToString());
                        }
                        if ((item.GradeId != null)) {
                            w.WriteAttributeString("grade_id", item.GradeId.Value.ToString());
                        }
                        if ((item.PaymentPlanId != null)) {
                            w.WriteAttributeString("payment_plan_id", item.PaymentPlanId.Value.ToString());
                        }
                        if ((item.StudentStatus != null)) {
                            // The student status is written as the enum's integer code, matching
                            // the student_status_code column.
                            w.WriteAttributeString("student_status_code", ((int)(item.StudentStatus.Value)).ToString());
                        }
                        if ((item.StartDate != null)) {
                            // Dates use ToSortableDateString so the XML does not depend on the
                            // display format.
                            w.WriteAttributeString("start_date", item.StartDate.Value.ToSortableDateString());
                        }
                        if ((item.EndDate != null)) {
                            w.WriteAttributeString("end_date", item.EndDate.Value.ToSortableDateString());
                        }
                        if ((item.Amount != null)) {
                            w.WriteAttributeString("amount", item.Amount.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                        // Aid amounts are written only when FinancialAidMethod is Amount, so
                        // values left on rows under another method are dropped from the XML even
                        // though the rows still hold them.
                        if ((((item.AmountWhenAidRequested != null) && (FinancialAidMethod == cEnum.EnrollmentDepositFinancialAidMethod.Amount)) && (item.AmountWhenAidRequested != null))) {
                            w.WriteAttributeString("amount_when_aid_requested", item.AmountWhenAidRequested.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                        if ((((item.AmountWhenAidAwarded != null) && (FinancialAidMethod == cEnum.EnrollmentDepositFinancialAidMethod.Amount)) && (item.AmountWhenAidAwarded != null))) {
                            w.WriteAttributeString("amount_when_aid_awarded", item.AmountWhenAidAwarded.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                        // The faculty amount follows the same rule, keyed on FacultyMethod being
                        // Amount.
                        if ((((item.AmountWhenFaculty != null) && (FacultyMethod == cEnum.EnrollmentDepositFacultyMethod.Amount)) && (item.AmountWhenFaculty != null))) {
                            w.WriteAttributeString("amount_when_faculty", item.AmountWhenFaculty.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                    });
                }
                return "";
            }
        }

        /// <summary>
        /// Date and Multiplier are non-nullable, so both attributes are always written for every
        /// entry.
        /// </summary>
        public string DatesXml {
            get {
                if ((Dates != null)) {
                    return Dates.ToXml("dates", (w, item) => {
                        w.WriteAttributeString("date", item.Date.ToSortableDateString());
                        w.WriteAttributeString("multiplier", item.Multiplier.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    });
                }
                return "";
            }
        }

        /// <summary>
        /// Each billing item is written only as its header id, under the attribute name id.
        /// </summary>
        public string BillingItemsXml {
            get {
                if ((BillingItems != null)) {
                    return BillingItems.ToXml("billing_items", (w, item) => {
                        w.WriteAttributeString("id", item.BillingItemHeaderId.ToString());
                    });
                }
                return "";
            }
        }

        /// <summary>
        /// account_number is always written, while id and account_name appear only when set and
        /// non-blank.
        /// </summary>
        public string DistributionsXml {
            get {
                if ((Distributions != null)) {
                    return Distributions.ToXml("distributions", (w, item) => {
                        if ((item.Id != null)) {
                            w.WriteAttributeString("id", item.Id.ToString());
                        }
                        w.WriteAttributeString("account_number", item.AccountNumber);
                        if ((string.IsNullOrWhiteSpace(item.AccountName) == false)) {
                            w.WriteAttributeString("account_name", item.AccountName);
                        }
                        w.WriteAttributeString("multiplier", item.Multiplier.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    });
                }
                return "";
            }
        }

        #endregion

        #region database code

        /// <summary>
        /// Returns null when the provider leaves Id unset or not positive, which is the not-found
        /// case.
        /// </summary>
        public static SchoolYearEnrollmentDeposit SchoolYearEnrollmentDepositGet(int schoolId, int id, int loggedInUserId) {

            var obj = new SchoolYearEnrollmentDeposit {school_id = schoolId};

            // The provider fills the scalar fields on obj and returns a reader whose result sets
            // come in the order amounts, dates, billing items, distributions; the NextResult calls
            // below must keep that order.
            using (var reader = DbProviderFactory.GetDbProvider(schoolId).SchoolYearEnrollmentDepositGet(loggedInUserId, id, obj)) {
                obj.Amounts = cCBO.FillList<SchoolYearEnrollmentDepositAmount>(reader);
                reader.NextResult();
                // Sorted in memory, so callers see dates in chronological order whatever order the
                // database returns.
                obj.Dates = cCBO.FillList<SchoolYearEnrollmentDepositDate>(reader).OrderBy(r => r.Date).ToList();
                reader.NextResult();
                obj.BillingItems = cCBO.FillList<SchoolYearEnrollmentDepositBillingItem>(reader);
                reader.NextResult();
                obj.Distributions = cCBO.FillList<SchoolYearEnrollmentDepositDistribution>(reader);
            }
            // With a null Id, the lifted comparison Id > 0 is already false, so null Ids also
            // return null.
            if (((obj.Id > 0) && (obj.Id != null))) {
                return obj;
            } else {
                return null;
            }
        }


        /// <summary>
        /// The value returned by Save becomes the new Id, which is then returned to the caller.
        /// </summary>
        protected override int CreateObject(int loggedInUserId) {

            NotLoadedFromDb();

            Id = Save(loggedInUserId);
            return Id.Value;
        }

        /// <summary>
        /// Save's return value is ignored here; the existing Id stays as it is and 0 is returned.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId) {

            // perform object specific action
            NotLoadedFromDb();

            Save(loggedInUserId);
            return 0;
        }


        /// <summary>
        /// Validation runs first, so a bad amount date chain throws before anything is sent to the
        /// database.
        /// </summary>
        private int Save(int loggedInUserId) {
            try {

                // # This is for advanced check
                // #
                ValidateAmountDates();


                // #
                // # database call.
                // #
                return DbProviderFactory.GetDbProvider(school_id.Value).SchoolYearEnrollmentDepositSave(loggedInUserId, this);

            } catch (Exception e) {

                // Known markers in the exception message are replaced with a cBLException carrying
                // just the marker code; any other error is rethrown unchanged by the bare throw,
                // which keeps its stack trace.
                if ((e.Message.IndexOf("ERR_ENROLLMENTDEPOSIT_INVALID_DISBURSEMENT_SCHEDULE", System.StringComparison.OrdinalIgnoreCase) > -1)) {
                    throw new cBLException("ERR_ENROLLMENTDEPOSIT_INVALID_DISBURSEMENT_SCHEDULE", ExceptionCode.SEVERE);
                }
                if ((e.Message.IndexOf("ERR_ENROLLMENTDEPOSIT_BILLING_ITEM_MISSING", System.StringComparison.OrdinalIgnoreCase) > -1)) {
                    throw new cBLException("ERR_ENROLLMENTDEPOSIT_BILLING_ITEM_MISSING", ExceptionCode.SEVERE);
                }
                // A duplicate key on the deposit date table, for example two Dates entries on the
                // same day, is reported as ERR_ENROLLMENTDEPOSIT_UNIQUEDATE.
                if ((e.Message.IndexOf("PK_school_year_enrollment_deposit_date", System.StringComparison.OrdinalIgnoreCase) > -1)) {
                    throw new cBLException("ERR_ENROLLMENTDEPOSIT_UNIQUEDATE", ExceptionCode.SEVERE);
                }
                if ((e.Message.IndexOf("ERR_ENROLLMENTDEPOSIT_INVALID_DISTRIBUTION_PERCENTAGES", System.StringComparison.OrdinalIgnoreCase) > -1)) {
                    throw new cBLException("ERR_ENROLLMENTDEPOSIT_INVALID_DISTRIBUTION_PERCENTAGES", ExceptionCode.SEVERE);
                }
                // # Generic rethrow
                throw;
            }
        }

        #endregion

        #region "Business logic"
        /// <summary>
        /// Checks only apply under AmountsByDate with at least one amount. Ranges are inclusive
        /// whole days, sorted by start, and each must begin the day after the previous one ends.
        /// Only the last range may be open-ended with a null end. Example: Aug 1–Aug 31 then Sep
        /// 1–open passes; Aug 1–Aug 31 then Sep 2–Sep 30 throws MISSINGDATES; Aug 1–open then Sep
        /// 1–Sep 30 throws INVALID.
        /// </summary>
        internal void ValidateAmountDates() {
            if (AmountMethod == cEnum.EnrollmentDepositAmountMethod.AmountsByDate && 
                Amounts != null && 
                Amounts.Count > 0) {
                // OrderBy on a nullable start puts null starts first, so only the first range can
                // have an open start; a second null start then fails the continuity check.
                var tempAmounts = Amounts.Select(r => new aw<DateTime?, DateTime?>(r.StartDate, r.EndDate)).OrderBy(r => r.Start);

                DateTime? nextExpectedStart = null;
                var foundNull = false;
                foreach (var tempAmount in tempAmounts) {
                    // # Check to be sure both dates aren't null and that start date isn't less than End Date
                    if (tempAmount.Start != null && tempAmount.End != null && tempAmount.Start.Value > tempAmount.End.Value) {
                        // The start-after-end check runs before the open-end check, so an inverted
                        // range is reported first even when it follows an open-ended one.
                        throw new cBLException("ERR_ENROLLMENTDEPOSIT_AMOUNTDATES_STARTAFTEREND", ExceptionCode.SEVERE);
                    }
                    // # if we found a null somewhere earlier, we can't now be finding dates again
                    if (foundNull == true) {
                        throw new cBLException("ERR_ENROLLMENTDEPOSIT_AMOUNTDATES_INVALID", ExceptionCode.SEVERE);
                    }
                    if (nextExpectedStart != null) {
                        // The comparison is exact DateTime equality, so a time-of-day part on
                        // either date breaks the chain.
                        if (tempAmount.Start == null || tempAmount.Start.Value != nextExpectedStart.Value) {
                            throw new cBLException("ERR_ENROLLMENTDEPOSIT_AMOUNTDATES_MISSINGDATES", ExceptionCode.SEVERE);
                        }
                    }
                    if (tempAmount.End != null) {
                        // For example, an end of Aug 31 sets the next expected start to Sep 1.
                        nextExpectedStart = tempAmount.End.Value.AddDays(1);
                    } else {
                        foundNull = true;
                    }
                }

            }
        }
        #endregion

        /// <summary>
        /// One row of the amounts result set; its column names are also the attribute names used by
        /// AmountsXml.
        /// </summary>
        [System.Runtime.Serialization.DataContract()]
        public class SchoolYearEnrollmentDepositAmount {
            [DALColumn("id")]
            [System.Runtime.Serialization.DataMember()]
            public int? Id { get; set; }

            [System.Runtime.Serialization.DataMember()]
            [DALColumn("grade_id")]
            public int? GradeId { get; set; }

            [System.Runtime.Serialization.DataMember()]
            [DALColumn("payment_plan_id")]
            public int? PaymentPlanId { get; set; }

            [System.Runtime.Serialization.DataMember()]
            [DALColumn("student_status_code")]
            public cEnum.EnrollmentDepositStudentStatus? StudentStatus { get; set; }

            [System.Runtime.Serialization.DataMember()]
            [DALColumn("start_date")]
            public DateTime? StartDate { get; set; }

            [System.Runtime.Serialization.DataMember()]
            [DALColumn("end_date")]
            public DateTime? EndDate { get; set; }

            [System.Runtime.Serialization.DataMember()]
            [DALColumn("amount")]
            public decimal? Amount { get; set; }

            [System.Runtime.Serialization.DataMember()]
            [DALColumn("amount_when_aid_requested")]
            public decimal? AmountWhenAidRequested { get; set; }

            [DALColumn("amount_when_aid_awarded")]
            [System.Runtime.Serialization.DataMember()]
            public decimal? AmountWhenAidAwarded { get; set; }

            [DALColumn("amount_when_faculty")]
            [System.Runtime.Serialization.DataMember()]
            public decimal? AmountWhenFaculty { get; set; }
        }

        [System.Runtime.Serialization.DataContract()]
        public class SchoolYearEnrollmentDepositDate {
            [DALColumn("date")]
            [System.Runtime.Serialization.DataMember()]
            public DateTime Date { get; set; }

            [DALColumn("multiplier")]
            [System.Runtime.Serialization.DataMember()]
            public decimal Multiplier { get; set; }
        }

        [System.Runtime.Serialization.DataContract()]
        public class SchoolYearEnrollmentDepositBillingItem {
            [System.Runtime.Serialization.DataMember()]
            [DALColumn("billing_item_header_id")]
            public int BillingItemHeaderId { get; set; }
        }

        /// <summary>
        /// One account distribution row; the account number and name are scrubbed whenever they are
        /// set.
        /// </summary>
        [System.Runtime.Serialization.DataContract()]
        public class SchoolYearEnrollmentDepositDistribution {

            private string _accountName;
            private string _accountNumber;

            [System.Runtime.Serialization.DataMember()]
            [DALColumn("id")]
            public int? Id { get; set; }

            [System.Runtime.Serialization.DataMember()]
            [DALColumn("account_number")]
            public string AccountNumber {
                get {
                    return _accountNumber;
                }
                set {
                    _accountNumber = StringUtility.ScrubText(value);
                }
            }

            [System.Runtime.Serialization.DataMember()]
            [DALColumn("account_name")]
            public string AccountName {
                get {
                    return _accountName;
                }
                set {
                    _accountName = StringUtility.ScrubText(value);
                }
            }

            [System.Runtime.Serialization.DataMember()]
            [DALColumn("multiplier")]
            public decimal Multiplier { get; set; }
        }

    }
}
