/*
 * Billing members of the partial SQL data provider: each method wraps one stored procedure and
 * passes the provider's SchoolId as @school_id, so every call is limited to that school. Get
 * methods run ExecuteDataSet so that output parameters can be read, copy those outputs onto the
 * object the caller passed in, and then return a reader over the buffered result sets. List
 * methods return a live reader from ExecuteReader, and the caller must close it. Save, delete and
 * status-update calls record loggedInUserId as @last_modify_user_id. Save methods return the
 * procedure's @id output.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nAdmProfileSettings;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;

namespace quateBex.nProvider
{
    public abstract partial class cSqlDataProviderBase :
        IDbDataProviderForAdvisory,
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
        IDbDataProviderForFinancials
    {
        #region Billing Action
        /// <summary>
        /// Loads one billing action by id. Its scalar fields arrive as output parameters and are
        /// written onto the caller's action in place, so action must not be null. Any result sets
        /// the procedure returns come back through the reader.
        /// </summary>
        public IDataReader BillingActionGet(int loggedInUserId, int id, IBillingAction action)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.billing_action_prep"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, id);
                _db.AddOutParameter(command, "@billing_action_category_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@billing_action_type_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@date", DbType.Date, 4);
                // The size given to an output parameter caps what the provider returns, so a title
                // longer than 100 characters or a description longer than 4000 would come back cut
                // to that length.
                _db.AddOutParameter(command, "@title", DbType.String, 100);
                _db.AddOutParameter(command, "@description", DbType.String, 4000);
                _db.AddOutParameter(command, "@completed", DbType.Boolean, 1);
                _db.AddOutParameter(command, "@completed_date", DbType.Date, 4);
                // ExecuteDataSet reads every result set to the end before it returns. ADO.NET
                // fills output parameters only after the results have been fully read, so the
                // reads below must come after this call. With a still-open reader they would see
                // no values.
                var ds = _db.ExecuteDataSet(command);
                // The category output is an integer read directly as the BillingActionCategory
                // enum, so stored values must match that enum's members.
                action.BillingActionCategoryId = _db.GetParameterValueOrDefault<cEnum.BillingActionCategory>(command, "@billing_action_category_id");
                action.BillingActionTypeId = _db.GetParameterValueOrDefault<int>(command, "@billing_action_type_id");
                action.Date = _db.GetParameterValueOrDefault<DateTime>(command, "@date");
                action.Title = _db.GetParameterValueOrDefault<string>(command, "@title");
                action.Description = _db.GetParameterValueOrDefault<string>(command, "@description");
                action.Completed = _db.GetParameterValueOrDefault<bool>(command, "@completed");
                action.CompletedDate = _db.GetParameterValueOrDefault<DateTime?>(command, "@completed_date");
                // Id is copied from the argument, not from the procedure, so it is set even when
                // no row matched. Compare ChargeSummaryGet, which sets Id only on a condition.
                action.Id = id;
                // The reader walks the in-memory DataSet, so it stays usable after the using block
                // disposes the command.
                return ds.CreateDataReader();
            }
        }

        public int BillingActionSave(int loggedInUserId, IBillingAction action)
        {

            using (DbCommand command = _db.GetStoredProcCommand("dbo.billing_action_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                // @id goes in with the action's current id and comes back with the procedure's
                // value, which becomes the method's result.
                _db.AddInOutParameter(command, "@id", DbType.Int32, action.Id);
                _db.AddInParameter(command, "@billing_action_category_id", DbType.Int32, action.BillingActionCategoryId);
                _db.AddInParameter(command, "@billing_action_type_id", DbType.Int32, action.BillingActionTypeId);
                _db.AddInParameter(command, "@date", DbType.Date, action.Date);
                _db.AddInParameter(command, "@title", DbType.String, action.Title);
                _db.AddInParameter(command, "@description", DbType.String, action.Description);
                _db.AddInParameter(command, "@completed", DbType.Boolean, action.Completed);
                _db.AddInParameter(command, "@completed_date", DbType.Date, action.CompletedDate);
                // UsersXml is passed as a ready-made string; nothing here builds or checks the
                // XML.
                _db.AddInParameter(command, "@users_xml", DbType.String, action.UsersXml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(command);
                // Read after ExecuteNonQuery, because output values are set only once the
                // procedure has finished.
                return _db.GetParameterValueOrDefault<int>(command, "@id");
            }
        }

        /// <summary>
        /// Deletes by the action's Id alone. No other field is sent, so an action with only Id set
        /// is enough.
        /// </summary>
        public void BillingActionDelete(int loggedInUserId, IBillingAction action)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.billing_action_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, action.Id);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(command);
            }
        }
        #endregion

        #region Billing Note
        /// <summary>
        /// Returns a live reader over the billing notes for userId. The using block disposes the
        /// command on return, but the reader keeps its connection until the caller disposes it.
        /// </summary>
        public IDataReader BillingNoteList(int loggedInUserId, int userId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.billing_note_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Loads one billing note the same way BillingActionGet loads an action: outputs fill the
        /// passed note, and any rows come back through a reader over the buffered DataSet.
        /// </summary>
        public IDataReader BillingNoteGet(int loggedInUserId, int id, IBillingNote note)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.billing_note_prep"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, id);
                _db.AddOutParameter(command, "@billing_note_type_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@date", DbType.Date, 4);
                _db.AddOutParameter(command, "@title", DbType.String, 100);
                _db.AddOutParameter(command, "@description", DbType.String, 4000);
                // The whole result is buffered so the output parameters below are populated.
                // Reading them before this call would give no values.
                var ds = _db.ExecuteDataSet(command);
                note.BillingNoteTypeId = _db.GetParameterValueOrDefault<int>(command, "@billing_note_type_id");
                note.Date = _db.GetParameterValueOrDefault<DateTime>(command, "@date");
                note.Title = _db.GetParameterValueOrDefault<string>(command, "@title");
                note.Description = _db.GetParameterValueOrDefault<string>(command, "@description");
                // The note's Id is taken from the argument, not from the database.
                note.Id = id;
                return ds.CreateDataReader();
            }
        }

        public int BillingNoteSave(int loggedInUserId, IBillingNote note)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.billing_note_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInOutParameter(command, "@id", DbType.Int32, note.Id);
                _db.AddInParameter(command, "@billing_note_type_id", DbType.Int32, note.BillingNoteTypeId);
                _db.AddInParameter(command, "@date", DbType.Date, note.Date);
                _db.AddInParameter(command, "@title", DbType.String, note.Title);
                _db.AddInParameter(command, "@description", DbType.String, note.Description);
                _db.AddInParameter(command, "@users_xml", DbType.String, note.UsersXml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(command);
                return _db.GetParameterValueOrDefault<int>(command, "@id");
            }
        }

        /// <summary>
        /// Only Id and the modifying user are sent, so a note with just Id set is enough to delete
        /// it.
        /// </summary>
        public void BillingNoteDelete(int loggedInUserId, IBillingNote note)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.billing_note_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, note.Id);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Returns the rows of billing_note_suggested_other_people_list for userId as a live reader
        /// the caller must dispose.
        /// </summary>
        public IDataReader BillingNoteSuggestedOtherPeopleList(int loggedInUserId, int userId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.billing_note_suggested_other_people_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(command);
            }
        }
        #endregion
        #region Transaction
        /// <summary>
        /// Lists transactions for userId between start and end as a live reader.
        /// </summary>
        public IDataReader TransactionList(int loggedInUserId, int userId, DateTime? start, DateTime? end)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.transaction_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                // Both dates are always added as parameters, even when null.
                // PayerTransactionsSummaryGet differs: it leaves a null date off the call
                // entirely.
                _db.AddInParameter(command, "@start", DbType.Date, start);
                _db.AddInParameter(command, "@end", DbType.Date, end);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Fills item with the user's totals from output parameters only. ExecuteNonQuery is enough
        /// because no rows are read, and the method returns nothing.
        /// </summary>
        public void UserTransactionsSummaryGet(int loggedInUserId, int userId, IUserTransactionsSummary item)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.user_transactions_summary_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddDecimalOutParameter(command, "@total_billed", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@amount_remaining", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@minimum_due", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@past_due", 5, 9, 2);
                _db.AddOutParameter(command, "@last_payment_id", DbType.Int32, 5);
                _db.AddDecimalOutParameter(command, "@last_payment_amount", 5, 9, 2);
                _db.AddOutParameter(command, "@last_payment_date", DbType.Date, 4);
                // Outputs are read straight after the procedure completes, since there is no
                // result set to drain first.
                _db.ExecuteNonQuery(command);
                item.TotalBilled = _db.GetParameterValueOrDefault<decimal>(command, "@total_billed");
                item.AmountRemaining = _db.GetParameterValueOrDefault<decimal>(command, "@amount_remaining");
                item.MinimumDue = _db.GetParameterValueOrDefault<decimal>(command, "@minimum_due");
                item.PastDue = _db.GetParameterValueOrDefault<decimal>(command, "@past_due");
                // The three last-payment fields are read as nullable types, unlike the four
                // amounts above, which are read as plain decimals.
                item.LastPaymentId = _db.GetParameterValueOrDefault<int?>(command, "@last_payment_id");
                item.LastPaymentAmount = _db.GetParameterValueOrDefault<decimal?>(command, "@last_payment_amount");
                item.LastPaymentDate = _db.GetParameterValueOrDefault<DateTime?>(command, "@last_payment_date");
            }
        }

        /// <summary>
        /// Sets the post status and post date of transaction id and stamps the modifying user. The
        /// status is a raw byte, so a caller converting a TransactionPostStatus value must pass
        /// something from 0 to 255.
        /// </summary>
        public void UpdatePostStatus(int loggedInUserId, int id, byte postStatus, DateTime? postDate)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.transaction_post_status_update"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, id);
                _db.AddInParameter(command, "@post_status_code", DbType.Byte, postStatus);
                // postDate may be null and is passed through as given.
                _db.AddInParameter(command, "@post_date", DbType.Date, postDate);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(command);
            }
        }

        public IDataReader PayerTransactionList(int loggedInUserId, int userId, DateTime start, DateTime end, bool allactivity)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.payer_transaction_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@start", DbType.Date, start);
                _db.AddInParameter(command, "@end", DbType.Date, end);
                _db.AddInParameter(command, "@all_activity", DbType.Boolean, allactivity);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Fills item with a payer's balance figures for an optional period, all read from output
        /// parameters after ExecuteNonQuery. No rows are returned.
        /// </summary>
        public void PayerTransactionsSummaryGet(int loggedInUserId, int payerId, DateTime? start, DateTime? end, IPayerTransactionsSummary item)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.payer_transactions_summary_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                // The payer id goes into @user_id here, whereas
                // PayerTransactionsResponsibilitySummaryGet passes it as @payer_id.
                _db.AddInParameter(command, "@user_id", DbType.Int32, payerId);
                // A null start or end is left off the call instead of being sent as null, so the
                // procedure uses whatever default it declares for that parameter. For example,
                // passing start null and an end date sends @end alone.
                if (start != null)
                {
                    _db.AddInParameter(command, "@start", DbType.Date, start);
                }
                if (end != null)
                {
                    _db.AddInParameter(command, "@end", DbType.Date, end);
                }
                _db.AddDecimalOutParameter(command, "@starting_balance", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@amount_billed", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@amount_paid", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@minimum_due", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@past_due", 5, 9, 2);
                _db.AddOutParameter(command, "@due_date", DbType.DateTime, 4);
                _db.ExecuteNonQuery(command);
                item.StartingBalance = _db.GetParameterValueOrDefault<decimal>(command, "@starting_balance");
                item.AmountBilled = _db.GetParameterValueOrDefault<decimal>(command, "@amount_billed");
                item.AmountPaid = _db.GetParameterValueOrDefault<decimal>(command, "@amount_paid");
                item.MinimumDue = _db.GetParameterValueOrDefault<decimal>(command, "@minimum_due");
                item.PastDue = _db.GetParameterValueOrDefault<decimal>(command, "@past_due");
                // The due date is read as a non-nullable DateTime, so the item always receives a
                // DateTime value here.
                item.DueDate = _db.GetParameterValueOrDefault<DateTime>(command, "@due_date");
            }
        }

        /// <summary>
        /// Fills only the summary's MinimumDue and OutstandingBalance; its other fields keep
        /// whatever they held before. The procedure's rows come back through a reader over the
        /// buffered DataSet.
        /// </summary>
        public IDataReader PayerTransactionsResponsibilitySummaryGet(int loggedInUserId, int payerId, IPayerTransactionsSummary summary)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.payer_transactions_responsibility_summary_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@payer_id", DbType.Int32, payerId);
                _db.AddDecimalOutParameter(command, "@minimum_due", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@balance", 5, 9, 2);
                // Buffering the result sets makes the two outputs readable before the rows are
                // handed back.
                var ds = _db.ExecuteDataSet(command);
                summary.MinimumDue = _db.GetParameterValueOrDefault<decimal>(command, "@minimum_due");
                summary.OutstandingBalance = _db.GetParameterValueOrDefault<decimal>(command, "@balance");
                return ds.CreateDataReader();
            }
        }
        #endregion
        #region Charge
        /// <summary>
        /// Loads one charge into the caller's charge object from output parameters and returns any
        /// rows as a reader over the buffered DataSet. charge.Id is set from the argument whatever
        /// the procedure returns.
        /// </summary>
        public IDataReader ChargeGet(int loggedInUserId, int id, ICharge charge)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.charge_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, id);
                _db.AddOutParameter(command, "@user_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@date", DbType.Date, 4);
                _db.AddOutParameter(command, "@due_date", DbType.Date, 4);
                _db.AddOutParameter(command, "@billing_item_id", DbType.Int32, 5);
                // Responsibility type and post status come back as Int32 outputs and are read as
                // enums. ChargeSave sends the same two fields as DbType.Byte, so their enum values
                // must stay within 0 to 255 to make the round trip.
                _db.AddOutParameter(command, "@responsibility_type_code", DbType.Int32, 4);
                _db.AddDecimalOutParameter(command, "@base_amount", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@discount_amount", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@sales_tax", 5, 9, 2);
                _db.AddOutParameter(command, "@post_status_code", DbType.Int32, 4);
                _db.AddOutParameter(command, "@school_year_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@student_payment_plan_exists", DbType.Boolean, 1);
                _db.AddOutParameter(command, "@post_date", DbType.Date, 4);
                _db.AddOutParameter(command, "@include_in_trp", DbType.Boolean, 1);
                _db.AddOutParameter(command, "@late_fee", DbType.Boolean, 1);
                // Must run before the output reads below, for the same reason as in
                // BillingActionGet.
                var ds = _db.ExecuteDataSet(command);
                charge.UserId = _db.GetParameterValueOrDefault<int>(command, "@user_id");
                charge.Date = _db.GetParameterValueOrDefault<DateTime>(command, "@date");
                charge.DueDate = _db.GetParameterValueOrDefault<DateTime>(command, "@due_date");
                charge.BillingItemId = _db.GetParameterValueOrDefault<int>(command, "@billing_item_id");
                charge.ResponsibilityType = _db.GetParameterValueOrDefault<cEnum.TransactionResponsibilityType>(command, "@responsibility_type_code");
                charge.BaseAmount = _db.GetParameterValueOrDefault<decimal>(command, "@base_amount");
                charge.DiscountAmount = _db.GetParameterValueOrDefault<decimal>(command, "@discount_amount");
                charge.SalesTax = _db.GetParameterValueOrDefault<decimal>(command, "@sales_tax");
                charge.PostStatus = _db.GetParameterValueOrDefault<cEnum.TransactionPostStatus>(command, "@post_status_code");
                charge.SchoolYearId = _db.GetParameterValueOrDefault<int>(command, "@school_year_id");
                charge.StudentPaymentPlanExists = _db.GetParameterValueOrDefault<bool>(command, "@student_payment_plan_exists");
                // PostDate is the one nullable date on the charge; Date and DueDate are read as
                // plain DateTime.
                charge.PostDate = _db.GetParameterValueOrDefault<DateTime?>(command, "@post_date");
                charge.IncludeInTRP = _db.GetParameterValueOrDefault<bool>(command, "@include_in_trp");
                charge.LateFee = _db.GetParameterValueOrDefault<bool>(command, "@late_fee");
                charge.Id = id;
                return ds.CreateDataReader();
            }
        }

        public int ChargeSave(int loggedInUserId, ICharge charge)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.charge_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInOutParameter(command, "@id", DbType.Int32, charge.Id);
                _db.AddInParameter(command, "@user_id", DbType.Int32, charge.UserId);
                _db.AddInParameter(command, "@date", DbType.Date, charge.Date);
                _db.AddInParameter(command, "@due_date", DbType.Date, charge.DueDate);
                _db.AddInParameter(command, "@billing_item_id", DbType.Int32, charge.BillingItemId);
                // Both enum fields are sent as bytes, in line with the byte status that
                // UpdatePostStatus takes.
                _db.AddInParameter(command, "@responsibility_type_code", DbType.Byte, charge.ResponsibilityType);
                // The amounts are sent as DbType.Decimal with no precision or scale set here, so
                // any rounding follows the procedure's own parameter types.
                _db.AddInParameter(command, "@base_amount", DbType.Decimal, charge.BaseAmount);
                _db.AddInParameter(command, "@discount_amount", DbType.Decimal, charge.DiscountAmount);
                _db.AddInParameter(command, "@sales_tax", DbType.Decimal, charge.SalesTax);
                _db.AddInParameter(command, "@post_status_code", DbType.Byte, charge.PostStatus);
                _db.AddInParameter(command, "@post_date", DbType.Date, charge.PostDate);
                _db.AddInParameter(command, "@include_in_trp", DbType.Boolean, charge.IncludeInTRP);
                _db.AddInParameter(command, "@late_fee", DbType.Boolean, charge.LateFee);
                // Responsibility and distribution details travel as prebuilt XML strings from the
                // charge object. Their content is not built or checked in this method.
                _db.AddInParameter(command, "@responsibility_xml", DbType.String, charge.ResponsibilityXml);
                _db.AddInParameter(command, "@distribution_xml", DbType.String, charge.DistributionsXml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(command);
                return _db.GetParameterValueOrDefault<int>(command, "@id");
            }
        }

        /// <summary>
        /// Deletes the charge with charge.Id. No other field of the charge is sent.
        /// </summary>
        public void ChargeDelete(int loggedInUserId, ICharge charge)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.charge_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, charge.Id);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Returns the open charges for userId as a live reader the caller must dispose.
        /// </summary>
        public IDataReader OpenChargesList(int loggedInUserId, int userId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.open_charges_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Takes a userId just like OpenChargesList but calls a different procedure,
        /// responsible_open_charges_get, and returns its rows as a live reader.
        /// </summary>
        public IDataReader PayerResponsibleOpenChargesList(int loggedInUserId, int userId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.responsible_open_charges_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Loads a summary of one charge from output parameters, including the amount applied, the
        /// in-use flag and the TRP multiplier, and returns any rows through a reader over the
        /// buffered DataSet.
        /// </summary>
        public IDataReader ChargeSummaryGet(int loggedInUserId, int id, IChargeSummary charge)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.charge_summary_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, id);
                _db.AddOutParameter(command, "@user_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@user_name", DbType.String, 150);
                _db.AddOutParameter(command, "@date", DbType.Date, 4);
                _db.AddOutParameter(command, "@due_date", DbType.Date, 4);
                _db.AddOutParameter(command, "@billing_item_type_code", DbType.Int32, 4);
                _db.AddOutParameter(command, "@billing_item_name", DbType.String, 50);
                _db.AddDecimalOutParameter(command, "@amount", 5, 9, 2);
                _db.AddOutParameter(command, "@post_status_code", DbType.Int32, 4);
                _db.AddOutParameter(command, "@post_date", DbType.Date, 4);
                _db.AddDecimalOutParameter(command, "@amount_applied", 5, 9, 2);
                _db.AddOutParameter(command, "@include_in_trp", DbType.Boolean, 1);
                _db.AddOutParameter(command, "@late_fee", DbType.Boolean, 1);
                _db.AddOutParameter(command, "@in_use", DbType.Boolean, 1);
                _db.AddDecimalOutParameter(command, "@trp_multiplier", 5, 4, 4);
                var ds = _db.ExecuteDataSet(command);
                charge.UserId = _db.GetParameterValueOrDefault<int>(command, "@user_id");
                charge.UserName = _db.GetParameterValueOrDefault<string>(command, "@user_name");
                charge.Date = _db.GetParameterValueOrDefault<DateTime>(command, "@date");
                charge.DueDate = _db.GetParameterValueOrDefault<DateTime>(command, "@due_date");
                charge.BillingItemType = _db.GetParameterValueOrDefault<cEnum.BillingItemType>(command, "@billing_item_type_code");
                charge.BillingItemName = _db.GetParameterValueOrDefault<string>(command, "@billing_item_name");
                charge.Amount = _db.GetParameterValueOrDefault<decimal>(command, "@amount");
                charge.PostStatus = _db.GetParameterValueOrDefault<cEnum.TransactionPostStatus>(command, "@post_status_code");
                charge.PostDate = _db.GetParameterValueOrDefault<DateTime?>(command, "@post_date");
                charge.TotalApplied = _db.GetParameterValueOrDefault<decimal>(command, "@amount_applied");
                charge.IncludeInTRP = _db.GetParameterValueOrDefault<bool>(command, "@include_in_trp");
                charge.LateFee = _db.GetParameterValueOrDefault<bool>(command, "@late_fee");
                charge.InUse = _db.GetParameterValueOrDefault<bool>(command, "@in_use");
                charge.TRPMultiplier = _db.GetParameterValueOrDefault<decimal>(command, "@trp_multiplier");
                // Id is set only when the procedure returned a positive user id and a positive
                // amount, so callers can treat an unchanged Id as "not found". For example, an
                // @amount of 0 leaves charge.Id at its previous value, even when @user_id came
                // back as 12.
                if (charge.UserId > 0 && charge.Amount > 0)
                {
                    charge.Id = id;
                }
                return ds.CreateDataReader();
            }
        }

        /// <summary>
        /// Lists the transactions applied to chargeId as a live reader the caller must dispose.
        /// </summary>
        public IDataReader ChargeAppliedTransactionsList(int loggedInUserId, int chargeId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.charge_applied_transaction_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@charge_id", DbType.Int32, chargeId);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Returns the rows of charge_source_list for chargeId as a live reader.
        /// </summary>
        public IDataReader ChargeSourceList(int loggedInUserId, int chargeId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.charge_source_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@charge_id", DbType.Int32, chargeId);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Returns the rows of charge_applications_prep for chargeId as a live reader the caller
        /// must dispose.
        /// </summary>
        public IDataReader ChargeApplicationsPrep(int loggedInUserId, int chargeId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.charge_applications_prep"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@charge_id", DbType.Int32, chargeId);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Sends every application for chargeId in one XML string together with the modifying user.
        /// Nothing is returned, so a failure shows up only as an exception from ExecuteNonQuery.
        /// </summary>
        public void ChargeApplicationsSave(int loggedInUserId, int chargeId, string applicationXml)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.charge_applications_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@charge_id", DbType.Int32, chargeId);
                _db.AddInParameter(command, "@application_xml", DbType.String, applicationXml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(command);
            }
        }

        public DateTime? GetDefaultChargeDueDate(DateTime? date)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.charge_default_due_date_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                if (date != null)
                {
                    _db.AddInParameter(command, "@date", DbType.Date, date);
                }
                _db.AddOutParameter(command, "@default_due_date", DbType.Date, 4);
                _db.ExecuteNonQuery(command);
                // Returned as DateTime?, so callers must allow for no due date coming back.
                return _db.GetParameterValueOrDefault<DateTime?>(command, "@default_due_date");
            }
        }
        #endregion
        #region TRP
        /// <summary>
        /// Reads the TRP charge amount for a user and a school year from a single output parameter.
        /// Unlike most methods here it takes no logged-in user, and it returns a nullable decimal,
        /// so callers must handle the case where no amount comes back.
        /// </summary>
        public decimal? GetTRPChargeAmount(int schoolYearId, int userId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.charge_trp_amount_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@school_year_id", DbType.Int32, schoolYearId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddDecimalOutParameter(command, "@trp_amount", 5, 9, 2);
                _db.ExecuteNonQuery(command);
                return _db.GetParameterValueOrDefault<decimal?>(command, "@trp_amount");
            }
        }
        #endregion
    }
}
