/*
 * Runs the stored procedures behind enrollment contracts, contract fees and fee rules, signatures,
 * deposits, contract acceptance, admissions tests, awards and award types, account-creation
 * settings and schedule building. Every method follows one pattern: it builds a stored-procedure
 * command from the shared _db object, adds @school_id from the provider's SchoolId, binds its own
 * named parameters, and then runs the command as a reader, a filled DataSet, a scalar or a
 * non-query. Because of this, SchoolId must be set before any call, and each call is scoped to
 * that school. None of these methods calls another. Ids that come back through output parameters
 * are read only after the command has run.
 */
namespace quateBex {
using System;
using System.Data;
using System.Data.Common;
using quateBex.nBusObjInterfaces;

public partial class cSqlDataProvider
    {
        #region Payment Plan
        #endregion
        #region Contract Payment Plan

        #endregion

        #region Contract Render

        public IDataReader ContractRenderPaymentPlanGet(int applicationFormId, int keyId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_contract_payment_plan_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(cmd, "@contract_id", DbType.Int32, keyId);
                return _db.ExecuteReader(cmd);
            }
        }

        public void ContractRenderPaymentPlanSave(int applicationFormId, int contractId, int paymentPlanId, bool? contractTuitionInsInd, int loggedInUserId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_contract_payment_plan_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(cmd, "@contract_id", DbType.Int32, contractId);
                _db.AddInParameter(cmd, "@payment_plan_id", DbType.Int32, paymentPlanId);
                // When contractTuitionInsInd is null, @tuition_insurance_ind is left out of the
                // command altogether. The procedure then uses its own declared default instead of
                // receiving a database null. A true or false value is sent as given.
                if (contractTuitionInsInd != null)
                {
                    _db.AddInParameter(cmd, "@tuition_insurance_ind", DbType.Boolean, contractTuitionInsInd.Value);
                }
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Contract Fee

        /// <summary>
        /// Each nullable filter is bound only when it has a value. Any filter left out takes the
        /// procedure's default. For example, ContractFeeGet(12, null, null, null) sends only the
        /// school, application form 12 and an include flag of false.
        /// </summary>
        public IDataReader ContractFeeGet(int? applicationFormId, int? feeId, int? feeTypeId, bool? includeEligibleGrades)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.em_fee_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                if (applicationFormId != null) _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId.Value);
                if (feeId != null) _db.AddInParameter(cmd, "@em_fee_id", DbType.Int32, feeId.Value);
                if (feeTypeId != null) _db.AddInParameter(cmd, "@em_fee_type_id", DbType.Int32, feeTypeId.Value); 
                // A null includeEligibleGrades is turned into false, so this flag is always sent,
                // unlike the three id filters above.
                _db.AddInParameter(cmd, "@include_eligible_ind", DbType.Int32, includeEligibleGrades ?? false);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Saves one contract fee from the interface object and returns the integer produced by the
        /// procedure's first result column. The grade list travels as XML, so the eligible grades
        /// are written in the same call as the fee.
        /// </summary>
        public int ContractFeeSave(quateBex.nBusObjInterfaces.nEnrollmentContract.IContractFee fee)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.em_fee_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // A null FeeId leaves @em_fee_id out of the command, so the procedure falls back
                // on its parameter default. Any other value is sent unchanged.
                if (fee.FeeId != null) _db.AddInParameter(cmd, "@em_fee_id", DbType.Int32, fee.FeeId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, fee.ApplicationFormId);
                _db.AddInParameter(cmd, "@em_fee_type_id", DbType.Int32, fee.FeeTypeId);
                _db.AddInParameter(cmd, "@name", DbType.String, fee.Name);
                // The amount is bound as Currency here, whereas ContractRenderFeeScheduleUpdate
                // sends its amount as Double.
                _db.AddInParameter(cmd, "@amount", DbType.Currency, fee.Amount);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, fee.SortOrder);
                _db.AddInParameter(cmd, "@grades_xml", DbType.Xml, fee.GradesXML);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, fee.last_modify_user_id);
                // The unboxing cast requires the scalar to be a boxed Int32. A missing row gives
                // null and a database null gives DBNull, and in either case the cast throws rather
                // than returning a value.
                int feeId = (int)_db.ExecuteScalar(cmd);
                return feeId;
            }
        }

        public void ContractFeeDelete(int feeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.em_fee_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@em_fee_id", DbType.Int32, feeId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Contract Fee Schedule

        public DataSet ContractRenderFeeSchedule(int? applicationFormId, int? userId, int? keyId = null)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_contract_fee_schedule"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                if (applicationFormId != null) _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId.Value);
                if (userId != null) _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId.Value);
                if (keyId != null) _db.AddInParameter(cmd, "@contract_id", DbType.Int32, keyId.Value);
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Writes one fee line of a contract's fee schedule. The contract and user come in as
        /// separate arguments, while the fee's own id, name, optional flag, amount, selection and
        /// modifier are taken from the fee object.
        /// </summary>
        public void ContractRenderFeeScheduleUpdate(int contractId, int userId, quateBex.nBusObjInterfaces.nAdmissions.IProspectContractFees fee)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_contract_fee_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@contract_id", DbType.Int32, contractId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@fee_id", DbType.Int32, fee.FeeId);
                _db.AddInParameter(cmd, "@fee_desc", DbType.String, fee.Name);
                // When ContractFeeId is null the parameter is dropped, and the procedure receives
                // its default for @contract_fee_id.
                if (fee.ContractFeeId != null) _db.AddInParameter(cmd, "@contract_fee_id", DbType.Int32, fee.ContractFeeId);
                _db.AddInParameter(cmd, "@optional", DbType.Boolean, fee.Optional);
                // OptionalAmt is the value sent as @amount, bound as Double.
                _db.AddInParameter(cmd, "@amount", DbType.Double, fee.OptionalAmt);
                _db.AddInParameter(cmd, "@selected", DbType.Boolean, fee.Selected);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, fee.last_modify_user_id);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Fee Rule

        /// <summary>
        /// Reads fee rules by form type. FormFeeRuleGet calls the same oa_fee_rule_get procedure,
        /// but keys it by application form instead, so the procedure must accept either parameter
        /// with the other left at its default.
        /// </summary>
        public IDataReader FeeRuleGet(int formTypeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_fee_rule_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_form_type_id", DbType.Int32, formTypeId);

                return _db.ExecuteReader(cmd);
            }
        }

        public void FeeRuleSave(string rulesXml, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_fee_rule_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@xml_list", DbType.Xml, rulesXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Form Fee Rule

        /// <summary>
        /// A null includeEligible is sent as false, so the flag always reaches the procedure.
        /// </summary>
        public IDataReader FormFeeRuleGet(int applicationFormId, bool? includeEligible)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_fee_rule_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(cmd, "@include_eligible_ind", DbType.Int32, includeEligible ?? false);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Form-level rules are saved through oa_fee_index_save, not through the oa_fee_rule_save
        /// used by FeeRuleSave. The two methods therefore write through different procedures even
        /// though both accept a rules XML list.
        /// </summary>
        public void FormFeeRuleSave(int applicationFormId, string rulesXml, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_fee_index_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(cmd, "@xml_list", DbType.Xml, rulesXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        public void FormFeeRuleDelete(int applicationFormId, int? feeRuleId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_fee_index_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                // A null feeRuleId omits @oa_fee_rule_id, leaving the procedure with only the
                // school and application form to go on.
                if (feeRuleId != null) _db.AddInParameter(cmd, "@oa_fee_rule_id", DbType.Int32, feeRuleId.Value);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Contract Signatures

        public IDataReader ContractSignaturesRenderGet(int applicationFormId, int keyId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.si_adm_contract_signature_render"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(cmd, "@contract_id", DbType.Int32, keyId);
                return _db.ExecuteReader(cmd);
            }
        }

        public int ContractSignatureSave(quateBex.nBusObjInterfaces.nEnrollmentContract.IContractSignature sig)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.si_adm_contract_signature_save"))
            {
                // ContractSignatureId is always sent, even when no id exists yet, so the procedure
                // alone decides how to treat the value it receives.
                _db.AddInParameter(cmd, "@contract_signature_id", DbType.Int32, sig.ContractSignatureId);
                _db.AddInParameter(cmd, "@contract_id", DbType.Int32, sig.ContractId);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@access_user_id", DbType.Int32, sig.UserId);
                _db.AddInParameter(cmd, "@signed_text", DbType.String, sig.SignedText);
                _db.AddInParameter(cmd, "@signed_date", DbType.DateTime, sig.SignedDate);
                _db.AddInParameter(cmd, "@accepted_ind", DbType.Boolean, sig.IsAccepted);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, sig.last_modify_user_id);
                _db.AddInParameter(cmd, "@master_user_id", DbType.Int32, sig.master_user_id);
                // Size 4 matches the byte width of an Int32. The value can be read only after
                // ExecuteNonQuery has finished.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                // Convert.ToInt32 turns the boxed output value into an int, and the method returns
                // that value to the caller.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        #endregion

        #region Contract Deposit

        /// <summary>
        /// allGrades is always bound as a Boolean, so both true and false reach the procedure.
        /// </summary>
        public IDataReader ContractDepositListGet(int applicationFormId, bool allGrades)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.em_deposit_list_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(cmd, "@all_grades_ind", DbType.Boolean, allGrades);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region Contract Apply For Financial Aid

        #endregion

        #region Contract Accept

        public void ContractRenderAccept(int keyId, int loggedInUserId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.si_adm_contract_accept"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@contract_id", DbType.Int32, keyId);
                _db.AddInParameter(cmd, "@logged_in_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Admissions Tests

        public IDataReader AdmissionsTestGet(int? testId)
        {
            // The null check picks the procedure. An id reads one test through si_adm_test_get,
            // while null lists every test of the school through si_adm_tests_get, with only
            // @school_id bound.
            if (testId != null)
            {
                using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_test_get"))
                {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(cmd, "@test_id", DbType.Int32, testId);
                    return _db.ExecuteReader(cmd);
                }
            }
            else
            {
                using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_tests_get"))
                {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                    return _db.ExecuteReader(cmd);
                }
            }
        }

        /// <summary>
        /// Saves a test and returns the integer produced by the procedure's first result column.
        /// The same unboxing cast as in ContractFeeSave applies, so a null or non-Int32 scalar
        /// throws.
        /// </summary>
        public int AdmissionsTestSave(quateBex.nBusObjInterfaces.nAdmissionsTest.IAdmissionsTest test)
        {
            using (DbCommand cmd =
                _db.GetStoredProcCommand("dbo.si_adm_test_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Unlike ContractFeeSave, which omits a missing id, this method sends 0 when
                // AdmissionsTestId is null. For example, a new test reaches the procedure with
                // @test_id = 0.
                if (test.AdmissionsTestId != null)
                {
                    _db.AddInParameter(cmd, "@test_id", DbType.Int32, test.AdmissionsTestId);
                }
                else
                {
                    _db.AddInParameter(cmd, "@test_id", DbType.Int32, 0);
                }

                _db.AddInParameter(cmd, "@short_description", DbType.String, cNull.GetNull(test.Description));
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(test.SortOrder));
                // XMLList is bound as a String rather than as DbType.Xml, the type used by the fee
                // and rule methods.
                _db.AddInParameter(cmd, "@xml_list", DbType.String, cNull.GetNull(test.XMLList));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, test.last_modify_user_id);

                int admTestId = (int)_db.ExecuteScalar(cmd);
                return admTestId;
            }
        }

        /// <summary>
        /// Calls the same si_adm_test_get procedure with the same two parameters as
        /// AdmissionsTestGet with an id. The two methods therefore return the same rows for the
        /// same testId.
        /// </summary>
        public IDataReader AdmissionsSubTestGet(int testId)
        {
            using (DbCommand cmd =
                _db.GetStoredProcCommand("dbo.si_adm_test_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@test_id", DbType.Int32, testId);
                return _db.ExecuteReader(cmd);
            }

        }

        /// <summary>
        /// Returns the procedure's scalar as an int. The unboxing cast throws unless the first
        /// column of the first row is an Int32.
        /// </summary>
        public int AdmissionsTestInUse(int testId)
        {
            using (DbCommand cmd =
                _db.GetStoredProcCommand("dbo.si_adm_test_in_use"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@test_id", DbType.Int32, testId);
                return (int)_db.ExecuteScalar(cmd);
            }
        }

        public int AdmissionsSubTestInUse(int testId)
        {
            using (DbCommand cmd =
                _db.GetStoredProcCommand("dbo.si_adm_subtest_in_use"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // The testId argument is sent as @subtest_id, so it must hold a subtest id for
                // this procedure.
                _db.AddInParameter(cmd, "@subtest_id", DbType.Int32, testId);
                return (int)_db.ExecuteScalar(cmd);
            }
        }

        public void AdmissionsTestDelete(int testId)
        {
            using (DbCommand cmd =
                _db.GetStoredProcCommand("dbo.si_adm_test_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@test_id", DbType.Int32, testId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Awards

        /// <summary>
        /// offeringType and letter are passed through unchanged. AwardTypeList_All calls the same
        /// procedure with -1 and an empty string.
        /// </summary>
        public IDataReader AwardTypeList(int offeringType, string letter)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_award_manage_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(cmd, "@letter", DbType.String, letter);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Saves one award for a student, duration and section. The user who made the change is
        /// loggedInUser, not a field of the award.
        /// </summary>
        public int AwardSave(int loggedInUser, quateBex.nBusObjInterfaces.nAward.IAward award)
        {
            using (DbCommand cmd =
                _db.GetStoredProcCommand("dbo.si_award_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@award_user_duration_id", DbType.Int32, award.AwardUserDurationId);
                _db.AddInParameter(cmd, "@student_user_id", DbType.Int32, award.StudentUserId);
                _db.AddInParameter(cmd, "@award_type_id", DbType.Int32, award.AwardTypeId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, award.DurationId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, award.SectionId);
                _db.AddInParameter(cmd, "@date_received", DbType.DateTime, cNull.GetNull(award.DateReceived));
                _db.AddInParameter(cmd, "@long_description", DbType.String, award.LongDescription);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(cmd);
                // The method always returns 0, whatever the procedure did, so this return value
                // carries no id.
                return 0;
            }
        }

        public int AwardDelete(int loggedInUser, quateBex.nBusObjInterfaces.nAward.IAward award)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_award_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Only AwardUserDurationId is read from the award. loggedInUser is not sent, and
                // the method always returns 0.
                _db.AddInParameter(cmd, "@award_user_duration_id", DbType.Int32, award.AwardUserDurationId);
                _db.ExecuteNonQuery(cmd);
                return 0;
            }
        }

        #endregion

        #region Create Account

        /// <summary>
        /// Returns every result set of the settings procedure as tables of one DataSet.
        /// </summary>
        public DataSet CreateAcctSettingsGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_create_acct_settings_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteDataSet(cmd);
            }
        }
        #endregion

        // Shortcut for AwardTypeList(-1, ""). It calls the same view procedure with the values for
        // all offering types and all letters, so its rows match that call.
        public IDataReader AwardTypeList_All()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_award_manage_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, -1);
                _db.AddInParameter(cmd, "@letter", DbType.String, "");
                return _db.ExecuteReader(cmd);
            }
        }

        // Lists the offering types enabled for a user in the award and honor category. @role_id is
        // fixed at 0, and the category is taken from AppCategoryEnum.Award_Honor rather than
        // passed in.
        public IDataReader AwardOfferingTypeList(int loggedInUser)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.school_user_enabled_offering_type_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@role_id", DbType.Int32, 0);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, clEnum.cEnum.AppCategoryEnum.Award_Honor);
                // The int user id is bound under DbType.String here, while the other methods bind
                // user ids as Int32.
                _db.AddInParameter(cmd, "@user_id", DbType.String, loggedInUser);

                return _db.ExecuteReader(cmd);
            }
        }

        // Reads one award type by id. This procedure and AwardTypeSave name the key
        // @ac_award_type_id, while AwardTypeDelete sends @award_type_id, so each name must stay
        // matched to its own procedure.
        public IDataReader AwardTypeGet(int awardTypeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_award_item_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@ac_award_type_id", DbType.Int32, awardTypeId);

                return _db.ExecuteReader(cmd);
            }
        }

        // Inserts or updates one award type and returns its id through the @new_id output
        // parameter. Note that the type's GroupTypeId is what the procedure receives as
        // @offering_type.
        public int AwardTypeSave(int loggedInUser, nBusObjInterfaces.nAward.IAwardType awardType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_award_item_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, awardType.GroupTypeId);
                _db.AddInParameter(cmd, "@ac_award_type_id", DbType.Int32, cNull.ConvertNullToZero(awardType.AwardTypeId));
                _db.AddInParameter(cmd, "@short_description", DbType.String, awardType.Title);
                _db.AddInParameter(cmd, "@long_description", DbType.String, cNull.GetNull(awardType.Description));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                // Declared with size 4, the byte width of an Int32, because the procedure writes
                // an integer id into it.
                _db.AddOutParameter(cmd, "@new_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);

                // Read only after ExecuteNonQuery, because ADO.NET fills output parameters only
                // once the command has finished executing.
                return _db.GetParameterValueOrDefault<int>(cmd, "@new_id");
            }
        }

        // Deletes one award type by id and always returns 0. loggedInUser is accepted but not
        // sent, unlike AwardTypeSave, which records it as the last modifier.
        public int AwardTypeDelete(int loggedInUser, nBusObjInterfaces.nAward.IAwardType awardType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_award_item_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@award_type_id", DbType.Int32, awardType.AwardTypeId);

                _db.ExecuteNonQuery(cmd);
                return 0;
            }
        }

        /// <summary>
        /// Loads block list and compute its assigned course sections
        /// </summary>
        public IDataReader BlockListScheduleSet(int offeringType, int levelNum, int durationId,string schoolYearLabel)
        {
            // schoolYearLabel identifies the year by its text label rather than by an id, and it
            // is sent exactly as given. Parameters are bound by name, so their order here differs
            // from the other block methods without any effect.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_block_view_schedule_set"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                // The returned reader is still open, and the caller must dispose it after reading.
                return _db.ExecuteReader(cmd);
            }
        }

        // ScheduleMakerJobSave
        public void ScheduleMakerJobSave(string schoolYearlabel, int offeringTypeId, int levelNum, int durationId, int masterUserId, string format, string settings, string grades, string departments, string snapshotName)
        {
            // Stores one schedule-building job: the school year label, offering type, level, an
            // optional duration, the format, the settings, the grades and departments, and a
            // snapshot name.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedulemaker_job_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearlabel);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringTypeId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);

                // A durationId of -1 means no duration and is sent as a database null; any other
                // value, such as 3, is sent unchanged. Zero has no special meaning here and goes
                // through as 0.
                if (durationId == -1)
                    _db.AddInParameter(cmd, "@duration_id", DbType.Int32, DBNull.Value);
                else
                    _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);

                // masterUserId is the value recorded as @last_modify_user_id for the job.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);               
                // Empty and null strings are both sent as null, so the procedure cannot tell an
                // empty format, settings, grades or departments value from a missing one.
                // snapshotName alone is passed without this mapping.
                _db.AddInParameter(cmd, "@schedule_item", DbType.String, String.IsNullOrEmpty(format) ? null : format);
                _db.AddInParameter(cmd, "@schedule_setting", DbType.String, String.IsNullOrEmpty(settings) ? null : settings);
                _db.AddInParameter(cmd, "@grade_id", DbType.String, String.IsNullOrEmpty(grades) ? null : grades);
                _db.AddInParameter(cmd, "@department_id", DbType.String, String.IsNullOrEmpty(departments) ? null : departments);
                _db.AddInParameter(cmd, "@snapshot_name", DbType.String, snapshotName);
             
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Reads the conflict matrix for one duration as a filled DataSet. numSection is passed to
        // the procedure as given, without any range check.
        public DataSet OfferSectionConflictList(int durationId, int numSection)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedulemaker_conflict_matrix_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@num_section", DbType.Int32, numSection);
                // The conflict matrix comes back as tables of a filled DataSet, so no reader stays
                // open after the call.
                return _db.ExecuteDataSet(cmd);
            }
        }
    }
}
