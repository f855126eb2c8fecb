/*
 * Each call builds one stored-procedure command through the shared _db object, binds SchoolId and
 * its arguments, runs the command and hands the results back in one of three shapes. Single-record
 * reads declare output parameters and run through ExecuteDataSet. They copy the outputs onto the
 * interface object the caller passes in and return an in-memory reader over any result tables.
 * List and prep reads return a live reader straight from ExecuteReader. Saves send the object's
 * fields plus XML payloads and return the id written back through an in/out parameter, while
 * deletes send only the id and the acting user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum;

namespace quateBex.nProvider
{
    public abstract partial class cSqlDataProviderBase 
    {
        #region Payment


        /// <summary>
        /// Fills payment from the output parameters of dbo.payment_get and returns the procedure's
        /// result tables as a reader. Callers get two things from one round trip: the scalar fields
        /// on payment and any row sets through the returned reader.
        /// </summary>
        public IDataReader PaymentGet(Int32 loggedInUserId, int id, IPayment payment)
        {
            // The using block disposes the command after the outputs are copied and the DataSet is
            // built. Nothing returned depends on the command, so disposing it here does not affect
            // the caller.
            using (var command = _db.GetStoredProcCommand("dbo.payment_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, id);
                _db.AddOutParameter(command, "@user_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@date", DbType.Date, 4);
                _db.AddOutParameter(command, "@pay_type_code", DbType.Int32, 4);
                _db.AddDecimalOutParameter(command, "@amount", 5, 9, 2);
                _db.AddOutParameter(command, "@post_status_code", DbType.Int32, 4);
                _db.AddOutParameter(command, "@post_date", DbType.Date, 4);

                // ExecuteDataSet reads every result set to the end before the outputs are copied
                // below. ADO.NET only exposes output parameter values once the results have been
                // consumed, so reading them earlier would not work. The DataSet lives in memory,
                // so the reader built from it stays usable after the command is gone.
                var ds = this._db.ExecuteDataSet(command);

                // Each read takes its target type from the generic argument, so the enum reads
                // produce cEnum values directly. The output names must match those declared above
                // exactly.
                payment.UserId = _db.GetParameterValueOrDefault<Int32>(command, "@user_id");
                payment.Date = _db.GetParameterValueOrDefault<DateTime>(command, "@date");
                payment.PayType = _db.GetParameterValueOrDefault<cEnum.PaymentPayType>(command, "@pay_type_code");
                payment.Amount = _db.GetParameterValueOrDefault<decimal>(command, "@amount");
                payment.PostStatus = _db.GetParameterValueOrDefault<cEnum.TransactionPostStatus>(command, "@post_status_code");
                // PostDate is read as DateTime?, so the property can hold no value, while Date is
                // read as a plain DateTime.
                payment.PostDate = _db.GetParameterValueOrDefault<DateTime?>(command, "@post_date");

                // Id is set from the argument whatever the procedure returned. After this call Id
                // therefore never shows whether the row was found, unlike the guarded assignment
                // in PaymentSummaryGet.
                payment.Id = id;

                return ds.CreateDataReader();
            }
        }

        public Int32 PaymentSave(Int32 loggedInUserId, IPayment payment)
        {
            using (var command = _db.GetStoredProcCommand("dbo.payment_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                // @id goes in carrying the current payment.Id and comes back out after execution,
                // which is why it is read only after ExecuteNonQuery has run.
                _db.AddInOutParameter(command, "@id", DbType.Int32, payment.Id);
                _db.AddInParameter(command, "@user_id", DbType.Int32, payment.UserId);
                // Date and PostDate go through cNull.GetNull before binding, while the other
                // fields are bound as they stand.
                _db.AddInParameter(command, "@date", DbType.Date, cNull.GetNull(payment.Date));
                _db.AddInParameter(command, "@pay_type_code", DbType.Byte, payment.PayType);
                _db.AddInParameter(command, "@amount", DbType.Decimal, payment.Amount);
                _db.AddInParameter(command, "@post_status_code", DbType.Byte, payment.PostStatus);
                _db.AddInParameter(command, "@post_date", DbType.Date, cNull.GetNull(payment.PostDate));
                _db.AddInParameter(command, "@responsibility_xml", DbType.String, payment.ResponsibilityXml);
                _db.AddInParameter(command, "@application_xml", DbType.String, payment.ApplicationsXml);
                _db.AddInParameter(command, "@distribution_xml", DbType.String, payment.DistributionsXml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(command);
                return _db.GetParameterValueOrDefault<Int32>(command, "@id");
            }
        }

        /// <summary>
        /// Only payment.Id is read from the object, so a payment carrying just its Id is enough to
        /// delete it.
        /// </summary>
        public void PaymentDelete(Int32 loggedInUserId, IPayment payment)
        {
            using (var command = _db.GetStoredProcCommand("dbo.payment_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, payment.Id);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(command);
            }
        }


        /// <summary>
        /// userId names the user whose payees are listed and is a separate value from
        /// loggedInUserId.
        /// </summary>
        public IDataReader PaymentSuggestedPayeeList(Int32 loggedInUserId, int userId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.payment_suggested_payee_list"))
            {
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                // The reader is returned from inside the using block: the command is disposed on
                // return, but the reader stays open on its query. The caller owns it and must
                // dispose it, because disposing the command does not close a reader.
                return _db.ExecuteReader(command);
            }
        }

		/// <summary>
		/// Reads a payment together with derived values (amount applied, in-use flag, deposit link)
		/// into payment and returns the result tables as an in-memory reader, in the same way as
		/// PaymentGet. Unlike PaymentGet, it sets Id only when the outputs describe a payment. A
		/// caller that starts with Id unset can therefore tell a hit from a miss by checking Id
		/// afterwards.
		/// </summary>
		public IDataReader PaymentSummaryGet(Int32 loggedInUserId, int id, IPaymentSummary payment)
		{
			using (var command = _db.GetStoredProcCommand("dbo.payment_summary_get"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@id", DbType.Int32, id);
				_db.AddOutParameter(command, "@user_id", DbType.Int32, 4);
				_db.AddOutParameter(command, "@user_name", DbType.String, 150);
				_db.AddOutParameter(command, "@date", DbType.Date, 4);
				_db.AddOutParameter(command, "@pay_type_code", DbType.Int32, 4);
				_db.AddDecimalOutParameter(command, "@amount", 5, 9, 2);
				_db.AddOutParameter(command, "@post_status_code", DbType.Int32, 4);
				_db.AddOutParameter(command, "@post_date", DbType.Date, 4);
				_db.AddDecimalOutParameter(command, "@amount_applied", 5, 9, 2);
				_db.AddOutParameter(command, "@in_use", DbType.Boolean, 1);
                _db.AddOutParameter(command, "@financial_deposit_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@financial_deposit_number", DbType.Int32, 4);


				// As in PaymentGet, the DataSet is filled first so that all the output values
				// below are available.
				var ds = this._db.ExecuteDataSet(command);

				payment.UserId = _db.GetParameterValueOrDefault<Int32>(command, "@user_id");
				payment.UserName = _db.GetParameterValueOrDefault<string>(command, "@user_name");
				payment.Date = _db.GetParameterValueOrDefault<DateTime>(command, "@date");
				payment.PayType = _db.GetParameterValueOrDefault<cEnum.PaymentPayType>(command, "@pay_type_code");
				payment.Amount = _db.GetParameterValueOrDefault<decimal>(command, "@amount");
				payment.PostStatus = _db.GetParameterValueOrDefault<cEnum.TransactionPostStatus>(command, "@post_status_code");
				payment.PostDate = _db.GetParameterValueOrDefault<DateTime?>(command, "@post_date");
				payment.TotalApplied = _db.GetParameterValueOrDefault<decimal>(command, "@amount_applied");
				payment.InUse = _db.GetParameterValueOrDefault<bool>(command, "@in_use");
			    // Both deposit fields are read as int?, so either can stay without a value while
			    // the other fields are filled.
			    payment.FinancialDepositId = _db.GetParameterValueOrDefault<int?>(command, "@financial_deposit_id");
			    payment.FinancialDepositNumber = _db.GetParameterValueOrDefault<int?>(command, "@financial_deposit_number");

                // Both tests must hold. With UserId 12 and Amount 50.00, Id becomes id. With
                // UserId 12 and Amount 0.00, or with UserId 0, Id keeps whatever value it had on
                // entry.
                if (payment.UserId > 0 && payment.Amount > 0)
                {
                    payment.Id = id;
                }

				return ds.CreateDataReader();
			}
		}

        /// <summary>
        /// Lists the transactions tied to paymentId as a live reader that the caller must dispose.
        /// </summary>
        public IDataReader PaymentAppliedTransactionsList(Int32 loggedInUserId, int paymentId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.payment_applied_transaction_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@payment_id", DbType.Int32, paymentId);

                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Returns a live reader from dbo.payment_applications_prep for paymentId, the same key
        /// that PaymentApplicationsSave writes against. The caller must dispose the reader.
        /// </summary>
        public IDataReader PaymentApplicationsPrep(Int32 loggedInUserId, int paymentId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.payment_applications_prep"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@payment_id", DbType.Int32, paymentId);

                return _db.ExecuteReader(command);
            }            
        }

        /// <summary>
        /// Sends only the application XML for paymentId, so no other payment field is part of this
        /// call. PaymentSave, by contrast, sends its application XML together with every other
        /// field.
        /// </summary>
        public void PaymentApplicationsSave(Int32 loggedInUserId, int paymentId, string applicationXml)
        {
            using (var command = _db.GetStoredProcCommand("dbo.payment_applications_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@payment_id", DbType.Int32, paymentId);
                _db.AddInParameter(command, "@application_xml", DbType.String, applicationXml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(command);
            }             
        }

		#endregion


		#region Payment Plan 

        /// <summary>
        /// Lists the payment plans of one school year as a live reader owned by the caller.
        /// </summary>
        public IDataReader PaymentPlanList(Int32 loggedInUserId, int schoolYearId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.payment_plan_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@school_year_id", DbType.Int32, schoolYearId);

                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Fills item from the outputs of dbo.payment_plan_get in the PaymentGet pattern and
        /// returns the result tables as an in-memory reader. Id is set from the argument
        /// unconditionally.
        /// </summary>
        public IDataReader PaymentPlanGet(Int32 loggedInUserId, int id, IPaymentPlan item)
        {
            using (var command = _db.GetStoredProcCommand("dbo.payment_plan_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, id);
                _db.AddOutParameter(command, "@school_year_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@payment_plan_header_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@description", DbType.String, 1000);
                _db.AddOutParameter(command, "@nbr_payments", DbType.Int32, 4);
                _db.AddOutParameter(command, "@tuition_insurance_code", DbType.Int32, 4);
                _db.AddOutParameter(command, "@late_fee_ind", DbType.Boolean, 1);
                _db.AddOutParameter(command, "@in_use", DbType.Boolean, 1);

                // The outputs are read only after ExecuteDataSet has consumed every result set.
                var ds = this._db.ExecuteDataSet(command);

                item.SchoolYearId = _db.GetParameterValueOrDefault<Int32>(command, "@school_year_id");
                item.PaymentPlanHeaderId = _db.GetParameterValueOrDefault<Int32>(command, "@payment_plan_header_id");
                item.Description = _db.GetParameterValueOrDefault<string>(command, "@description");
                item.NumberOfPayments = _db.GetParameterValueOrDefault<Int32>(command, "@nbr_payments");
                // The tuition insurance code is declared as an Int32 output here and bound as
                // Int32 by PaymentPlanSave, so both directions use the same width.
                item.TuitionInsuranceCode = _db.GetParameterValueOrDefault<cEnum.PaymentPlanTuitionInsuranceCode>(command, "@tuition_insurance_code");
                item.LateFeeInd = _db.GetParameterValueOrDefault<bool>(command, "@late_fee_ind");
                item.InUse = _db.GetParameterValueOrDefault<bool>(command, "@in_use");

                item.Id = id;

                return ds.CreateDataReader();
            }
        }

        public Int32 PaymentPlanSave(Int32 loggedInUserId, IPaymentPlan item)
        {
            using (var command = _db.GetStoredProcCommand("dbo.payment_plan_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                // The current item.Id is sent in and the procedure's value is read back after
                // execution.
                _db.AddInOutParameter(command, "@id", DbType.Int32, item.Id);
                _db.AddInParameter(command, "@school_year_id", DbType.Int32, item.SchoolYearId);
                _db.AddInParameter(command, "@payment_plan_header_id", DbType.Int32, item.PaymentPlanHeaderId);
                _db.AddInParameter(command, "@description", DbType.String, item.Description);
                _db.AddInParameter(command, "@nbr_payments", DbType.Int32, item.NumberOfPayments);
                _db.AddInParameter(command, "@tuition_insurance_code", DbType.Int32, item.TuitionInsuranceCode);
                _db.AddInParameter(command, "@late_fee_ind", DbType.Boolean, item.LateFeeInd);
                _db.AddInParameter(command, "@dates_xml", DbType.String, item.DatesXml);
                _db.AddInParameter(command, "@billing_items_xml", DbType.String, item.BillingItemsXml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(command);
                return _db.GetParameterValueOrDefault<Int32>(command, "@id");
            }
        }

        /// <summary>
        /// Deletes the plan identified by item.Id; no other field of item is read.
        /// </summary>
        public void PaymentPlanDelete(Int32 loggedInUserId, IPaymentPlan item)
        {
            using (var command = _db.GetStoredProcCommand("dbo.payment_plan_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, item.Id);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(command);
            }
        }

        #endregion


		#region Student Payment Plan 

        /// <summary>
        /// Lists one student's payment plans as a live reader that the caller must dispose.
        /// </summary>
        public IDataReader StudentPaymentPlanList(Int32 loggedInUserId, int studentId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_payment_plan_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@student_id", DbType.Int32, studentId);
 
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Sends both studentId and paymentPlanId to dbo.student_payment_plan_prep and returns a
        /// live reader that the caller must dispose.
        /// </summary>
        public IDataReader StudentPaymentPlanPrep(Int32 loggedInUserId, int studentId, int paymentPlanId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_payment_plan_prep"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(command, "@payment_plan_id", DbType.Int32, paymentPlanId);

                return _db.ExecuteReader(command);
            }
        }

        public Int32 StudentPaymentPlanAdd(Int32 loggedInUserId, IStudentPaymentPlan plan)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_payment_plan_add"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInOutParameter(command, "@id", DbType.Int32, plan.Id);
                _db.AddInParameter(command, "@student_id", DbType.Int32, plan.StudentId);
                _db.AddInParameter(command, "@school_year_id", DbType.Int32, plan.SchoolYearId);
                _db.AddInParameter(command, "@payment_plan_id", DbType.Int32, plan.PaymentPlanId);
                _db.AddInParameter(command, "@description", DbType.String, plan.Description);
                _db.AddInParameter(command, "@dates_xml", DbType.String, plan.DatesXml);
                _db.AddInParameter(command, "@charges_xml", DbType.String, plan.ChargesXml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(command);
                return _db.GetParameterValueOrDefault<Int32>(command, "@id");
            }
        }

        /// <summary>
        /// Deletes the student plan identified by plan.Id; only that field is read.
        /// </summary>
        public void StudentPaymentPlanDelete(Int32 loggedInUserId, IStudentPaymentPlan plan)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_payment_plan_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, plan.Id);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(command);
            }
        }


        /// <summary>
        /// Fills item from output parameters only and returns nothing. ExecuteNonQuery is enough
        /// here because no result table is read, and the output values are available once it
        /// returns. Every output is read as a nullable or reference type, so each property can be
        /// left without a value.
        /// </summary>
        public void StudentPaymentPlanSummaryGet(Int32 loggedInUserId, int id, IStudentPaymentPlanSummary item)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_payment_plan_summary_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, id);
                _db.AddOutParameter(command, "@user_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@user_name", DbType.String, 150);
                _db.AddOutParameter(command, "@payment_plan", DbType.String, 50);
                _db.AddOutParameter(command, "@school_year", DbType.String, 15);
                // The three money outputs use the same decimal output form as the payment amounts
                // above.
                _db.AddDecimalOutParameter(command, "@plan_amount", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@amount_paid", 5, 9, 2);
                _db.AddDecimalOutParameter(command, "@next_payment_amount", 5, 9, 2);
                _db.AddOutParameter(command, "@next_payment_date", DbType.Date, 4);
                _db.AddOutParameter(command, "@days_past_due", DbType.Int32, 4);

                _db.ExecuteNonQuery(command);

                item.UserId = _db.GetParameterValueOrDefault<int?>(command, "@user_id");
                item.UserName = _db.GetParameterValueOrDefault<string>(command, "@user_name");
                item.PaymentPlan = _db.GetParameterValueOrDefault<string>(command, "@payment_plan");
                item.SchoolYear = _db.GetParameterValueOrDefault<string>(command, "@school_year");
                item.PlanAmount = _db.GetParameterValueOrDefault<decimal?>(command, "@plan_amount");
                item.AmountPaid = _db.GetParameterValueOrDefault<decimal?>(command, "@amount_paid");
                item.NextPaymentAmount = _db.GetParameterValueOrDefault<decimal?>(command, "@next_payment_amount");
                item.NextPaymentDate = _db.GetParameterValueOrDefault<DateTime?>(command, "@next_payment_date");
                item.DaysPastDue = _db.GetParameterValueOrDefault<int?>(command, "@days_past_due");

                // With UserId null or 0, Id keeps the value it had on entry. With UserId 7, Id
                // becomes id, so Id signals whether a summary came back.
                if (item.UserId.HasValue && item.UserId > 0)
                {
                    item.Id = id;
                }
            }
        }

        /// <summary>
        /// Lists the dates of one student payment plan as a live reader owned by the caller.
        /// </summary>
        public IDataReader StudentPaymentPlanDateList(Int32 loggedInUserId, int studentPaymentPlanId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_payment_plan_date_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@student_payment_plan_id", DbType.Int32, studentPaymentPlanId);

                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// All of chargeIds go into one string parameter built by cNull.ConvertToCommaSepString, so
        /// the procedure receives the whole set in a single call instead of one call per charge.
        /// The returned live reader must be disposed by the caller.
        /// </summary>
        public IDataReader StudentPaymentPlanAddChargesPrep(Int32 loggedInUserId, IEnumerable<int> chargeIds)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_payment_plan_add_charges_prep"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@charge_list", DbType.String, cNull.ConvertToCommaSepString(chargeIds));

                return _db.ExecuteReader(command);
            }      
        }

        /// <summary>
        /// Passes studentPaymentPlanDateChargeXml to the procedure as one unchanged string; no
        /// parsing or checking happens on this side.
        /// </summary>
        public void StudentPaymentPlanAddCharges(Int32 loggedInUserId, string studentPaymentPlanDateChargeXml)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_payment_plan_add_charges"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@student_payment_plan_date_charges_xml", DbType.String, studentPaymentPlanDateChargeXml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(command);
            }
        }



        /// <summary>
        /// Returns a live reader for one student payment plan; the caller must dispose it.
        /// </summary>
        public IDataReader StudentPaymentPlanCreditSourceRefreshList(Int32 loggedInUserId, int studentPaymentPlanId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_payment_plan_credit_source_refresh_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@student_payment_plan_id", DbType.Int32, studentPaymentPlanId);

                return _db.ExecuteReader(command);
            }
        }


        /// <summary>
        /// Lists the history of one student payment plan as a live reader owned by the caller.
        /// </summary>
        public IDataReader StudentPaymentPlanHistoryList(Int32 loggedInUserId, int studentPaymentPlanId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_payment_plan_history_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@student_payment_plan_id", DbType.Int32, studentPaymentPlanId);

                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Lists the charges of one student payment plan as a live reader owned by the caller.
        /// </summary>
        public IDataReader StudentPaymentPlanChargeList(Int32 loggedInUserId, int studentPaymentPlanId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_payment_plan_charge_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@student_payment_plan_id", DbType.Int32, studentPaymentPlanId);

                return _db.ExecuteReader(command);
            }
        }

		#endregion


		#region Financial Aid 

        /// <summary>
        /// Lists the financial aid entries of one school year as a live reader owned by the caller.
        /// </summary>
        public IDataReader FinancialAidList(Int32 loggedInUserId, int schoolYearId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.si_adm_school_year_financial_aid_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@school_year_id", DbType.Int32, schoolYearId);

                return _db.ExecuteReader(command);
            }
        }

        public IDataReader FinancialAidGet(Int32 loggedInUserId,  int id, IFinancialAid item)
        {
            using (var command = _db.GetStoredProcCommand("dbo.si_adm_school_year_financial_aid_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, id);
                _db.AddOutParameter(command, "@school_year_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@financial_aid_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@description", DbType.String, 1000);
                _db.AddDecimalOutParameter(command, "@default_amount", 5, 9, 2);
                _db.AddOutParameter(command, "@disbursement_decision_id", DbType.Int32, 4);
                _db.AddOutParameter(command, "@disbursement_method_code", DbType.Int32, 4);
                _db.AddOutParameter(command, "@disbursement_date", DbType.Date, 4);
                _db.AddOutParameter(command, "@adjustment_method_code", DbType.Int32, 4);
                _db.AddOutParameter(command, "@charge_inclusion_method_code", DbType.Int32, 4);
                _db.AddOutParameter(command, "@in_use", DbType.Boolean, 1);

                var ds = this._db.ExecuteDataSet(command);

                item.SchoolYearId = _db.GetParameterValueOrDefault<Int32>(command, "@school_year_id");
                item.FinancialAidTypeId = _db.GetParameterValueOrDefault<Int32>(command, "@financial_aid_id");
                item.Description = _db.GetParameterValueOrDefault<string>(command, "@description");
                // DefaultAmount, DisbursementDecisionId and DisbursementDate are read as nullable
                // types, so each can stay without a value, while the three method codes are read
                // straight into cEnum types.
                item.DefaultAmount = _db.GetParameterValueOrDefault<decimal?>(command, "@default_amount");
                item.DisbursementDecisionId = _db.GetParameterValueOrDefault<int?>(command, "@disbursement_decision_id");
                item.DisbursementMethod = _db.GetParameterValueOrDefault<cEnum.DisbursementMethod>(command, "@disbursement_method_code");
                item.DisbursementDate = _db.GetParameterValueOrDefault<DateTime?>(command, "@disbursement_date");
                item.AdjustmentMethod = _db.GetParameterValueOrDefault<cEnum.FinancialAidAdjustmentMethod>(command, "@adjustment_method_code");
                item.ChargeInclusionMethod = _db.GetParameterValueOrDefault<cEnum.ChargeInclusionMethod>(command, "@charge_inclusion_method_code");
                item.InUse = _db.GetParameterValueOrDefault<bool>(command, "@in_use");

                item.Id = id;

                return ds.CreateDataReader();
            }
        }

        public Int32 FinancialAidSave(Int32 loggedInUserId, IFinancialAid item)
        {
            using (var command = _db.GetStoredProcCommand("dbo.si_adm_school_year_financial_aid_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInOutParameter(command, "@id", DbType.Int32, item.Id);
                _db.AddInParameter(command, "@school_year_id", DbType.Int32, item.SchoolYearId);
                _db.AddInParameter(command, "@financial_aid_id", DbType.Int32, item.FinancialAidTypeId);
                _db.AddInParameter(command, "@description", DbType.String, item.Description);
                _db.AddInParameter(command, "@default_amount", DbType.Decimal, item.DefaultAmount);
                _db.AddInParameter(command, "@disbursement_decision_id", DbType.Int32, item.DisbursementDecisionId);
                _db.AddInParameter(command, "@disbursement_method_code", DbType.Byte, item.DisbursementMethod);
                _db.AddInParameter(command, "@disbursement_date", DbType.Date, item.DisbursementDate);
                _db.AddInParameter(command, "@adjustment_method_code", DbType.Byte, item.AdjustmentMethod);
                _db.AddInParameter(command, "@charge_inclusion_method_code", DbType.Byte, item.ChargeInclusionMethod);
                _db.AddInParameter(command, "@dates_xml", DbType.String, item.DatesXml);
                _db.AddInParameter(command, "@billing_items_xml", DbType.String, item.BillingItemsXml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // @distributions_xml is added only when DistributionsXml has text. For null or
                // empty text the parameter is left off the call entirely, so SQL Server uses the
                // default the procedure declares for it, and the call fails if the procedure
                // declares none.
                if (!String.IsNullOrEmpty(item.DistributionsXml))
                    _db.AddInParameter(command, "@distributions_xml", DbType.String, item.DistributionsXml);

                _db.ExecuteNonQuery(command);
                return _db.GetParameterValueOrDefault<Int32>(command, "@id");
            }
        }

        /// <summary>
        /// Deletes the financial aid entry identified by item.Id; only Id is read from item.
        /// </summary>
        public void FinancialAidDelete(Int32 loggedInUserId, IFinancialAid item)
        {
            using (var command = _db.GetStoredProcCommand("dbo.si_adm_school_year_financial_aid_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@id", DbType.Int32, item.Id);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(command);
            }
        }


		#region Student Financial Aid Credit 


        /// <summary>
        /// Returns a live reader from the credit prep procedure for one financial aid request; the
        /// caller must dispose it.
        /// </summary>
        public IDataReader StudentFinancialAidCreditPrep(Int32 loggedInUserId, int financialAidRequestId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_financial_aid_credit_prep"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@financial_aid_request_id", DbType.Int32, financialAidRequestId);

                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Lists the credits of one financial aid request as a live reader owned by the caller.
        /// </summary>
        public IDataReader StudentFinancialAidCreditList(Int32 loggedInUserId, int financialAidRequestId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.student_financial_aid_credit_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@financial_aid_request_id", DbType.Int32, financialAidRequestId);

                return _db.ExecuteReader(command);
            }
        }

		#endregion


	    #endregion
	}


}
