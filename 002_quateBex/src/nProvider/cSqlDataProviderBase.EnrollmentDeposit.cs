/*
 * Reads and writes one school's financial records through stored procedures: enrollment deposits
 * and the credits applied from them, open charges, notification templates and their history,
 * billing year settings, bulk charge deletion, aging periods and journal posting settings. Each
 * method builds one command through the shared _db object and always sends @school_id from the
 * provider's SchoolId, so every read and write is limited to a single school. Single-record reads
 * buffer the results, copy the procedure's output parameters onto the business object the caller
 * passes in, and return a reader over the buffered rows. List reads return the live reader. Saves
 * send the object's fields and return the id the procedure writes back. The file ends with an
 * attribute that keeps marked members out of XML serialization.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using Microsoft.Practices.EnterpriseLibrary.Data;

using clEnum;
using clEnum.cEnum;


using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nBackgroundJob;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nOfficialNote;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nBusObjInterfaces.nSsatb;
using quateBex.nBusObjInterfaces.nVenue;

using System.Xml.Serialization;

namespace quateBex.nProvider {
    /// <summary>
    /// The cSqlDataProviderBase provides all of the logic for accessing data
    /// from a SQL database.
    /// </summary>
    public abstract partial class cSqlDataProviderBase : IDbDataProviderForAdvisory,
                                                         IDbDataProviderForAdmProfileSettings,
                                                         IDbDataProviderForBackgroundJobs,
                                                         IDbDataProviderForAdmChecklist,
                                                         IDbDataProviderForEnrollment,
                                                         IDbDataProviderForEnrollmentContract,
                                                         IDbDataProviderForIntermediateLM,
                                                         IDbDataProviderForLti,
                                                         IDbDataProviderForConnectRE,
                                                         IDbDataProviderForMedical,
                                                         IDbDataProviderForProspectChecklist,
                                                         IDbDataProviderForSchedule,
                                                         IDbDataProviderForSchoolForm,
                                                         IDbDataProviderForPaymentServices,
                                                         IDbDataProviderForSmartTuition,
                                                         IDbDataProviderForSsatb,
                                                         IDbDataProviderForVenue,
                                                         IDbDataProviderForFinancials {

        #region Financials

        #region Enrollment Deposit

        /// <summary>
        /// Retrieves the details for the school year enrollment deposit summary.
        /// </summary>
        /// <param name="loggedInUserId">Id of the user that is logged into the system.</param>
        /// <param name="schoolYearId">Id of the school year.</param>
        /// <param name="item">School year enrollment deposit summary business object item.</param>
        /// <returns>An instance of a data reader.</returns>
        public IDataReader SchoolYearEnrollmentDepositSummaryGet(int loggedInUserId, int schoolYearId, ISchoolYearEnrollmentDepositSummary item) {
            // The using block disposes the command when the method returns. ExecuteDataSet is used
            // instead of ExecuteReader because ADO.NET fills output parameters only after the
            // result rows have been fully read. Buffering the rows first means the out values
            // below are ready to copy before the method returns.
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.school_year_enrollment_deposit_summary_get")) {
                // @school_id scopes the lookup to this provider's school, and @school_year_id
                // selects which year's deposit settings come back.
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(spCommand, "@school_year_id", DbType.Int32, schoolYearId);

                // Output parameters must be declared before execution. The procedure fills them
                // with the year's scalar settings: the record id, the three method codes and the
                // multiplier.
                this._db.AddOutParameter(spCommand, "@id", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@amount_method_code", DbType.Int32, 4);
                // The multiplier has its own decimal shape, unlike the amount parameters
                // elsewhere, and is read back as nullable so the item can hold no multiplier at
                // all.
                this._db.AddDecimalOutParameter(spCommand, "@multiplier", 5, 4, 4);
                this._db.AddOutParameter(spCommand, "@financial_aid_method_code", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@faculty_method_code", DbType.Int32, 4);

                // Executing the command buffers every result set in memory, which also completes
                // the output parameters read on the following lines.
                DataSet dataSet = this._db.ExecuteDataSet(spCommand);

                // Out values are read only after execution; before ExecuteDataSet they hold
                // nothing. Integer codes are read straight into their enum types, so a code the
                // enum does not define still passes through as a raw number.
                item.Id = this._db.GetParameterValueOrDefault<int>(spCommand, "@id");
                item.AmountMethod = this._db.GetParameterValueOrDefault<EnrollmentDepositAmountMethod>(spCommand, "@amount_method_code");
                item.Multiplier = this._db.GetParameterValueOrDefault<decimal?>(spCommand, "@multiplier");
                item.FinancialAidMethod = this._db.GetParameterValueOrDefault<EnrollmentDepositFinancialAidMethod>(spCommand, "@financial_aid_method_code");
                item.FacultyMethod = this._db.GetParameterValueOrDefault<EnrollmentDepositFacultyMethod>(spCommand, "@faculty_method_code");
                // CreateDataReader reads over the in-memory tables, not the connection, so the
                // returned reader stays usable after the command is disposed.
                return dataSet.CreateDataReader();
            }
        }

        /// <summary>
        /// Retrieves an enrollment deposit by Id.
        /// </summary>
        /// <param name="loggedInUserId">Id of the user that is logged into the system.</param>
        /// <param name="id">Id of the enrollment deposit.</param>
        /// <param name="item">Enrollment deposit business object item.</param>
        /// <returns>An instance of a data reader.</returns>
        public IDataReader EnrollmentDepositGet(int loggedInUserId, int id, IEnrollmentDeposit item) {
            // Loads one deposit. Its scalar fields come back as output parameters and are copied
            // onto item, and any related rows come back through the returned reader.
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.enrollment_deposit_get")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(spCommand, "@id", DbType.Int32, id);

                this._db.AddOutParameter(spCommand, "@school_year_id", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@student_id", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@payer_id", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@date", DbType.Date, 4);
                this._db.AddOutParameter(spCommand, "@pay_type_code", DbType.Int32, 4);
                // Amount comes back through the same decimal output helper and arguments used by
                // the prep and summary reads, so all three produce values of the same shape.
                this._db.AddDecimalOutParameter(spCommand, "@amount", 5, 9, 2);
                this._db.AddOutParameter(spCommand, "@post_status_code", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@post_date", DbType.Date, 4);
                this._db.AddOutParameter(spCommand, "@disbursement_method_code", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@disbursement_date", DbType.Date, 4);
                this._db.AddOutParameter(spCommand, "@charge_inclusion_method_code", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@responsibility_type_code", DbType.Int32, 4);

                DataSet dataSet = this._db.ExecuteDataSet(spCommand);

                item.SchoolYearId = this._db.GetParameterValueOrDefault<int>(spCommand, "@school_year_id");
                item.StudentId = this._db.GetParameterValueOrDefault<int>(spCommand, "@student_id");
                item.PayerId = this._db.GetParameterValueOrDefault<int>(spCommand, "@payer_id");
                // Date is read as a plain DateTime, while the post and disbursement dates further
                // down are read as nullable, so only those two can be empty on the item.
                item.Date = this._db.GetParameterValueOrDefault<DateTime>(spCommand, "@date");
                item.PayType = this._db.GetParameterValueOrDefault<PaymentPayType>(spCommand, "@pay_type_code");
                item.Amount = this._db.GetParameterValueOrDefault<decimal>(spCommand, "@amount");
                item.PostStatus = this._db.GetParameterValueOrDefault<TransactionPostStatus>(spCommand, "@post_status_code");
                item.PostDate = this._db.GetParameterValueOrDefault<DateTime?>(spCommand, "@post_date");
                item.DisbursementMethod = this._db.GetParameterValueOrDefault<DisbursementMethod>(spCommand, "@disbursement_method_code");
                item.DisbursementDate = this._db.GetParameterValueOrDefault<DateTime?>(spCommand, "@disbursement_date");
                item.ChargeInclusionMethod = this._db.GetParameterValueOrDefault<ChargeInclusionMethod>(spCommand, "@charge_inclusion_method_code");
                item.ResponsibilityType = this._db.GetParameterValueOrDefault<TransactionResponsibilityType>(spCommand, "@responsibility_type_code");

                // Id is set from the argument after the reads, whether or not the procedure found
                // a row. EnrollmentDepositSummaryGet instead sets Id only when the record looks
                // complete.
                item.Id = id;

                return dataSet.CreateDataReader();
            }
        }

        /// <summary>
        /// Saves an enrollment deposit.
        /// </summary>
        /// <param name="loggedInUserId">Id of the user that is logged into the system.</param>
        /// <param name="item">Enrollment deposit business object item.</param>
        /// <returns>The Id of the enrollment depoist.</returns>
        public int EnrollmentDepositSave(int loggedInUserId, IEnrollmentDeposit item) {
            // Inserts or updates in one call. @id goes in holding item.Id and comes back holding
            // the stored deposit's id, which is the return value; item.Id itself is not updated
            // here, so the caller must copy the result back.
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.enrollment_deposit_save")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInOutParameter(spCommand, "@id", DbType.Int32, item.Id);
                this._db.AddInParameter(spCommand, "@school_year_id", DbType.Int32, item.SchoolYearId);
                this._db.AddInParameter(spCommand, "@student_id", DbType.Int32, item.StudentId);
                this._db.AddInParameter(spCommand, "@payer_id", DbType.Int32, item.PayerId);
                this._db.AddInParameter(spCommand, "@date", DbType.Date, item.Date);
                // Enum fields such as pay type, post status, disbursement method, charge inclusion
                // method and responsibility type are sent as Byte codes, so their numeric values
                // must fit in one byte.
                this._db.AddInParameter(spCommand, "@pay_type_code", DbType.Byte, item.PayType);
                this._db.AddInParameter(spCommand, "@amount", DbType.Decimal, item.Amount);
                this._db.AddInParameter(spCommand, "@post_status_code", DbType.Byte, item.PostStatus);
                this._db.AddInParameter(spCommand, "@post_date", DbType.Date, item.PostDate);
                this._db.AddInParameter(spCommand, "@disbursement_method_code", DbType.Byte, item.DisbursementMethod);
                this._db.AddInParameter(spCommand, "@disbursement_date", DbType.Date, item.DisbursementDate);
                this._db.AddInParameter(spCommand, "@charge_inclusion_method_code", DbType.Byte, item.ChargeInclusionMethod);
                this._db.AddInParameter(spCommand, "@responsibility_type_code", DbType.Byte, item.ResponsibilityType);
                // The four XML strings carry the child collections (responsibility split, dates,
                // billing items and distributions), so the deposit and its children are saved by
                // the same procedure call. They are sent as plain strings, not DbType.Xml.
                this._db.AddInParameter(spCommand, "@responsibility_xml", DbType.String, item.ResponsibilityXml);
                this._db.AddInParameter(spCommand, "@dates_xml", DbType.String, item.DatesXml);
                this._db.AddInParameter(spCommand, "@billing_items_xml", DbType.String, item.BillingItemsXml);
                this._db.AddInParameter(spCommand, "@distribution_xml", DbType.String, item.DistributionsXml);

                // The logged-in user is recorded as the last modifier. It is the only use of
                // loggedInUserId in the save.
                this._db.AddInParameter(spCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(spCommand);

                // After ExecuteNonQuery, the in/out @id holds the procedure's id. This is the new
                // id for an insert, or the same id for an update.
                return this._db.GetParameterValueOrDefault<int>(spCommand, "@id");
            }
        }

        /// <summary>
        /// Deletes an enrollment deposit.
        /// </summary>
        /// <param name="loggedInUserId">Id of the user that is logged into the system.</param>
        /// <param name="item">Enrollment deposit business object item.</param>
        public void EnrollmentDepositDelete(int loggedInUserId, IEnrollmentDeposit item) {
            // The delete is keyed only by item.Id within the school; none of the item's other
            // fields are sent.
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.enrollment_deposit_delete")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@id", DbType.Int32, item.Id);

                this._db.AddInParameter(spCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(spCommand);
            }
        }

        /// <summary>
        /// Retrieves the student details for creation of an enrollment deposit.
        /// </summary>
        /// <param name="loggedInUserId">Id of the user that is logged into the system.</param>
        /// <param name="studentId">Id of the student to setup the enrollment deposit for.</param>
        /// <param name="schoolYearId">Id of the school year for the enrollment deposit.</param>
        /// <param name="item">Enrollment deposit business object item.</param>
        /// <returns>An instance of a data reader.</returns>
        public IDataReader EnrollmentDepositPrep(int loggedInUserId, int studentId, int schoolYearId, IEnrollmentDeposit item) {
            // Prepares a new deposit for one student and school year. The procedure suggests the
            // amount, disbursement settings, charge inclusion method and the student's payment
            // plan through output parameters, with any rows in the returned reader.
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.enrollment_deposit_prep")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@student_id", DbType.Int32, studentId);
                this._db.AddInParameter(spCommand, "@school_year_id", DbType.Int32, schoolYearId);

                this._db.AddDecimalOutParameter(spCommand, "@amount", 5, 9, 2);
                this._db.AddOutParameter(spCommand, "@disbursement_method_code", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@disbursement_date", DbType.Date, 4);
                this._db.AddOutParameter(spCommand, "@charge_inclusion_method_code", DbType.Int32, 4);
                // The student's payment plan comes back as text of up to 50 characters, not as an
                // id.
                this._db.AddOutParameter(spCommand, "@student_payment_plan", DbType.String, 50);

                DataSet dataSet = this._db.ExecuteDataSet(spCommand);

                // StudentId is taken from the argument, not from the procedure. item.Id and
                // item.SchoolYearId are not set by this method.
                item.StudentId = studentId;
                item.Amount = this._db.GetParameterValueOrDefault<decimal>(spCommand, "@amount");
                item.DisbursementMethod = this._db.GetParameterValueOrDefault<DisbursementMethod>(spCommand, "@disbursement_method_code");
                item.DisbursementDate = this._db.GetParameterValueOrDefault<DateTime?>(spCommand, "@disbursement_date");
                item.ChargeInclusionMethod = this._db.GetParameterValueOrDefault<ChargeInclusionMethod>(spCommand, "@charge_inclusion_method_code");
                item.StudentPaymentPlan = this._db.GetParameterValueOrDefault<string>(spCommand, "@student_payment_plan");

                return dataSet.CreateDataReader();
            }
        }

        /// <summary>
        /// Retrieves an enrollment deposit summary.
        /// </summary>
        /// <param name="loggedInUserId">Id of the user that is logged into the system.</param>
        /// <param name="id">Id of the enrollment deposit.</param>
        /// <param name="item">Enrollment deposit summary business object item.</param>
        /// <returns>An instance of a data reader.</returns>
        public IDataReader EnrollmentDepositSummaryGet(int loggedInUserId, int id, IEnrollmentDepositSummary item) {
            // Returns the display form of a deposit: names for the student and payer, an in-use
            // flag, and the financial deposit it belongs to, if any.
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.enrollment_deposit_summary_get")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(spCommand, "@id", DbType.Int32, id);

                this._db.AddOutParameter(spCommand, "@student_id", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@student_name", DbType.String, 150);
                this._db.AddOutParameter(spCommand, "@payer_id", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@payer_name", DbType.String, 150);
                this._db.AddOutParameter(spCommand, "@date", DbType.Date, 4);
                this._db.AddOutParameter(spCommand, "@pay_type_code", DbType.Int32, 4);
                this._db.AddDecimalOutParameter(spCommand, "@amount", 5, 9, 2);
                this._db.AddOutParameter(spCommand, "@post_status_code", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@post_date", DbType.Date, 4);
                // @in_use is returned as a one-byte boolean and copied to item.InUse below.
                this._db.AddOutParameter(spCommand, "@in_use", DbType.Boolean, 1);
                // The financial deposit id and number are read as nullable ints, so the item can
                // show no linked financial deposit.
                this._db.AddOutParameter(spCommand, "@financial_deposit_id", DbType.Int32, 4);
                this._db.AddOutParameter(spCommand, "@financial_deposit_number", DbType.Int32, 4);

                DataSet dataSet = this._db.ExecuteDataSet(spCommand);

                item.StudentId = this._db.GetParameterValueOrDefault<int>(spCommand, "@student_id");
                item.StudentName = this._db.GetParameterValueOrDefault<string>(spCommand, "@student_name");
                item.PayerId = this._db.GetParameterValueOrDefault<int>(spCommand, "@payer_id");
                item.PayerName = this._db.GetParameterValueOrDefault<string>(spCommand, "@payer_name");
                item.Date = this._db.GetParameterValueOrDefault<DateTime>(spCommand, "@date");
                item.PayType = this._db.GetParameterValueOrDefault<PaymentPayType>(spCommand, "@pay_type_code");
                item.Amount = this._db.GetParameterValueOrDefault<decimal>(spCommand, "@amount");
                item.PostStatus = this._db.GetParameterValueOrDefault<TransactionPostStatus>(spCommand, "@post_status_code");
                item.PostDate = this._db.GetParameterValueOrDefault<DateTime?>(spCommand, "@post_date");
                item.InUse = this._db.GetParameterValueOrDefault<bool>(spCommand, "@in_use");
                item.FinancialDepositId = this._db.GetParameterValueOrDefault<int?>(spCommand, "@financial_deposit_id");
                item.FinancialDepositNumber = this._db.GetParameterValueOrDefault<int?>(spCommand, "@financial_deposit_number");

                // Id is assigned only when the student, payer and amount are all positive;
                // otherwise item.Id keeps whatever value it had. For example, student 12, payer 40
                // and amount 0 leave Id unchanged, so a caller can test Id to tell whether a
                // complete deposit was found.
                if (item.StudentId > 0 &&
                    item.PayerId > 0 &&
                    item.Amount > 0) {

                    item.Id = id;
                }

                return dataSet.CreateDataReader();
            }
        }

        #endregion Enrollment Deposit

        #region Credit Applications

        // Returns the live reader over the rows prepared for applying this deposit as credit. With
        // no output parameters, ExecuteReader is enough here. The caller must dispose the reader,
        // which releases the connection.
        public IDataReader EnrollmentDepositCreditPrep(int loggedInUserId, int enrollmentDepositId) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.enrollment_deposit_credit_prep")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(spCommand, "@enrollment_deposit_id", DbType.Int32, enrollmentDepositId);

                return this._db.ExecuteReader(spCommand);
            }
        }

        // Lists the credit rows recorded against one enrollment deposit, filtered by school and
        // deposit id, as a live reader the caller must dispose.
        public IDataReader EnrollmentDepositCreditList(int loggedInUserId, int enrollmentDepositId) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.enrollment_deposit_credit_list")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@enrollment_deposit_id", DbType.Int32, enrollmentDepositId);

                return this._db.ExecuteReader(spCommand);
            }
        }

        // Each of the three nullable ids is passed through unchanged, null included. The procedure
        // decides whether the open charges are prepared for a user, a financial aid request or an
        // enrollment deposit.
        public IDataReader OpenChargesApplicationPrep(int loggedInUserId, int? userId, int? financialAidRequestId, int? enrollmentDepositId) {

            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.open_charges_application_prep")) {

                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(spCommand, "@user_id", DbType.Int32, userId);
                this._db.AddInParameter(spCommand, "@financial_aid_request_id", DbType.Int32, financialAidRequestId);
                this._db.AddInParameter(spCommand, "@enrollment_deposit_id", DbType.Int32, enrollmentDepositId);

                return this._db.ExecuteReader(spCommand);
            }
        }

        // Saves many transaction applications in one call from a single XML string sent as
        // DbType.String. Nothing is returned, so new ids are not reported back.
        public void TransactionApplicationBulkSave(int loggedInUserId, string applicationsXml) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.transaction_application_bulk_save")) {

                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@applications_xml", DbType.String, applicationsXml);

                this._db.AddInParameter(spCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(spCommand);
            }
        }

        #endregion Credit Applications

        // Lists the students attached to one payment plan header in the given school year, as a
        // live reader.
        public IDataReader PaymentPlanStudentList(int paymentPlanHeaderId, int schoolYearId) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.payment_plan_students_list")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@payment_plan_header_id", DbType.Int32, paymentPlanHeaderId);
                this._db.AddInParameter(spCommand, "@school_year_id", DbType.Int32, schoolYearId);

                return this._db.ExecuteReader(spCommand);
            }
        }

        // Lists the students in one grade for the given school year. Like the other list reads, it
        // returns the reader directly, with no output parameters.
        public IDataReader GradeLevelStudentList(int gradeId, int schoolYearId) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.grade_level_students_list")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@grade_id", DbType.Int32, gradeId);
                this._db.AddInParameter(spCommand, "@school_year_id", DbType.Int32, schoolYearId);

                return this._db.ExecuteReader(spCommand);
            }
        }


        // dateType is passed as a plain integer, and the procedure decides which charge date it
        // filters on.
        public IDataReader ExistingChargeUserList(int billingItemHeaderId, int dateType, DateTime? fromDate, DateTime? toDate) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.existing_charge_users_list")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@billing_item_header_id", DbType.Int32, billingItemHeaderId);
                this._db.AddInParameter(spCommand, "@date_type", DbType.Int32, dateType);

                // The from and to dates are added only when they have a value. When one is absent
                // the parameter is left out entirely and the procedure's own default applies,
                // unlike DeleteGroupChargeSearch, which always sends its dates, null included.
                if (fromDate.HasValue) {
                    this._db.AddInParameter(spCommand, "@from_date", DbType.Date, fromDate.Value);
                }
                if (toDate.HasValue) {
                    this._db.AddInParameter(spCommand, "@to_date", DbType.Date, toDate.Value);
                }

                return this._db.ExecuteReader(spCommand);
            }
        }

        #region Financial Notification

        // Lists all financial notification templates for the school as a live reader.
        public IDataReader FinancialNotificationList(int loggedInUserId) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.financial_notif_list")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                return this._db.ExecuteReader(spCommand);
            }
        }

        // Returns one notification's rows by id through the live reader. The id is combined with
        // @school_id, so an id from another school returns nothing.
        public IDataReader FinancialNotificationGet(int loggedInUserId, int id, IFinancialNotification item) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.financial_notif_get")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@id", DbType.Int32, id);

                return this._db.ExecuteReader(spCommand);
            }
        }

        // Insert or update through the in/out @id, returning the stored notification's id, in the
        // same way as EnrollmentDepositSave.
        public int FinancialNotificationSave(int loggedInUserId, IFinancialNotification item) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.financial_notif_save")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInOutParameter(spCommand, "@id", DbType.Int32, item.Id);
                this._db.AddInParameter(spCommand, "@custom_name", DbType.String, item.CustomName);
                this._db.AddInParameter(spCommand, "@action_id", DbType.Int32, item.ActionId);
                this._db.AddInParameter(spCommand, "@custom_value", DbType.Int32, item.CustomValue);
                // Fees XML is added as DbType.Xml only when it is non-empty. Null or an empty
                // string leaves the parameter out so the procedure default applies, and a
                // non-empty value must be well-formed XML or SQL Server rejects it.
                if (!string.IsNullOrEmpty(item.FeesXml)) {
                    this._db.AddInParameter(spCommand, "@fees_xml", DbType.Xml, item.FeesXml);
                }
                // The message types are sent as one integer of bits rather than as separate
                // fields.
                this._db.AddInParameter(spCommand, "@message_type_bits", DbType.Int32, item.MessageTypeBits);
                this._db.AddInParameter(spCommand, "@email_body", DbType.String, item.EmailBody);
                this._db.AddInParameter(spCommand, "@text_body", DbType.String, item.TextBody);

                this._db.AddInParameter(spCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(spCommand);

                return this._db.GetParameterValueOrDefault<int>(spCommand, "@id");
            }
        }

        // Deletes by item.Id within the school and records the logged-in user as the last
        // modifier.
        public void FinancialNotificationDelete(int loggedInUserId, IFinancialNotification item) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.financial_notif_delete")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@id", DbType.Int32, item.Id);

                this._db.AddInParameter(spCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(spCommand);
            }
        }

        // Returns the notification history for the given userId within the school, as a live
        // reader.
        public IDataReader FinancialNotificationHistoryList(int userId, int loggedInUserId) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.financial_notif_history")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(spCommand, "@user_id", DbType.Int32, userId);

                return this._db.ExecuteReader(spCommand);
            }
        }

        #endregion Financial Notification

        #region Billing Year Settings

        // Lists the billing settings for one school year as a live reader.
        public IDataReader BillingYearSettingList(int loggedInUserId, int schoolYearId) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.billing_year_setting_list")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@school_year_id", DbType.Int32, schoolYearId);

                return this._db.ExecuteReader(spCommand);
            }
        }

        // The setting is identified by school and item.SchoolYearId rather than by an id. Only the
        // financial payment person is saved, and nothing is returned.
        public void BillingYearSettingSave(int loggedInUserId, IBillingYearSetting item) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.billing_year_setting_save")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@school_year_id", DbType.Int32, item.SchoolYearId);
                this._db.AddInParameter(spCommand, "@financial_payment_person_id", DbType.Int32, item.FinancialPaymentPersonId);

                this._db.AddInParameter(spCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(spCommand);
            }
        }

        #endregion Billing Year Settings

        #region Delete Group Charges

        // Lists the users who have modified charges in this school, for use as a filter in the
        // group charge search below.
        public IDataReader ChargeModifiedUsers() {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.charge_modified_by_user_list")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                return this._db.ExecuteReader(spCommand);
            }
        }

        // All five filters are nullable and always sent, null included, so the procedure must
        // treat each null as "no filter".
        public IDataReader DeleteGroupChargeSearch(int? billingItemHeaderId, int? modifiedBy, int? dateType, DateTime? fromDate, DateTime? toDate) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.delete_group_charge_search")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@billing_item_header_id", DbType.Int32, billingItemHeaderId);
                this._db.AddInParameter(spCommand, "@modified_by", DbType.Int32, modifiedBy);
                this._db.AddInParameter(spCommand, "@date_type", DbType.Int32, dateType);
                this._db.AddInParameter(spCommand, "@from_date", DbType.Date, fromDate);
                this._db.AddInParameter(spCommand, "@to_date", DbType.Date, toDate);

                return this._db.ExecuteReader(spCommand);
            }
        }

        // Although chargeIds is a plain string, it is sent as DbType.Xml. It must therefore be an
        // XML document listing the charges, not a comma list, and every charge in it is deleted in
        // the one call.
        public void DeleteGroupCharges(string chargeIds, int loggedInUserId) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.charge_delete_bulk")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@charge_ids", DbType.Xml, chargeIds);
                this._db.AddInParameter(spCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(spCommand);
            }
        }

        #endregion Delete Group Charges

        #region Aging Period

        // Lists the school's aging periods as a live reader.
        public IDataReader AgingPeriodList(int loggedInUserId) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.aging_period_list")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                return this._db.ExecuteReader(spCommand);
            }
        }

        // The whole aging period list is sent as one XML value and saved in a single call, so a
        // malformed document fails the entire save.
        public void AgingPeriodListSave(int loggedInUserId, string agingPeriodsXml) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.aging_period_list_save")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@xml_aging_periods", DbType.Xml, agingPeriodsXml);

                this._db.AddInParameter(spCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(spCommand);
            }
        }

        #endregion Aging Period

        #region Journal Posting Settings

        // There is one setting per school: only @school_id goes in, and the journal code and
        // reference prefix come out, each up to 50 characters. The method follows the same
        // ExecuteDataSet-then-read-outputs order as the other Get methods.
        public IDataReader JournalPostingSettingGet(int loggedInUserId, IJournalPostingSetting item) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.journal_posting_setting_get")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddOutParameter(spCommand, "@journal_code", DbType.String, 50);
                this._db.AddOutParameter(spCommand, "@journal_reference_prefix", DbType.String, 50);

                DataSet dataSet = this._db.ExecuteDataSet(spCommand);

                item.JournalCode = this._db.GetParameterValueOrDefault<string>(spCommand, "@journal_code");
                item.JournalReferencePrefix = this._db.GetParameterValueOrDefault<string>(spCommand, "@journal_reference_prefix");

                return dataSet.CreateDataReader();
            }
        }

        // Saves the code and prefix as strings, with the parts list in @parts_xml sent as a plain
        // string, not DbType.Xml.
        public void JournalPostingSettingSave(int loggedInUserId, IJournalPostingSetting item) {
            using (DbCommand spCommand = this._db.GetStoredProcCommand("dbo.journal_posting_setting_save")) {
                this._db.AddInParameter(spCommand, "@school_id", DbType.Int32, this.SchoolId);

                this._db.AddInParameter(spCommand, "@journal_code", DbType.String, item.JournalCode);
                this._db.AddInParameter(spCommand, "@journal_reference_prefix", DbType.String, item.JournalReferencePrefix);
                this._db.AddInParameter(spCommand, "@parts_xml", DbType.String, item.PartsXml);

                this._db.AddInParameter(spCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(spCommand);
            }
        }

        #endregion Journal Posting Settings

        #endregion Financials
    }
}

namespace quateBex {
    #region Expose only to Web API

    /// <summary>
    /// This attribute is used to exclude the underlying type of an enumeration from being exposed to Web API.
    /// It is intended for internal purposes only, such as being used in table parameters, enums that are composed of bit flags,
    /// or simply enums where the actual enum value is only for internal work in session or otherwise.
    ///
    /// Examples of usage possibilities include:
    /// 1) (AoT) The underlying enum is not an actual column in a table, but supplies values for a table (say, year_taxonomy),
    ///    such that the underlying enum should be marked up so it isn't exposed.
    /// 2) (AoT) The underlying enum is part of a record in some manner (say, bits), although the actual enum is only used for internal work,
    ///    so it should be marked up so it isn't exposed.
    /// 3) Part of a table record or file record type, but is internal and not meant to be exposed via Web API (say, an actual_source_type).
    /// 4) Would like to have consistent datatypes between Web API and the underlying DAL/DB objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class WebApiNotExposed : XmlIgnoreAttribute {
        /// <summary>
        /// Because the class derives from XmlIgnoreAttribute, XmlSerializer treats any field or
        /// property marked with it as ignored and leaves it out of XML output. AllowMultiple false
        /// permits one mark per target, and Inherited true carries the mark to overriding members.
        /// </summary>
        public WebApiNotExposed() {}
    }

    #endregion Expose only to Web API
}
