/*
 * Maps each enrollment, contract, list-manager and LTI call onto one stored procedure. Each method
 * builds a command from the shared _db, binds SchoolId and the caller's arguments, runs it, and
 * returns one of these: a DataSet, an open IDataReader, a scalar id, an output parameter, or
 * nothing. _db and SchoolId are the only state the methods share, and no method needs another to
 * have run first. Several methods come in pairs over the same keys, such as save and get, or save
 * and delete. Most nullable arguments are bound only when they hold a value, so the procedure's
 * own parameter default applies otherwise.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using quateBex.nBusObjInterfaces.nIntermediateLM;
using quateBex.nDalInterfaces;
using clEnum;
using IContractType = quateBex.nBusObjInterfaces.nEnrollmentContract.IContractType;

#endregion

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
        #region IDbDataProviderForEnrollment Members

        /// <summary>
        /// The result is loaded into an in-memory DataSet, so the connection is released before the
        /// method returns. requestedInd is sent unchanged as a bit flag beside the duration and
        /// student ids.
        /// </summary>
        public DataSet EnrollmentList(int durationId, int studentId, bool requestedInd)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.available_enrollment_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentId);
                _db.AddInParameter(dbCommand, "@requested_ind", DbType.Boolean, requestedInd);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        public IDataReader ManageStudentEnrollmentGet(int studentId, int schoolLevelId, string schoolYearLabel,
            int loggedInUserId)
        {
            // The using block disposes only the command object. The reader from ExecuteReader
            // stays open after return, so the caller owns it and must close it to release the
            // connection it holds.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_manage_student_enrollment_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentId);
                _db.AddInParameter(dbCommand, "@school_level_id", DbType.Int32, schoolLevelId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
                // The acting user is sent as @last_modify_user_id even on this read, so the
                // procedure always knows who made the request.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion

        #region IDbDataProviderForEnrollmentContract

        public IDataReader ContractTypeGet(int? contractTypeId, bool? active)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_contract_type_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Leaving the parameter off, rather than binding DBNull, is what lets the
                // procedure default apply. If the procedure parameter has no default, the call
                // fails instead.
                if (contractTypeId != null)
                {
                    _db.AddInParameter(dbCommand, "@contract_type_id", DbType.Int32, contractTypeId);
                }

                if (active != null)
                {
                    _db.AddInParameter(dbCommand, "@active_ind", DbType.Int32, active);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// ContractTypeId and Active are bound only when set, while CategoryId and Name are always
        /// sent. The id returned is the first column of the first row the procedure yields.
        /// </summary>
        public int ContractTypeSave(IContractType contract)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_contract_type_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                if (contract.ContractTypeId != null)
                {
                    _db.AddInParameter(dbCommand, "@contract_type_id", DbType.Int32, contract.ContractTypeId);
                }

                if (contract.Active != null)
                {
                    _db.AddInParameter(dbCommand, "@active_ind", DbType.Boolean, contract.Active);
                }
                
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, contract.CategoryId);
                // Name passes through cNull.GetNull before binding; CategoryId is bound as it is.
                _db.AddInParameter(dbCommand, "@name", DbType.String, cNull.GetNull(contract.Name));

                // The unbox needs the procedure's first column to be a non-null int. A null
                // result, or any other numeric type, throws here instead of returning.
                int result = (int)_db.ExecuteScalar(dbCommand);
                return result;
            }
        }

        /// <summary>
        /// Nothing is returned: the affected-row count from ExecuteNonQuery is discarded, so the
        /// caller cannot see whether a row was removed.
        /// </summary>
        public void ContractTypeDelete(int id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_contract_type_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@contract_type_id", DbType.Int32, id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public IDataReader PaymentPlanGet(int? paymentPlanId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_payment_plan_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                if (paymentPlanId != null)
                {
                    _db.AddInParameter(dbCommand, "@payment_plan_id", DbType.Int32, paymentPlanId);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader ContractFormPaymentPlanList(int formId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_payment_plan_form_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, formId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader ContractFormPaymentPlanSelect(int formId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_payment_plan_form_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, formId);
                // This fixed @selected_ind of 0 is the only difference from
                // ContractFormPaymentPlanList.
                _db.AddInParameter(dbCommand, "@selected_ind", DbType.Int32, 0);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// All plans for the form go in one XML parameter, written in a single call. The string
        /// must be well-formed XML, or SQL Server rejects the parameter.
        /// </summary>
        public void ContractFormPaymentPlanSave(int loggedInUserId, int formId, string plansXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_payment_plan_form_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, formId);
                _db.AddInParameter(dbCommand, "@form_plan_xml", DbType.Xml, plansXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public IDataReader ContractRenderPaymentPlanGet(int applicationFormId, int keyId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_prospect_contract_payment_plan_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(dbCommand, "@contract_id", DbType.Int32, keyId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void ContractRenderPaymentPlanSave(int applicationFormId, int keyId, int paymentPlanId,
            bool? contractTuitionInsInd, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_prospect_contract_payment_plan_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(dbCommand, "@contract_id", DbType.Int32, keyId);
                _db.AddInParameter(dbCommand, "@payment_plan_id", DbType.Int32, paymentPlanId);
                if (contractTuitionInsInd != null && contractTuitionInsInd.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@tuition_insurance_ind", DbType.Boolean, contractTuitionInsInd.Value);
                }
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public IDataReader ContractFeeGet(int? applicationFormId, int? feeId, int? feeTypeId,
            bool? includeEligibleGrades)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_fee_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                if (applicationFormId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, applicationFormId.Value);
                }
                if (feeId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@em_fee_id", DbType.Int32, feeId.Value);
                }
                if (feeTypeId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@em_fee_type_id", DbType.Int32, feeTypeId.Value);
                }

                //Return eligible grades ind
                _db.AddInParameter(dbCommand, "@include_eligible_ind", DbType.Int32, includeEligibleGrades.GetValueOrDefault(false));

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Only FeeId is optional; every other field is bound even when null. GradesXML goes as an
        /// XML parameter and Amount as Currency, which maps to SQL money. The returned id follows
        /// the same non-null int rule as ContractTypeSave.
        /// </summary>
        public int ContractFeeSave(IContractFee fee)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_fee_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                if (fee.FeeId != null)
                {
                    _db.AddInParameter(dbCommand, "@em_fee_id", DbType.Int32, fee.FeeId);
                }

                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, fee.ApplicationFormId);
                _db.AddInParameter(dbCommand, "@em_fee_type_id", DbType.Int32, fee.FeeTypeId);
                _db.AddInParameter(dbCommand, "@name", DbType.String, fee.Name);
                _db.AddInParameter(dbCommand, "@amount", DbType.Currency, fee.Amount);
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, fee.SortOrder);
                _db.AddInParameter(dbCommand, "@grades_xml", DbType.Xml, fee.GradesXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, fee.last_modify_user_id);

                int result = (int)_db.ExecuteScalar(dbCommand);
                return result;
            }
        }

        public void ContractFeeDelete(int feeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_fee_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@em_fee_id", DbType.Int32, feeId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// keyId defaults to null, so a call with two arguments gets the schedule without a
        /// contract filter. The DataSet holds every result table the procedure returns.
        /// </summary>
        public DataSet ContractRenderFeeSchedule(int? applicationFormId, int? userId, int? keyId = null)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_contract_fee_schedule"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                if (applicationFormId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, applicationFormId.Value);
                }
                if (userId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId.Value);
                }
                if (keyId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@contract_id", DbType.Int32, keyId.Value);
                }

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        /// <summary>
        /// Writes one fee line for a contract. ContractFeeId is bound only when present, and the
        /// amount sent is fee.OptionalAmt.
        /// </summary>
        public void ContractRenderFeeScheduleUpdate(int contractId, int userId, IProspectContractFees fee)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_contract_fee_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@contract_id", DbType.Int32, contractId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@fee_id", DbType.Int32, fee.FeeId);
                _db.AddInParameter(dbCommand, "@fee_desc", DbType.String, fee.Name);
                if (fee.ContractFeeId != null)
                {
                    _db.AddInParameter(dbCommand, "@contract_fee_id", DbType.Int32, fee.ContractFeeId);
                }
                _db.AddInParameter(dbCommand, "@optional", DbType.Boolean, fee.Optional);
                _db.AddInParameter(dbCommand, "@amount", DbType.Double, fee.OptionalAmt);
                _db.AddInParameter(dbCommand, "@selected", DbType.Boolean, fee.Selected);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, fee.last_modify_user_id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public void GenerateEnrollmentContracts(int applicationFormId, int? userId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_contract_generate"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, applicationFormId);
                if (userId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId.Value);
                }
                _db.AddInParameter(dbCommand, "@logged_in_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public int ContractFormCopy(int applicationFormId, string applicationFormName, int contractTypeId, string schoolYearLabel, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_contract_form_copy"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(dbCommand, "@new_contract_type_id", DbType.Int32, contractTypeId);
                _db.AddInParameter(dbCommand, "@new_school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(dbCommand, "@new_description", DbType.String, applicationFormName);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // Size 4 is the byte width of an Int32. If the procedure leaves the output unset,
                // its value is DBNull and Convert.ToInt32 throws.
                _db.AddOutParameter(dbCommand, "@new_application_form_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);

                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@new_application_form_id"));
            }
        }

        public IDataReader ContractSignaturesRenderGet(int applicationFormId, int keyId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_contract_signature_render"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(dbCommand, "@key_id", DbType.Int32, keyId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public int ContractSignatureSave(IContractSignature sig)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_contract_signature_save"))
            {
                _db.AddInParameter(dbCommand, "@contract_signature_id", DbType.Int32, sig.ContractSignatureId);
                _db.AddInParameter(dbCommand, "@key_id", DbType.Int32, sig.KeyId);
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // sig.UserId is sent as @access_user_id, and master_user_id is sent as its own
                // parameter, so the two users travel separately.
                _db.AddInParameter(dbCommand, "@access_user_id", DbType.Int32, sig.UserId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, sig.ApplicationFormId);
                _db.AddInParameter(dbCommand, "@signed_text", DbType.String, sig.SignedText);
                _db.AddInParameter(dbCommand, "@signed_date", DbType.DateTime, sig.SignedDate);
                _db.AddInParameter(dbCommand, "@accepted_ind", DbType.Boolean, sig.IsAccepted);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, sig.last_modify_user_id);
                _db.AddInParameter(dbCommand, "@master_user_id", DbType.Int32, sig.master_user_id);
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);

                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        /// <summary>
        /// allGrades is always bound, so the caller must choose between the two modes on every
        /// call.
        /// </summary>
        public IDataReader ContractDepositListGet(int applicationFormId, bool allGrades)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_deposit_list_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(dbCommand, "@all_grades_ind", DbType.Boolean, allGrades);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Sends only the contract id, the aid flag and the acting user.
        /// </summary>
        public void ContractRenderApplyForAidIndUpdate(int contractId, bool applyForAidInd, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_contract_apply_for_aid_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@contract_id", DbType.Int32, contractId);
                _db.AddInParameter(dbCommand, "@apply_for_financial_aid_ind", DbType.Boolean, applyForAidInd);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Nothing here checks that signatures, fees or a payment plan were saved first. Acceptance
        /// sends only the contract id and the acting user.
        /// </summary>
        public void ContractRenderAccept(int keyId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_contract_accept"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@contract_id", DbType.Int32, keyId);
                _db.AddInParameter(dbCommand, "@logged_in_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region IDbDataProviderForIntermediateLM Members

        public IDataReader ListManagerDirectoryGet(int? directoryId, int? Id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_directory_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                if (directoryId != null)
                {
                    _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryId);
                }
                if (Id != null)
                {
                    _db.AddInParameter(dbCommand, "@saved_search_id", DbType.Int32, Id);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader ListManagerListsGet(int directoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_lists_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directoryId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader CriteriaListGet(int id, int? directoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_criteria_library_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                if (directoryId != null)
                {
                    _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, cNull.GetNull(directoryId));
                }
                _db.AddInParameter(dbCommand, "@saved_search_id", DbType.Int32, cNull.GetNull(id));

                return _db.ExecuteReader(dbCommand);
            }
        }

        public int CriteriaFieldDataSave(string criteriaXML, int lastModifyUserId, int? searchId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_list_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, 1);
                _db.AddInParameter(dbCommand, "@saved_search_id", DbType.Int32, cNull.GetNull(searchId));
                _db.AddInParameter(dbCommand, "@criteria", DbType.Xml, cNull.GetNull(criteriaXML));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);

                // Same unbox rule as the contract saves: the procedure must return a non-null int
                // in the first column.
                var result = (int)_db.ExecuteScalar(dbCommand);
                return result;
            }
        }

        public IDataReader CriteriaResultsGet(int? Id, string criteriaXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_exec_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Fixed at 1 as in CriteriaFieldDataSave, so both calls always name the same
                // directory whatever the saved search.
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, 1);
                if (Id != null)
                {
                    _db.AddInParameter(dbCommand, "@saved_search_id", DbType.Int32, Id);
                }
                if (!string.IsNullOrEmpty(criteriaXML))
                {
                    _db.AddInParameter(dbCommand, "@criteria", DbType.Xml, criteriaXML);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Unlike CriteriaFieldDataSave, every field is bound, including DirectoryId, Id and Name.
        /// last_modify_user_id is read with .Value, so if it is null an InvalidOperationException
        /// is thrown before the procedure runs.
        /// </summary>
        public int ListManagerSave(IDirectory directory)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_list_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@directory_id", DbType.Int32, directory.DirectoryId);
                _db.AddInParameter(dbCommand, "@saved_search_id", DbType.Int32, directory.Id);
                _db.AddInParameter(dbCommand, "@search_name", DbType.String, directory.Name);
                _db.AddInParameter(dbCommand, "@criteria", DbType.Xml, cNull.GetNull(directory.CriteriaXml));
                _db.AddInParameter(dbCommand, "@columns", DbType.String, cNull.GetNull(directory.Columns));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, directory.last_modify_user_id.Value);

                // The scalar goes through cNull.CheckNullInteger instead of a direct unbox like
                // the one in CriteriaFieldDataSave.
                int result = cNull.CheckNullInteger(_db.ExecuteScalar(dbCommand));
                return result;
            }
        }

        /// <summary>
        /// Deletes by saved search id alone; the directory is not sent.
        /// </summary>
        public void ListManagerDelete(int savedSearchId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_list_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@saved_search_id", DbType.Int32, savedSearchId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// The active flag and the name are always bound together. A caller changing only one must
        /// still supply the current value of the other; searchName passes through cNull.GetNull.
        /// </summary>
        public void ListManagerUpdateStatus(int savedSearchId, bool activeInd, int lastModifyUserId, string searchName)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_inline_edit_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@saved_search_id", DbType.Int32, savedSearchId);
                _db.AddInParameter(dbCommand, "@active_ind", DbType.Boolean, activeInd);
                _db.AddInParameter(dbCommand, "@search_name", DbType.String, cNull.GetNull(searchName));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Stores export criteria for one search and user. CriteriaFieldDataExportPop reads it back
        /// with the same search id and user id.
        /// </summary>
        public void CriteriaFieldDataExportSave(int searchId, int userId, string criteriaXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_export_criteria_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@saved_search_id", DbType.Int32, searchId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@criteria", DbType.Xml, criteriaXML);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Returns the first column of the first row as a string. No rows yields null, but a SQL
        /// NULL comes back as DBNull, which the string cast cannot convert, so it throws.
        /// </summary>
        public string CriteriaFieldDataExportPop(int searchId, int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_export_criteria_pop"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@saved_search_id", DbType.Int32, searchId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);

                string result = (string)_db.ExecuteScalar(dbCommand);
                return result;
            }
        }

        /// <summary>
        /// Reads the field rows for one saved search; SavedSearchFieldSave writes them for the same
        /// id.
        /// </summary>
        public IDataReader SavedSearchFieldGet(int searchId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_saved_search_field_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@saved_search_id", DbType.Int32, searchId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// The whole field list goes as one XML parameter, so the string must be well-formed XML.
        /// </summary>
        public void SavedSearchFieldSave(int searchId, string fieldXml, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ilm_saved_search_field_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@saved_search_id", DbType.Int32, searchId);
                _db.AddInParameter(dbCommand, "@field_xml", DbType.Xml, fieldXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

        #region IDbDataProviderForLti Members

        /// <summary>
        /// The context ids and return URL pass through cNull.GetNull. The launch data is loaded
        /// into a DataSet, so no connection stays open after return.
        /// </summary>
        public DataSet LtiLaunchDataGet(int userId, int toolIndexId, int contextLabelId, int contextValue,
            string returnUrl)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_launch_data_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@lti_tool_index_id", DbType.String, toolIndexId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, cNull.GetNull(contextLabelId));
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, cNull.GetNull(contextValue));
                _db.AddInParameter(dbCommand, "@return_url", DbType.String, cNull.GetNull(returnUrl));

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        public IDataReader LtiAuditLaunch(int userId, int toolIndexId, int contextLabelId, int contextValue,
            int pt, bool nav, string returnUrl)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_auditlog_launch"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@lti_tool_index_id", DbType.String, toolIndexId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, cNull.GetNull(contextLabelId));
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, cNull.GetNull(contextValue));
                _db.AddInParameter(dbCommand, "@presentation_target", DbType.Int32, cNull.GetNull(pt));
                _db.AddInParameter(dbCommand, "@nav", DbType.Boolean, nav);
                _db.AddInParameter(dbCommand, "@return_url", DbType.String, cNull.GetNull(returnUrl));

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Names the audit row by auditLogId and sends the error flag and notes; notes pass through
        /// cNull.GetNull.
        /// </summary>
        public IDataReader LtiAuditLand(int userId, int auditLogId, bool error, string notes)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.lti_auditlog_land"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@lti_auditlog_id", DbType.Int32, auditLogId);
                _db.AddInParameter(dbCommand, "@error", DbType.Boolean, error);
                _db.AddInParameter(dbCommand, "@notes", DbType.String, cNull.GetNull(notes));

                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion

        public DataSet EnrollmentList(int durationId, int studentId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.available_enrollment_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        public IDataReader PaymentPlanGet()
        {
            using (var command = _db.GetStoredProcCommand("dbo.em_payment_plan_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(command);
            }
        }

        public void PaymentPlanSave(string plansXml, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.em_payment_plan_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@xml_list", DbType.Xml, plansXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        public IDataReader ContractPaymentPlanGet(int applicationFormId, bool? includeEligible)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.em_payment_plan_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(cmd, "@include_eligible_ind", DbType.Int32, includeEligible ?? false);
                return _db.ExecuteReader(cmd);
            }
        }

        public void ContractPaymentPlanSave(int applicationFormId, string plansXml, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.em_payment_plan_form_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(cmd, "@xml_list", DbType.Xml, plansXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        public void ContractPaymentPlanDelete(int applicationFormId, int? paymentPlanId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.em_payment_plan_form_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                if (paymentPlanId != null)
                {
                    _db.AddInParameter(cmd, "@em_payment_plan_id", DbType.Int32, paymentPlanId.Value);
                }
                _db.ExecuteNonQuery(cmd);
            }
        }        

        public int ContractFormCopy(int applicationFormId, string applicationFormName, int contractTypeId, string schoolYearLabel)
        {
            using (var command = _db.GetStoredProcCommand("dbo.em_contract_form_copy"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(command, "@new_contract_type_id", DbType.Int32, contractTypeId);
                _db.AddInParameter(command, "@new_school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(command, "@new_description", DbType.String, applicationFormName);
                _db.AddOutParameter(command, "@new_application_form_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(command);
                return Convert.ToInt32(_db.GetParameterValue(command, "@new_application_form_id"));
            }
        }

        public IDataReader ContractDepositGet(int? applicationFormId, int? depositId, bool? includeEligibleGrades)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.em_deposit_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                if (applicationFormId != null) _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId.Value);
                if (depositId != null) _db.AddInParameter(cmd, "@em_deposit_id", DbType.Int32, depositId.Value);
                _db.AddInParameter(cmd, "@include_eligible_ind", DbType.Int32, includeEligibleGrades == null ? false : includeEligibleGrades);
                return _db.ExecuteReader(cmd);
            }
        }

        public void ContractRenderApplyForAidIndUpdate(int schoolId, int contractId, bool applyForAidInd, int loggedInUserId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.si_adm_contract_apply_for_aid_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@contract_id", DbType.Int32, contractId);
                _db.AddInParameter(cmd, "@apply_for_financial_aid_ind", DbType.Boolean, applyForAidInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }
    }
}
