/*
 * Saves, reads and deletes admissions records (an applicant's previous schools, enrollment
 * contracts, contract types, financial aid requests and aid decision types) through stored
 * procedures on the shared _db database object. Every method passes the provider's SchoolId first,
 * so the current school is set by the provider and not by the record. Each method opens one
 * command in a using block, adds named parameters that must match the procedure's signature, and
 * runs it once. Saves return an id in one of three ways: a scalar result, an in-out id parameter,
 * or a separate output parameter. Get methods return readers, and the aid prep method also fills
 * the aid object it is given from output parameters.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using quateBex.nBusObjInterfaces;
using clEnum;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex
{
	public partial class cSqlDataProvider : cSqlDataProviderBase, IDbDataProvider
	{
		#region Admissions Support Methods

		/// <summary>
		/// Inserts or updates one previous school of an applicant and returns the id that the
		/// procedure selects as its single result. The nested objects SendingGrade, TransferSchool,
		/// SendingSchoolType and AttachmentFile are dereferenced directly, so the caller must set
		/// all of them before saving, even when their ids are empty.
		/// </summary>
		public int ProspectSendingSchoolSave(IProspectSendingSchool sendingSchool)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_prospect_sendingschool_save" ))
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
				_db.AddInParameter( dbCommand, "@prospect_sending_school_id", DbType.Int32, sendingSchool.ProspectSendingSchoolId );
				_db.AddInParameter( dbCommand, "@user_id", DbType.Int32, sendingSchool.UserId );
				_db.AddInParameter( dbCommand, "@school_year_label", DbType.String, sendingSchool.SchoolYearLabel );
				// Optional values go through cNull.GetNull, while required ids and flags such as
				// TransferSchoolId, Graduated and TranscriptReceived are passed as they are.
				_db.AddInParameter( dbCommand, "@sending_grade_id", DbType.Int32, cNull.GetNull( sendingSchool.SendingGrade.SendingGradeId ) );
				_db.AddInParameter( dbCommand, "@transfer_school_id", DbType.Int32,  sendingSchool.TransferSchool.TransferSchoolId );
				_db.AddInParameter( dbCommand, "@enrolled_to", DbType.DateTime, cNull.GetNull( sendingSchool.EnrolledTo ) );
				_db.AddInParameter( dbCommand, "@enrolled_from", DbType.DateTime, cNull.GetNull( sendingSchool.EnrolledFrom ) );
				_db.AddInParameter( dbCommand, "@graduated", DbType.Boolean, sendingSchool.Graduated );
				_db.AddInParameter( dbCommand, "@transcript_received", DbType.Boolean, sendingSchool.TranscriptReceived );
				_db.AddInParameter( dbCommand, "@leave_reason", DbType.String, cNull.GetNull( sendingSchool.LeaveReason ) );
				_db.AddInParameter( dbCommand, "@comment", DbType.String, cNull.GetNull( sendingSchool.Comment ) );
				_db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, sendingSchool.last_modify_user_id );
				_db.AddInParameter( dbCommand, "@si_adm_school_type_id", DbType.Int32, sendingSchool.SendingSchoolType.SchoolTypeId);
				_db.AddInParameter( dbCommand, "@school_name_other", DbType.String, cNull.GetNull(sendingSchool.SchoolNameOther) );
				_db.AddInParameter( dbCommand, "@city", DbType.String, cNull.GetNull(sendingSchool.City) );
				_db.AddInParameter( dbCommand, "@state", DbType.String, cNull.GetNull(sendingSchool.State) );
				_db.AddInParameter( dbCommand, "@province", DbType.String, cNull.GetNull(sendingSchool.Province) );
				_db.AddInParameter( dbCommand, "@country", DbType.String, cNull.GetNull(sendingSchool.Country) );
				_db.AddInParameter( dbCommand, "@current_principal", DbType.String, cNull.GetNull(sendingSchool.CurrentPrincipal) );
				_db.AddInParameter( dbCommand, "@guidance_counselor", DbType.String, cNull.GetNull(sendingSchool.GuidanceCounselor) );
				_db.AddInParameter( dbCommand, "@transcript_received_date", DbType.DateTime, cNull.GetNull(sendingSchool.TranscriptReceivedDate));
				_db.AddInParameter( dbCommand, "@attachment",  DbType.String, cNull.GetNull(sendingSchool.AttachmentFile.Attachment) );				
				// GPA is the only value here routed through GetNull_Obsolete instead of GetNull.
				_db.AddInParameter( dbCommand, "@gpa", DbType.Decimal, cNull.GetNull_Obsolete(sendingSchool.GPA));
				// The checklist item id, status and status date are sent with the school record in
				// the same call, each through GetNull.
				_db.AddInParameter( dbCommand, "@checklist_item_id", DbType.Int32, cNull.GetNull(sendingSchool.ChecklistItemId));
				_db.AddInParameter( dbCommand, "@checklist_item_status", DbType.Int32, cNull.GetNull(sendingSchool.ChecklistItemStatus));
				_db.AddInParameter( dbCommand, "@checklist_status_date", DbType.DateTime, cNull.GetNull(sendingSchool.ChecklistStatusDate));
                _db.AddInParameter( dbCommand, "@prospect_instance_id", DbType.Int32, cNull.GetNull(sendingSchool.ProspectInstanceId));
                // @onBoard_ind is always 1 from this method, and the previous-school delete sends
                // the same constant.
                _db.AddInParameter( dbCommand, "@onBoard_ind", DbType.Int32, 1);

				// ExecuteScalar returns the first column of the first row the procedure selects.
				// The unboxing cast needs that value to be an int, so a different numeric type, a
				// null or no row at all would throw here.
				int newId = (int)_db.ExecuteScalar( dbCommand );
                return newId;
			}
		}

		/// <summary>
		/// Deletes one previous-school row. It sends the applicant's userId together with the
		/// record id, records loggedInUserId as the modifier, and ignores any result of the
		/// procedure.
		/// </summary>
		public void ProspectSendingSchoolDelete( int prospectSendingSchoolId, int userId, int loggedInUserId )
		{
			using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_prospect_sendingschool_delete" ) )
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
				_db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userId );
				_db.AddInParameter( dbCommand, "@prospect_sending_school_id", DbType.Int32, prospectSendingSchoolId );
				_db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId );
                _db.AddInParameter( dbCommand, "@onBoard_ind", DbType.Int32, 1);
				_db.ExecuteNonQuery( dbCommand );
			}
		}

		/// <summary>
		/// The reader comes straight from ExecuteReader. Disposing the command at the end of the
		/// using block does not close it, so the caller owns the reader and must dispose it once
		/// reading is done.
		/// </summary>
		public IDataReader ProspectContractGet(int userId, int? contractId)
		{
			using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_prospect_contract_get" ) )
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
				_db.AddInParameter(dbCommand,"@user_id",DbType.Int32,userId);
				_db.AddInParameter( dbCommand, "@contract_id", DbType.Int32, cNull.GetNull( contractId ) );
				return _db.ExecuteReader( dbCommand );
			}
		}

        /// <summary>
        /// Inserts or updates an enrollment contract, with its fee lines passed as one XML
        /// document, and returns the id the procedure selects.
        /// </summary>
        public int ProspectContractSave(IProspectContract contract, string feesXml)
        {
            int newId;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_prospect_contract_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, contract.UserId);
                // ContractId goes through ConvertNullToZero rather than GetNull, unlike the other
                // optional values in this method.
                _db.AddInParameter(dbCommand, "@contract_id", DbType.Int32, cNull.ConvertNullToZero(contract.ContractId));
                _db.AddInParameter(dbCommand, "@contract_type_id", DbType.Int32, contract.ContractType.ContractTypeId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(contract.SchoolYearLabel));
                _db.AddInParameter(dbCommand, "@effdate", DbType.String, cNull.GetNull(contract.EffectiveDate));
                _db.AddInParameter(dbCommand, "@enddate", DbType.String, cNull.GetNull(contract.EndDate));
                _db.AddInParameter(dbCommand, "@send_date", DbType.DateTime, cNull.GetNull(contract.SendDate));
                _db.AddInParameter(dbCommand, "@return_date", DbType.DateTime, cNull.GetNull(contract.ReturnDate));
                _db.AddInParameter(dbCommand, "@amount_due", DbType.Double, cNull.GetNull(contract.AmountDue));
                _db.AddInParameter(dbCommand, "@amount_paid", DbType.Double, cNull.GetNull(contract.AmountPaid));
                // AttachmentFile may be null here. In that case the attachment is sent as null
                // instead of the call throwing, unlike the previous-school save, which
                // dereferences it directly.
                _db.AddInParameter(dbCommand, "@attachment", DbType.String, contract.AttachmentFile == null ? null : contract.AttachmentFile.Attachment);
                _db.AddInParameter(dbCommand, "@comment", DbType.String, cNull.GetNull(contract.Comment));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, contract.last_modify_user_id);
                _db.AddInParameter(dbCommand, "@master_user_id", DbType.Int32, contract.master_user_id);
                _db.AddInParameter(dbCommand, "@deposit_amt_due", DbType.Double, cNull.GetNull(contract.DepositAmtDue));
                _db.AddInParameter(dbCommand, "@deposit_amt_rec", DbType.Double, cNull.GetNull(contract.DepositAmountReceived));
                _db.AddInParameter(dbCommand, "@deposit_rec_date", DbType.DateTime, cNull.GetNull(contract.DepositReceivedDate));
                _db.AddInParameter(dbCommand, "@tuition", DbType.Double, cNull.GetNull(contract.Tuition));

                // From here on, most nullable flags, ids and dates are added only when they have a
                // value. When a parameter is left out, SQL Server uses the default the procedure
                // declares for it, and that is not always the same as passing NULL. Switching
                // these to GetNull could therefore change what gets stored.
                if (contract.TuitionIns.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@tuition_insurance_ind", DbType.Boolean, contract.TuitionIns);
                }
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, cNull.GetNull(contract.ApplicationFormId));
                _db.AddInParameter(dbCommand, "@payment_plan_id", DbType.Int32, cNull.GetNull(contract.PaymentPlanId));
                if (contract.HoldTypeId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@contract_hold_type_id", DbType.Int32, contract.HoldTypeId);
                }
                _db.AddInParameter(dbCommand, "@hold_reason", DbType.String, cNull.GetNull(contract.HoldReason));
                _db.AddInParameter(dbCommand, "@special_comment", DbType.String, cNull.GetNull(contract.SpecialComment));
                // feesXml is typed DbType.Xml, so the server parses it and rejects text that is
                // not well-formed XML.
                _db.AddInParameter(dbCommand, "@fees_xml", DbType.Xml, cNull.GetNull(feesXml));

                if (contract.ApplyForAidInd.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@apply_for_financial_aid_ind", DbType.Boolean, contract.ApplyForAidInd);
                }
                if (contract.NoReturn.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@no_return_ind", DbType.Boolean, contract.NoReturn);
                }
                if (contract.NoReturnBy.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@no_return_conf_by", DbType.Int32, contract.NoReturnBy);
                }
                if (contract.NoReturnDate.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@no_return_conf_date", DbType.DateTime, contract.NoReturnDate);
                }
                _db.AddInParameter(dbCommand, "@no_return_comment", DbType.String, cNull.GetNull(contract.NoReturnComment));
                if (contract.DueDate.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@duedate", DbType.DateTime, contract.DueDate);
                }
                if (contract.ReminderDays.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@reminder_days", DbType.Int32, contract.ReminderDays);
                }
                // @p3_ind is always sent as true by this method.
                _db.AddInParameter(dbCommand, "@p3_ind", DbType.Boolean, true);
                // The id is captured inside the using block and returned after the command is
                // disposed. The same int-cast rule applies as in the previous-school save.
                newId = (int)_db.ExecuteScalar(dbCommand);
            }
            return newId;
        }

    

		/// <summary>
		/// Deletes one contract of the applicant. It takes the same pair of modifier ids that the
		/// save sends as last_modify_user_id and master_user_id.
		/// </summary>
		public void ProspectContractDelete( int userId,  int contractId, int loggedInUserId, int masterUserId )
		{
			using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_prospect_contract_delete" ) )
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
				_db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userId );
				_db.AddInParameter( dbCommand, "@contract_id", DbType.Int32, contractId );
				_db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId );
				_db.AddInParameter( dbCommand, "@master_user_id", DbType.Int32, masterUserId );
				_db.ExecuteNonQuery( dbCommand );
			}
		}

		public int ContractTypeSave(IContractType contractType)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_contract_type_save" ))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInOutParameter(dbCommand, "@contract_type_id", DbType.Int32, contractType.ContractTypeId);
				_db.AddInParameter(dbCommand, "@short_description", DbType.String, contractType.ContractTypeName);
				_db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, contractType.SortOrder);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, contractType.last_modify_user_id);
				// The value written back to an in-out parameter is readable only after execution,
				// which is why the read follows ExecuteNonQuery.
				_db.ExecuteNonQuery(dbCommand);

				return _db.GetParameterValueOrDefault<int>(dbCommand, "@contract_type_id");
			}
		}

        /// <summary>
        /// All three filters are nullable and are passed as they are, with no GetNull wrapping,
        /// unlike the contract reader. The returned reader is open and must be disposed by the
        /// caller.
        /// </summary>
        public IDataReader ProspectFinancialAidGet(int? userId, int? pk, string schoolYearLabel)
		{
			using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_prospect_financialaid_get" ) )
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
				_db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userId );
				_db.AddInParameter( dbCommand, "@financial_aid_request_id", DbType.Int32, pk );
				_db.AddInParameter( dbCommand, "@school_year_label", DbType.String, schoolYearLabel );
				
				return _db.ExecuteReader( dbCommand );
			}
		}

		public int ProspectFinancialAidSave(IProspectFinancialAid finaid)
		{
			using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_prospect_financialaid_save" ) )
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
				_db.AddInParameter( dbCommand, "@user_id", DbType.Int32, finaid.userId );
				_db.AddInParameter( dbCommand, "@financial_aid_request_id", DbType.Int32, finaid.FinaidId );
				_db.AddInParameter( dbCommand, "@financial_aid_id", DbType.Int32, finaid.FinancialAidId );
				_db.AddInParameter( dbCommand, "@financial_aid_decision_id", DbType.Int32, finaid.DecisionId );
				_db.AddInParameter( dbCommand, "@date_requested", DbType.DateTime, finaid.DateRequested );
				_db.AddInParameter( dbCommand, "@date_granted", DbType.DateTime, finaid.DateGranted );
				_db.AddInParameter( dbCommand, "@amount_qualified", DbType.Decimal, finaid.AmountQualified);
				_db.AddInParameter( dbCommand, "@amount_granted", DbType.Decimal, finaid.AmountGranted);
				_db.AddInParameter( dbCommand, "@expected_contribution", DbType.Decimal, finaid.ExpectedContribution);
				_db.AddInParameter( dbCommand, "@family_income", DbType.Decimal, finaid.FamilyIncome);
				_db.AddInParameter( dbCommand, "@attachment", DbType.String, finaid.AttachmentFile == null ? null : finaid.AttachmentFile.Attachment );
				_db.AddInParameter( dbCommand, "@comment", DbType.String, finaid.Comment );
				_db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, finaid.last_modify_user_id );
				_db.AddInParameter( dbCommand, "@school_year_label", DbType.String, finaid.SchoolYearLabel);
				// @attach_edit and @onBoard_ind are constants set by this method, not values taken
				// from finaid.
				_db.AddInParameter( dbCommand, "@attach_edit", DbType.Boolean, true );
                _db.AddInParameter( dbCommand, "@publish_date", DbType.DateTime, finaid.PublishDate);
                _db.AddInParameter( dbCommand, "@expire_date", DbType.DateTime, finaid.ExpireDate);
                _db.AddInParameter( dbCommand, "@si_adm_finaid_decision_type_id", DbType.Int32, finaid.CandidateDecisionTypeId);
                _db.AddInParameter(dbCommand, "@candidate_decision_dt", DbType.DateTime, finaid.CandidateDecisionDt);
                _db.AddInParameter(dbCommand, "@paperwork", DbType.Boolean, finaid.paperwork);
                _db.AddInParameter(dbCommand, "@paperwork_date", DbType.DateTime, finaid.PaperworkDate);
                _db.AddInParameter( dbCommand, "@onBoard_ind", DbType.Int32, 1);
                _db.AddInParameter(dbCommand, "@disbursement_method_code", DbType.Int32, finaid.DisbursementMethod);
                // DisbursementDate is typed DbType.Date, so only the date part is sent and any
                // time of day on the value is dropped.
                _db.AddInParameter(dbCommand, "@disbursement_date", DbType.Date, finaid.DisbursementDate);
                _db.AddInParameter(dbCommand, "@charge_inclusion_method_code", DbType.Int32, finaid.ChargeInclusionMethod);
                _db.AddInParameter(dbCommand, "@responsibility_type_code", DbType.Int32, finaid.ResponsibilityType);
			    // These four XML payloads are typed DbType.String, not DbType.Xml as fees are in
			    // the contract save, so the procedure receives them as plain text without XML
			    // parsing on the way in.
			    _db.AddInParameter(dbCommand, "@dates_xml", DbType.String, finaid.DatesXml);
			    _db.AddInParameter(dbCommand, "@billing_items_xml", DbType.String, finaid.BillingItemsXml);
			    _db.AddInParameter(dbCommand, "@responsibility_xml", DbType.String, finaid.ResponsibilityXml);
			    _db.AddInParameter(dbCommand, "@distributions_xml", DbType.String, finaid.DistributionsXml);

			    // The output value can be read only after ExecuteNonQuery has run. Convert.ToInt32
			    // throws on a DBNull value, so the procedure has to set @new_id on every path that
			    // returns normally.
			    _db.AddOutParameter(dbCommand, "@new_id", DbType.Int32, 1);

                _db.ExecuteNonQuery(dbCommand);
			    var fin_new_id = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@new_id"));
			    return fin_new_id;
			}
		}
        
        /// <summary>
        /// Deletes one aid request by its request id alone. Unlike the other deletes, no applicant
        /// user id is sent, and masterUserId is recorded as the modifier.
        /// </summary>
        public void ProspectFinancialAidDelete(int FinaidId, int masterUserId)
		{
			using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_prospect_financialaid_delete" ) )
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
				_db.AddInParameter( dbCommand, "@financial_aid_request_id", DbType.Int32, FinaidId );
				_db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId );
				_db.ExecuteNonQuery( dbCommand );
			}
		}

        /// <summary>
        /// Asks the procedure for the starting values of an aid request for one aid type, applicant
        /// and school year. The procedure returns rows and also sets six output parameters. Those
        /// outputs are copied onto finaid, so the caller gets a reader and an updated object from
        /// one call.
        /// </summary>
        public IDataReader ProspectFinancialAidPrep(int userId, int financialAidTypeId, string schoolYearLabel, IProspectFinancialAid finaid)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_prospect_financialaid_prep" ))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userId );
                _db.AddInParameter( dbCommand, "@financial_aid_id", DbType.Int32, financialAidTypeId );
                _db.AddInParameter( dbCommand, "@school_year_label", DbType.String, schoolYearLabel );
                // The amount uses the AddDecimalOutParameter helper rather than AddOutParameter.
                // The Int32 outputs use size 4, and the payment plan text is read back at up to 50
                // characters.
                _db.AddDecimalOutParameter(dbCommand, "@amount_granted", 5, 9, 2);
                _db.AddOutParameter( dbCommand, "@disbursement_decision_id", DbType.Int32, 4 );
                _db.AddOutParameter( dbCommand, "@disbursement_method_code", DbType.Int32, 4 );
                _db.AddOutParameter( dbCommand, "@disbursement_date", DbType.Date, 4 );
                _db.AddOutParameter( dbCommand, "@charge_inclusion_method_code", DbType.Int32, 4 );
                _db.AddOutParameter( dbCommand, "@student_payment_plan", DbType.String, 50 );
                

                // ExecuteDataSet reads every result set to the end and closes its reader, and that
                // is what makes the output parameters readable below. With ExecuteReader they
                // would stay unset until the caller closed the reader, so the copies onto finaid
                // must stay after this line.
                DataSet ds = _db.ExecuteDataSet( dbCommand );

                finaid.AmountGranted = _db.GetParameterValueOrDefault<decimal?>(dbCommand, "@amount_granted");
                finaid.DecisionId = _db.GetParameterValueOrDefault<int?>(dbCommand, "@disbursement_decision_id");
                // The two method codes are read back as their cEnum types, while the amount,
                // decision id and date come back as nullable values.
                finaid.DisbursementMethod = _db.GetParameterValueOrDefault<cEnum.DisbursementMethod>(dbCommand, "@disbursement_method_code");
                finaid.DisbursementDate = _db.GetParameterValueOrDefault<DateTime?>(dbCommand, "@disbursement_date");
                finaid.ChargeInclusionMethod = _db.GetParameterValueOrDefault<cEnum.ChargeInclusionMethod>(dbCommand, "@charge_inclusion_method_code");
                finaid.StudentPaymentPlan = _db.GetParameterValueOrDefault<string>(dbCommand, "@student_payment_plan");

                // CreateDataReader gives an in-memory reader over the DataSet that is already
                // filled. Unlike the other get methods, it holds no database connection once
                // returned.
                return ds.CreateDataReader();
            }
        }

        /// <summary>
        /// Returns aid decision types for the current school. The nullable id is passed as it is,
        /// and the caller must dispose the open reader.
        /// </summary>
        public IDataReader FinAidDecisionTypeGet(int? id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_decision_get" ))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter( dbCommand, "@decision_id", DbType.Int32, id );
                
                return _db.ExecuteReader( dbCommand );
            }
        }

        public int FinAidDecisionTypeSave(IFinAidDecisionType decision, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_decision_save" ))
            {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInOutParameter( dbCommand, "@decision_id", DbType.Int32, decision.Id );
                _db.AddInParameter( dbCommand, "@short_description", DbType.String, decision.Description );
                _db.AddInParameter( dbCommand, "@sort_order", DbType.Int32, decision.SortOrder );
                _db.AddInParameter( dbCommand, "@decision_type_id", DbType.Int32, (int)decision.DecisionTypeId );
                _db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId );

                _db.ExecuteNonQuery( dbCommand );
                // decision itself is not updated, so the caller has to take the id from the return
                // value, as with contract types.
                return _db.GetParameterValueOrDefault<int>( dbCommand, "@decision_id" );
            }
        }

		#endregion


	}
}
