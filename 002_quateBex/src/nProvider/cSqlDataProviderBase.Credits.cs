/*
 * Maps the school billing office's records onto stored procedures, one method per procedure. Each
 * method opens a command in a using block and binds SchoolId first, so every call is confined to
 * the provider's current school, then binds the caller's values. Single-record reads bind the
 * scalar fields as output parameters, load any result sets with ExecuteDataSet, copy the outputs
 * onto the interface object the caller passes in, and return an in-memory reader over the loaded
 * tables. Saves send the object's fields plus XML strings for child rows and return the id the
 * procedure writes back, while list and bulk calls return a live reader the caller must close.
 */
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nDalInterfaces;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Xml;

namespace quateBex.nProvider
{
    /// <summary>
    /// Class cSqlDataProviderBase.
    /// </summary>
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
        #region Payment

        /// <summary>
        /// Get online payment
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="id"></param>
        /// <param name="payment"></param>
        /// <returns></returns>
        public IDataReader OnlinePaymentGet(int loggedInUserId, int id, IOnlinePayment payment)
        {
            // Reads the payment's scalar fields through output parameters and any detail rows as
            // result sets. The result sets come back in the returned reader, and the scalars are
            // copied onto the payment passed in.
            using (var cmd = _db.GetStoredProcCommand("dbo.online_payment_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddOutParameter(cmd, "@payer_id", DbType.Int32, 4);
                _db.AddDecimalOutParameter(cmd, "@amount", 5, 9, 2);
                _db.AddOutParameter(cmd, "@status_code", DbType.Int32, 4);

                // ExecuteDataSet reads every result set to the end before returning. SQL Server
                // fills output parameters only after all result sets have been consumed, so the
                // outputs are read after this line and never before. Using ExecuteReader here
                // would leave them unset at the point they are read.
                var osData = _db.ExecuteDataSet(cmd);

                payment.PayerId = _db.GetParameterValueOrDefault<int>(cmd, "@payer_id");
                payment.Amount = _db.GetParameterValueOrDefault<decimal>(cmd, "@amount");
                // The status code comes back as Int32 and is converted to the enum.
                // OnlinePaymentSave sends the same field as Byte, so a code that round-trips must
                // lie between 0 and 255.
                payment.Status = _db.GetParameterValueOrDefault<cEnum.OnlinePaymentStatus>(cmd, "@status_code");

                // The id is copied from the argument, not from the procedure, so the payment
                // always carries the requested id.
                payment.Id = id;

                // CreateDataReader wraps tables already held in memory, so the caller can read it
                // after the command and connection are gone. Its result sets appear in the order
                // the procedure returned them.
                return osData.CreateDataReader();
            }
        }

        /// <summary>
        /// Add online payment
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="payment"></param>
        /// <returns></returns>
        public int OnlinePaymentAdd(int loggedInUserId, IOnlinePayment payment)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.online_payment_add"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // @id is in-out: the payment's current Id goes in, and the procedure writes back
                // the stored row's id, which this method returns. payment.Id itself is not updated
                // here, so the caller must assign the result.
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, payment.Id);
                _db.AddInParameter(cmd, "@payer_id", DbType.Int32, payment.PayerId);
                _db.AddInParameter(cmd, "@amount", DbType.Decimal, payment.Amount);
                // Responsibility and application rows travel as XML text in single string
                // parameters, so one procedure call saves the payment together with its child
                // rows.
                _db.AddInParameter(cmd, "@responsibility_xml", DbType.String, payment.ResponsibilityXml);
                _db.AddInParameter(cmd, "@application_xml", DbType.String, payment.ApplicationsXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // ExecuteNonQuery is enough because the only value wanted back is the @id output.
                _db.ExecuteNonQuery(cmd);

                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        /// <summary>
        /// Save online payment
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="payment"></param>
        /// <returns></returns>
        public int OnlinePaymentSave(int loggedInUserId, IOnlinePayment payment)
        {
            // Changes only the status of an existing payment; amount, payer and the XML child rows
            // are not sent.
            using (var cmd = _db.GetStoredProcCommand("dbo.online_payment_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, payment.Id);
                // The enum is sent as DbType.Byte, so only status codes from 0 to 255 can be
                // passed.
                _db.AddInParameter(cmd, "@status_code", DbType.Byte, payment.Status);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);

                // @id was added as input only, so the value read back is the payment.Id that was
                // sent in.
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        /// <summary>
        /// Get online payment form list
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public IDataReader OnlinePaymentFormList(int loggedInUserId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.online_payment_form_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // ExecuteReader returns a reader that keeps its connection open after the using
                // block disposes the command. The caller must close or dispose the reader to
                // release that connection.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Save online payment form
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="paymentForm"></param>
        /// <returns></returns>
        public int OnlinePaymentFormSave(int loggedInUserId, IOnlinePaymentForm paymentForm)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.online_payment_form_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // As in OnlinePaymentAdd, the form's Id goes in, and the id the procedure writes
                // back becomes the return value.
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, paymentForm.Id);
                _db.AddInParameter(cmd, "@fc_ccpe_settings_id", DbType.Int32, paymentForm.SettingsId);
                _db.AddInParameter(cmd, "@thankyou", DbType.String, paymentForm.Confirmation);
                _db.AddInParameter(cmd, "@ach", DbType.Int32, paymentForm.Ach);
                // Custom labels and staff notification settings arrive as XML strings built by the
                // caller and are passed as plain strings.
                _db.AddInParameter(cmd, "@custom_form_label_xml", DbType.String, paymentForm.LabelsXml);
                _db.AddInParameter(cmd, "@staff_notification_xml", DbType.String, paymentForm.StaffNotificationXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);

                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        #endregion Payment

        #region Credit

        /// <summary>
        /// Get a credit
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="id"></param>
        /// <param name="credit"></param>
        /// <returns></returns>
        public IDataReader CreditGet(int loggedInUserId, int id, ICredit credit)
        {
            // Follows the OnlinePaymentGet pattern: scalar credit fields come back via output
            // parameters, and detail rows via the returned in-memory reader.
            using (var cmd = _db.GetStoredProcCommand("dbo.credit_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddOutParameter(cmd, "@user_id", DbType.Int32, 4);
                // Output string sizes bound how much text comes back: the user name here has room
                // for 100 characters, while CreditSummaryGet allows 150 for the same field.
                _db.AddOutParameter(cmd, "@user_name", DbType.String, 100);
                _db.AddOutParameter(cmd, "@date", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@billing_item_id", DbType.Int32, 5);
                _db.AddDecimalOutParameter(cmd, "@amount", 5, 9, 2);
                _db.AddOutParameter(cmd, "@post_status_code", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@school_year_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@post_date", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@responsibility_type_code", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@student_payment_plan_date_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@bulk_credit", DbType.Boolean, 1);

                // The outputs below are read only after ExecuteDataSet has drained the result
                // sets, because SQL Server fills them last.
                var osCredit = _db.ExecuteDataSet(cmd);
                credit.UserId = _db.GetParameterValueOrDefault<int>(cmd, "@user_id");
                credit.UserName = _db.GetParameterValueOrDefault<string>(cmd, "@user_name");
                credit.Date = _db.GetParameterValueOrDefault<DateTime>(cmd, "@date");
                // Billing item, school year, post date and payment plan date id are read as
                // nullable types, so the credit can hold no value for them.
                credit.BillingItemId = _db.GetParameterValueOrDefault<int?>(cmd, "@billing_item_id");
                credit.Amount = _db.GetParameterValueOrDefault<decimal>(cmd, "@amount");
                credit.PostStatus = _db.GetParameterValueOrDefault<cEnum.TransactionPostStatus>(cmd, "@post_status_code");
                credit.SchoolYearId = _db.GetParameterValueOrDefault<int?>(cmd, "@school_year_id");
                credit.PostDate = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@post_date");
                credit.ResponsibilityType = _db.GetParameterValueOrDefault<cEnum.TransactionResponsibilityType>(cmd, "@responsibility_type_code");
                credit.StudentPaymentPlanDateId = _db.GetParameterValueOrDefault<int?>(cmd, "@student_payment_plan_date_id");
                credit.BulkCredit = _db.GetParameterValueOrDefault<bool>(cmd, "@bulk_credit");

                // The id is assigned unconditionally from the argument here; CreditSummaryGet
                // instead sets it only when the result looks populated.
                credit.Id = id;

                return osCredit.CreateDataReader();
            }
        }

        public int CreditSave(int loggedInUserId, ICredit credit)
        {
            // Saves the credit's own fields together with its responsibility, application and
            // distribution rows, sent as three XML strings in one call. @id is in-out, so the
            // returned id is the one the procedure reports.
            using (var cmd = _db.GetStoredProcCommand("dbo.credit_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, credit.Id);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, credit.UserId);
                _db.AddInParameter(cmd, "@date", DbType.Date, credit.Date);
                // BillingItemId, PostDate and StudentPaymentPlanDateId are nullable and are passed
                // as they are, including null.
                _db.AddInParameter(cmd, "@billing_item_id", DbType.Int32, credit.BillingItemId);
                _db.AddInParameter(cmd, "@amount", DbType.Decimal, credit.Amount);
                // Post status and responsibility type go out as Byte although CreditGet reads them
                // as Int32, so a value that round-trips must fit in 0 to 255.
                _db.AddInParameter(cmd, "@post_status_code", DbType.Byte, credit.PostStatus);
                _db.AddInParameter(cmd, "@post_date", DbType.Date, credit.PostDate);
                _db.AddInParameter(cmd, "@responsibility_type_code", DbType.Byte, credit.ResponsibilityType);
                _db.AddInParameter(cmd, "@student_payment_plan_date_id", DbType.Int32, credit.StudentPaymentPlanDateId);
                _db.AddInParameter(cmd, "@responsibility_xml", DbType.String, credit.ResponsibilityXml);
                _db.AddInParameter(cmd, "@application_xml", DbType.String, credit.ApplicationsXml);
                _db.AddInParameter(cmd, "@distribution_xml", DbType.String, credit.DistributionsXml);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        public void CreditDelete(int loggedInUserId, ICredit credit)
        {
            // Deletes by credit.Id; no other field of the passed credit is used.
            using (var cmd = _db.GetStoredProcCommand("dbo.credit_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, credit.Id);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads a summary form of a credit into the passed object, including the applied total, an
        /// in-use flag and the linked payment plan.
        /// </summary>
        public IDataReader CreditSummaryGet(int loggedInUserId, int id, ICreditSummary credit)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.credit_summary_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddOutParameter(cmd, "@user_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@user_name", DbType.String, 150);
                _db.AddOutParameter(cmd, "@date", DbType.Date, 4);
                _db.AddDecimalOutParameter(cmd, "@amount", 5, 9, 2);
                _db.AddOutParameter(cmd, "@post_status_code", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@post_date", DbType.Date, 4);
                _db.AddDecimalOutParameter(cmd, "@amount_applied", 5, 9, 2);
                _db.AddOutParameter(cmd, "@financial_aid", DbType.String, 50);
                _db.AddOutParameter(cmd, "@in_use", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@student_payment_plan", DbType.String, 100);
                _db.AddOutParameter(cmd, "@student_payment_plan_id", DbType.Int32, 1);
                _db.AddOutParameter(cmd, "@student_payment_plan_date", DbType.Date, 4);

                // Outputs are read after ExecuteDataSet for the same reason as in CreditGet.
                var osCredit = _db.ExecuteDataSet(cmd);
                credit.UserId = _db.GetParameterValueOrDefault<int>(cmd, "@user_id");
                credit.UserName = _db.GetParameterValueOrDefault<string>(cmd, "@user_name");
                credit.Date = _db.GetParameterValueOrDefault<DateTime>(cmd, "@date");
                credit.Amount = _db.GetParameterValueOrDefault<decimal>(cmd, "@amount");
                credit.PostStatus = _db.GetParameterValueOrDefault<cEnum.TransactionPostStatus>(cmd, "@post_status_code");
                credit.PostDate = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@post_date");
                credit.TotalApplied = _db.GetParameterValueOrDefault<decimal>(cmd, "@amount_applied");
                credit.FinancialAid = _db.GetParameterValueOrDefault<string>(cmd, "@financial_aid");
                credit.InUse = _db.GetParameterValueOrDefault<bool>(cmd, "@in_use");
                credit.StudentPaymentPlan = _db.GetParameterValueOrDefault<string>(cmd, "@student_payment_plan");
                credit.StudentPaymentPlanId = _db.GetParameterValueOrDefault<int?>(cmd, "@student_payment_plan_id");
                credit.StudentPaymentPlanDate = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@student_payment_plan_date");

                // The Id is set only when the procedure returned a positive user id and a positive
                // amount; otherwise credit.Id keeps whatever the caller had. For example, a result
                // with UserId 12 and Amount 0 leaves the Id untouched, so a caller that starts
                // with Id 0 can test it afterwards.
                if (credit.UserId > 0 && credit.Amount > 0)
                {
                    credit.Id = id;
                }

                return osCredit.CreateDataReader();
            }
        }

        public IDataReader CreditAppliedTransactionsList(int loggedInUserId, int creditId)
        {
            // Returns a live reader over the transactions tied to creditId, which the caller owns
            // and must close.
            using (var cmd = _db.GetStoredProcCommand("dbo.credit_applied_transaction_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@credit_id", DbType.Int32, creditId);
                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader CreditApplicationsPrep(int loggedInUserId, int creditId)
        {
            // Prep and save both take only a credit id rather than a credit object. Prep returns a
            // live reader, and CreditApplicationsSave writes application rows for the same id.
            using (var cmd = _db.GetStoredProcCommand("dbo.credit_applications_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@credit_id", DbType.Int32, creditId);
                return _db.ExecuteReader(cmd);
            }
        }

        public void CreditApplicationsSave(int loggedInUserId, int creditId, string applicationXml)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.credit_applications_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@credit_id", DbType.Int32, creditId);
                // The whole set of applications for the credit arrives as one XML string.
                _db.AddInParameter(cmd, "@application_xml", DbType.String, applicationXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        public IDataReader CreditBulkSave(int loggedInUserId, string creditsXml, int? financialAidRequestId, int? enrollmentDepositId)
        {
            // Saves many credits from one XML string and returns the procedure's result rows
            // through a live reader the caller must close. The financial aid request id and the
            // enrollment deposit id are nullable, and either may be null.
            using (var cmd = _db.GetStoredProcCommand("dbo.credit_bulk_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@financial_aid_request_id", DbType.Int32, financialAidRequestId);
                _db.AddInParameter(cmd, "@enrollment_deposit_id", DbType.Int32, enrollmentDepositId);
                _db.AddInParameter(cmd, "@credits_xml", DbType.String, creditsXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion Credit

        #region Deposit

        public IDataReader DepositList(int loggedInUserId)
        {
            // Lists the school's deposits through a live reader.
            using (var cmd = _db.GetStoredProcCommand("dbo.deposit_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        public int DepositSave(int loggedInUserId, IDeposit deposit)
        {
            // Saves a deposit with its payment rows given as PaymentsXml. @id is in-out, and the
            // returned id is the one the procedure writes back.
            using (var cmd = _db.GetStoredProcCommand("dbo.deposit_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, deposit.Id);

                // FinancialDepositId and FinancialDepositNumber are both sent as Int32.
                _db.AddInParameter(cmd, "@financial_deposit_id", DbType.Int32, deposit.FinancialDepositId);
                _db.AddInParameter(cmd, "@financial_deposit_number", DbType.Int32, deposit.FinancialDepositNumber);
                _db.AddInParameter(cmd, "@payments_xml", DbType.String, deposit.PaymentsXml);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        public IDataReader DepositSuggestedPaymentList(int loggedInUserId)
        {
            // Reads rows from payment_nodeposit_list; DepositSuggestedPaymentSummaryGet asks the
            // matching summary procedure for a count alone.
            using (var cmd = _db.GetStoredProcCommand("dbo.payment_nodeposit_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        public void DepositSuggestedPaymentSummaryGet(int loggedInUserId, IDepositSuggestedPaymentSummary summary)
        {
            // No result set is needed, only the @count output, so ExecuteNonQuery runs the
            // procedure and the count is read afterwards.
            using (var cmd = _db.GetStoredProcCommand("dbo.payment_nodeposit_summary"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddOutParameter(cmd, "@count", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);

                summary.Count = _db.GetParameterValueOrDefault<int>(cmd, "@count");
            }
        }

        #endregion Deposit

        #region Receivables

        public void ReceivablesSummaryGet(int loggedInUserId, int? schoolYearId, IReceivablesSummary summary)
        {
            // Fills the receivables totals for one school year into the passed summary, reading
            // every value from output parameters.
            using (var cmd = _db.GetStoredProcCommand("dbo.receivables_summary_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // @school_year_id is in-out and may be sent as null. The year the procedure writes
                // back, not the argument, becomes summary.SchoolYearId, so the summary records
                // which year its totals belong to.
                _db.AddInOutParameter(cmd, "@school_year_id", DbType.Int32, schoolYearId);
                _db.AddOutParameter(cmd, "@total_students", DbType.Int32, 4);
                // The billing year comes back as text of up to 15 characters.
                _db.AddOutParameter(cmd, "@billing_year", DbType.String, 15);
                _db.AddDecimalOutParameter(cmd, "@amount_due", 10, 19, 2);
                _db.AddDecimalOutParameter(cmd, "@amount_over_due", 10, 19, 2);
                _db.AddDecimalOutParameter(cmd, "@amount_paid", 10, 19, 2);
                _db.AddDecimalOutParameter(cmd, "@amount_pending", 10, 19, 2);
                _db.AddDecimalOutParameter(cmd, "@total_billed", 10, 19, 2);

                _db.ExecuteNonQuery(cmd);

                summary.SchoolYearId = _db.GetParameterValueOrDefault<int>(cmd, "@school_year_id");
                summary.TotalStudents = _db.GetParameterValueOrDefault<int>(cmd, "@total_students");
                summary.BillingYear = _db.GetParameterValueOrDefault<string>(cmd, "@billing_year");
                summary.AmountDue = _db.GetParameterValueOrDefault<decimal>(cmd, "@amount_due");
                summary.AmountOverDue = _db.GetParameterValueOrDefault<decimal>(cmd, "@amount_over_due");
                summary.AmountPaid = _db.GetParameterValueOrDefault<decimal>(cmd, "@amount_paid");
                summary.AmountPending = _db.GetParameterValueOrDefault<decimal>(cmd, "@amount_pending");
                summary.TotalBilled = _db.GetParameterValueOrDefault<decimal>(cmd, "@total_billed");
            }
        }

        #endregion Receivables

        #region GroupCharge

        public IDataReader StudentRequiredFeesGet(int loggedInUserId, int schoolYearId)
        {
            // Returns required fees for the given year through a live reader. schoolYearId is
            // required here, unlike the nullable year in ReceivablesSummaryGet.
            using (var cmd = _db.GetStoredProcCommand("dbo.student_required_fees_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_id", DbType.Int32, schoolYearId);

                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader StudentPastDueChargesGet(int loggedInUserId, int schoolYearId)
        {
            // Same shape as StudentRequiredFeesGet, but it calls the past-due charges procedure.
            using (var cmd = _db.GetStoredProcCommand("dbo.student_past_due_charges_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_id", DbType.Int32, schoolYearId);

                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader GroupChargeConfigurationGet(int loggedInUserId, string studentList)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.group_charge_configuration_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // studentList is bound as DbType.Xml rather than String like most XML payloads in
                // this class, so it must be well-formed XML for the call to succeed.
                _db.AddInParameter(cmd, "@student_list", DbType.Xml, studentList);

                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader ChargeBulkSave(int loggedInUserId, string chargesXml, DateTime? dueDate)
        {
            // Creates charges in bulk from chargesXml and returns the procedure's rows through a
            // live reader the caller must close.
            using (var cmd = _db.GetStoredProcCommand("dbo.charge_bulk_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@charges_xml", DbType.String, chargesXml);
                // @due_date is added only when a date is given. For null, the parameter is left
                // off entirely rather than sent as null, so the procedure's declared default for
                // it decides the value.
                if (dueDate.HasValue)
                {
                    _db.AddInParameter(cmd, "@due_date", DbType.Date, dueDate.Value);
                }
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(cmd);
            }
        }

        public void ChargeSourceBulkSave(int loggedInUserId, string chargeSourceXml)
        {
            // Saves charge sources from one XML string; nothing comes back, so ExecuteNonQuery is
            // used.
            using (var cmd = _db.GetStoredProcCommand("dbo.charge_source_bulk_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@charge_sources_xml", DbType.String, chargeSourceXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Search import items for group charge creation
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="importType"></param>
        /// <param name="importItemXml"></param>
        /// <returns></returns>
        public IDataReader GroupChargeImportSearch(int loggedInUserId, int importType, string importItemXml)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.group_charge_import_search"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@import_type", DbType.Int32, importType);
                // Like studentList, importItemXml is bound as DbType.Xml and so must be
                // well-formed XML.
                _db.AddInParameter(cmd, "@import_item_xml", DbType.Xml, importItemXml);

                return _db.ExecuteReader(cmd);
            }
        }

        #endregion GroupCharge

        #region FinancialTableSummary

        public IDataReader FinancialTableSummaryList(int loggedInUserId)
        {
            // Returns the school's financial table summary as a live reader.
            using (var cmd = _db.GetStoredProcCommand("dbo.financial_table_summary_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd);
            }
        }

        #endregion FinancialTableSummary

        #region Enrollment Deposit

        public IDataReader SchoolYearEnrollmentDepositGet(int loggedInUserId, int id, ISchoolYearEnrollmentDeposit item)
        {
            // Same get pattern as OnlinePaymentGet: the setup's scalar settings come back as
            // outputs and are copied onto item, while any result sets come back in the returned
            // reader.
            using (var cmd = _db.GetStoredProcCommand("dbo.school_year_enrollment_deposit_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddOutParameter(cmd, "@school_year_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@description", DbType.String, 1000);
                _db.AddOutParameter(cmd, "@amount_method_code", DbType.Int32, 4);
                _db.AddDecimalOutParameter(cmd, "@multiplier", 5, 4, 4);
                _db.AddOutParameter(cmd, "@financial_aid_method_code", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@faculty_method_code", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@disbursement_method_code", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@disbursement_date", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@charge_inclusion_method_code", DbType.Int32, 4);

                var osData = _db.ExecuteDataSet(cmd);

                item.SchoolYearId = _db.GetParameterValueOrDefault<int>(cmd, "@school_year_id");
                item.Description = _db.GetParameterValueOrDefault<string>(cmd, "@description");
                item.AmountMethod = _db.GetParameterValueOrDefault<cEnum.EnrollmentDepositAmountMethod>(cmd, "@amount_method_code");
                // Multiplier and disbursement date are read as nullable types, so a setup can
                // carry neither.
                item.Multiplier = _db.GetParameterValueOrDefault<decimal?>(cmd, "@multiplier");
                // Each method code arrives as Int32 and converts to its enum;
                // SchoolYearEnrollmentDepositSave sends the same codes as Byte.
                item.FinancialAidMethod = _db.GetParameterValueOrDefault<cEnum.EnrollmentDepositFinancialAidMethod>(cmd, "@financial_aid_method_code");
                item.FacultyMethod = _db.GetParameterValueOrDefault<cEnum.EnrollmentDepositFacultyMethod>(cmd, "@faculty_method_code");
                item.DisbursementMethod = _db.GetParameterValueOrDefault<cEnum.DisbursementMethod>(cmd, "@disbursement_method_code");
                item.DisbursementDate = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@disbursement_date");
                item.ChargeInclusionMethod = _db.GetParameterValueOrDefault<cEnum.ChargeInclusionMethod>(cmd, "@charge_inclusion_method_code");

                // The id comes from the argument, as in OnlinePaymentGet.
                item.Id = id;

                return osData.CreateDataReader();
            }
        }

        public int SchoolYearEnrollmentDepositSave(int loggedInUserId, ISchoolYearEnrollmentDeposit item)
        {
            // Writes the setup's settings plus its amounts, dates, billing items and distributions
            // as four XML strings in one call. It returns the id the procedure writes to the
            // in-out @id.
            using (var cmd = _db.GetStoredProcCommand("dbo.school_year_enrollment_deposit_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, item.Id);
                _db.AddInParameter(cmd, "@school_year_id", DbType.Int32, item.SchoolYearId);
                _db.AddInParameter(cmd, "@description", DbType.String, item.Description);
                // Method codes go out as Byte, so each enum value must lie between 0 and 255.
                _db.AddInParameter(cmd, "@amount_method_code", DbType.Byte, item.AmountMethod);
                // Multiplier and DisbursementDate are passed even when null, unlike the due date
                // in ChargeBulkSave, which is dropped when null.
                _db.AddInParameter(cmd, "@multiplier", DbType.Decimal, item.Multiplier);
                _db.AddInParameter(cmd, "@financial_aid_method_code", DbType.Byte, item.FinancialAidMethod);
                _db.AddInParameter(cmd, "@faculty_method_code", DbType.Byte, item.FacultyMethod);
                _db.AddInParameter(cmd, "@disbursement_method_code", DbType.Byte, item.DisbursementMethod);
                _db.AddInParameter(cmd, "@disbursement_date", DbType.Date, item.DisbursementDate);
                _db.AddInParameter(cmd, "@charge_inclusion_method_code", DbType.Byte, item.ChargeInclusionMethod);
                _db.AddInParameter(cmd, "@amounts_xml", DbType.String, item.AmountsXml);
                _db.AddInParameter(cmd, "@dates_xml", DbType.String, item.DatesXml);
                _db.AddInParameter(cmd, "@billing_items_xml", DbType.String, item.BillingItemsXml);
                _db.AddInParameter(cmd, "@distributions_xml", DbType.String, item.DistributionsXml);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);

                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        #endregion Enrollment Deposit
    }
}
