/*
 * Reads and writes school billing data by building one stored-procedure command per call through
 * _db and scoping every call to the SchoolId property. Get methods fill a business object that the
 * caller supplies, and save methods read from objects of the same shape, so loading an object and
 * then saving it sends every value back. List methods return rows as a reader. loggedInUserId is
 * sent only by saves and the delete, as @last_modify_user_id, and read methods ignore it. Methods
 * that need both output parameters and result rows run ExecuteDataSet before reading the outputs,
 * then return an in-memory reader over the buffered rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nDalInterfaces;

using clEnum;

namespace quateBex.nProvider
{
	public abstract partial class cSqlDataProviderBase : IDbDataProviderForFinancials
	{
	    #region Billing Family Setting

        /// <summary>
        /// Fills item.FamilySituation for item.StudentId in the current school; the caller must set
        /// StudentId first and supplies the object to be filled.
        /// </summary>
        public void BillingFamilySettingGet(int loggedInUserId, IBillingFamilySetting item)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_family_setting_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@student_id", DbType.Int32, item.StudentId);
                // Output only: the procedure writes the family situation code here, and no result
                // rows are read, so ExecuteNonQuery is enough.
                _db.AddOutParameter(cmd, "@family_situation_code", DbType.Int32, 4);
				_db.ExecuteNonQuery(cmd);

                // Output values can be read once ExecuteNonQuery has returned; the int code is
                // converted to the enum that BillingFamilySettingSave writes back.
                item.FamilySituation = _db.GetParameterValueOrDefault<cEnum.BillingFamilySituation>(cmd, "@family_situation_code");
			}
		}

        public void BillingFamilySettingSave(int loggedInUserId, IBillingFamilySetting item)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_family_setting_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@student_id", DbType.Int32, item.StudentId);
                // The enum is passed as the parameter value under DbType.Int32, so its member
                // values must be the codes the procedure stores and returns.
                _db.AddInParameter(cmd, "@family_situation_code", DbType.Int32, item.FamilySituation);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				_db.ExecuteNonQuery(cmd);
			}
		}

        #endregion

        #region Billing User Setting

        /// <summary>
        /// Reads both per-user flags for item.UserId; they come back only through output
        /// parameters.
        /// </summary>
        public void BillingUserSettingGet(int loggedInUserId, IBillingUserSetting item)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_user_setting_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, item.UserId);
                // Size 1 fits a single bit flag; both flags are read back as bool after execution.
                _db.AddOutParameter(cmd, "@tuition_insurance_ind", DbType.Boolean, 1);
				_db.AddOutParameter(cmd, "@late_fee_ind", DbType.Boolean, 1);
				_db.ExecuteNonQuery(cmd);

                item.TuitionIns = _db.GetParameterValueOrDefault<bool>(cmd, "@tuition_insurance_ind");
				item.LateFeeInd = _db.GetParameterValueOrDefault<bool>(cmd, "@late_fee_ind");
			}
		}

        /// <summary>
        /// Both flags are written together, so a caller that changes one flag must load the other
        /// first, or the save sends whatever item holds for it.
        /// </summary>
        public void BillingUserSettingSave(int loggedInUserId, IBillingUserSetting item)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_user_setting_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, item.UserId);
                _db.AddInParameter(cmd, "@tuition_insurance_ind", DbType.Boolean, item.TuitionIns);
				_db.AddInParameter(cmd, "@late_fee_ind", DbType.Boolean, item.LateFeeInd);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				_db.ExecuteNonQuery(cmd);
			}
		}

        #endregion

        #region Billing Setting

        /// <summary>
        /// Reads the school-wide default due-date rule; every value is read as a nullable type, so
        /// the properties can hold no value at all.
        /// </summary>
        public void BillingSettingGet(int loggedInUserId, IBillingSetting item)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_setting_get"))
            {
                // @school_id is in/out here but input-only in the save; the value it returns is
                // never read.
                _db.AddInOutParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddOutParameter(cmd, "@default_charge_due_date_method_code", DbType.Byte, 1);
                _db.AddOutParameter(cmd, "@default_charge_due_date_day_of_month", DbType.Byte, 1);
                _db.AddOutParameter(cmd, "@default_charge_due_date_month_code", DbType.Byte, 1);
                _db.ExecuteNonQuery(cmd);

                // The code is read as byte? and then cast to the nullable enum, so a stored code 2
                // becomes the member with value 2 and a null stays null.
                item.DefaultChargeDueDateMethod = (cEnum.BillingDefaultChargeDueDateMethod?)_db.GetParameterValueOrDefault<byte?>(cmd, "@default_charge_due_date_method_code");
                // The day of month stays a raw byte?, and no range check happens here.
                item.DefaultChargeDueDateDayOfMonth = _db.GetParameterValueOrDefault<byte?>(cmd, "@default_charge_due_date_day_of_month");
                item.DefaultChargeDueDateMonth = (cEnum.BillingDefaultChargeDueDateMonth?)_db.GetParameterValueOrDefault<byte?>(cmd, "@default_charge_due_date_month_code");
            }
        }

        public void BillingSettingSave(int loggedInUserId, IBillingSetting item)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_setting_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Nullable enum and byte properties are passed as they stand under DbType.Byte,
                // matching the codes BillingSettingGet reads.
                _db.AddInParameter(cmd, "@default_charge_due_date_method_code", DbType.Byte, item.DefaultChargeDueDateMethod);
                _db.AddInParameter(cmd, "@default_charge_due_date_day_of_month", DbType.Byte, item.DefaultChargeDueDateDayOfMonth);
                _db.AddInParameter(cmd, "@default_charge_due_date_month_code", DbType.Byte, item.DefaultChargeDueDateMonth);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion
        
        #region Billing Year

        /// <summary>
        /// Fills record with the billing-year dates and the generate and due rules for
        /// schoolYearId, and returns the procedure's result rows.
        /// </summary>
        public System.Data.IDataReader BillingYearGet(int loggedInUserId, int schoolYearId, IBillingYear record)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_year_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@school_year_id", DbType.Int32, schoolYearId);
                _db.AddOutParameter(cmd, "@begin_billing_year", DbType.Date, 4);
				_db.AddOutParameter(cmd, "@end_billing_year", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@generate_on_code", DbType.Int32, 4);
				_db.AddOutParameter(cmd, "@generate_on_date", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@due_on_code", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@due_date", DbType.Date, 4);
				
                // ExecuteDataSet reads every result row before it returns, which makes the output
                // parameters readable on the next lines; with a live reader they would not be set
                // until the reader was closed.
                System.Data.DataSet ds = _db.ExecuteDataSet(cmd);

                record.Begin = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@begin_billing_year");
                record.End = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@end_billing_year");
                record.GenerateOnCode = _db.GetParameterValueOrDefault<cEnum.RequiredFeeGenerateOn>(cmd, "@generate_on_code");
                record.GenerateOnDate = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@generate_on_date");
                record.DueOnCode = _db.GetParameterValueOrDefault<cEnum.RequiredFeeDueOn>(cmd, "@due_on_code");
                record.DueDate = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@due_date");
                // SchoolYearId comes from the argument rather than from the procedure, so
                // BillingYearSave sends the same year back.
                record.SchoolYearId = schoolYearId;

                // The reader walks the in-memory DataSet, so disposing the command at the end of
                // this block does not affect it.
                return ds.CreateDataReader();
			}
		}

        /// <summary>
        /// Saves a whole billing year in one call: dates, the generate and due rules, and the
        /// statement periods as one caller-built XML string; record.SchoolYearId selects the year.
        /// </summary>
        public void BillingYearSave(int loggedInUserId, IBillingYear record)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_year_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_id", DbType.Int32, record.SchoolYearId);
                _db.AddInParameter(cmd, "@begin_billing_year", DbType.Date, record.Begin);
                _db.AddInParameter(cmd, "@end_billing_year", DbType.Date, record.End);
                _db.AddInParameter(cmd, "@generate_on_code", DbType.Int32, record.GenerateOnCode);
                _db.AddInParameter(cmd, "@generate_on_date", DbType.Date, record.GenerateOnDate);
                _db.AddInParameter(cmd, "@due_on_code", DbType.Int32, record.DueOnCode);
                _db.AddInParameter(cmd, "@due_date", DbType.Date, record.DueDate);
                // Sent as DbType.String; nothing here checks that the XML has the shape the
                // procedure parses.
                _db.AddInParameter(cmd, "@statement_periods_xml", DbType.String, record.StatementPeriodsXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns the live reader from ExecuteReader; the caller owns it and must dispose it,
        /// since only the command is disposed here.
        /// </summary>
        public System.Data.IDataReader StudentBillingYearList(int loggedInUserId, int studentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_billing_year_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);

                // Enterprise Library's ExecuteReader closes the connection when the reader is
                // closed, if no transaction is in use, so the reader stays usable after the
                // command is disposed.
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region Statement Recipient List

        public System.Data.IDataReader StatementRecipientList(int loggedInUserId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.statement_recipient_list"))
            {
                _db.AddInParameter(cmd, "@id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Sends the user's whole recipient set as one XML string, with loggedInUserId recorded as
        /// the last modifier.
        /// </summary>
        public void StatementRecipientListSave(int loggedInUserId, int userId, string recipientsXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.statement_recipient_list_save"))
            {
                _db.AddInParameter(cmd, "@id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@recipients_xml", DbType.String, recipientsXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Payer Responsibility

        /// <summary>
        /// Returns a live reader of the user's payer responsibilities; the caller must close it.
        /// </summary>
        public System.Data.IDataReader PayerResponsibilityList(int loggedInUserId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.payer_responsibility_list"))
            {
                _db.AddInParameter(cmd, "@id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Takes the same parameters as PayerResponsibilityList but calls a different procedure;
        /// the caller owns the returned live reader.
        /// </summary>
        public System.Data.IDataReader PayerResponsibilityPaymentPlanDetails(int loggedInUserId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.payer_responsibility_payment_plan_detail"))
            {
                _db.AddInParameter(cmd, "@id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region Billing Item

        /// <summary>
        /// Returns every billing item for one school year as a live reader; BillingItemFilteredList
        /// also filters by grade and buffers its rows.
        /// </summary>
        public System.Data.IDataReader BillingItemList(int loggedInUserId, int schoolYearId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_item_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_id", DbType.Int32, schoolYearId);
                
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Loads one billing item by id into item and returns the procedure's rows;
        /// item.PostSetting and item.LateFeeSetting must already be non-null objects, because their
        /// properties are assigned directly.
        /// </summary>
        public System.Data.IDataReader BillingItemGet(int loggedInUserId, int id, IBillingItem item)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_item_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddOutParameter(cmd, "@school_year_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@billing_item_header_id", DbType.Int32, 4);
                // Size 1000 sets how many characters the description output can carry.
                _db.AddOutParameter(cmd, "@description", DbType.String, 1000);
                _db.AddOutParameter(cmd, "@amount_method_code", DbType.Int32, 4);
                // The decimal outputs use AddDecimalOutParameter rather than AddOutParameter,
                // which lets the extra numeric arguments be given for @amount, @multiplier and
                // @late_fee_min_balance.
                _db.AddDecimalOutParameter(cmd, "@amount", 5, 9, 2);
                _db.AddDecimalOutParameter(cmd, "@multiplier", 5, 4, 4);
                _db.AddOutParameter(cmd, "@type_code", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@post_method_code", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@day_of_month", DbType.Byte, 4);
                _db.AddOutParameter(cmd, "@number_of_months", DbType.Byte, 4);
                _db.AddOutParameter(cmd, "@starting_month", DbType.Byte, 4);
                _db.AddOutParameter(cmd, "@post_destination_code", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@post_to_deferred_revenue", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@include_in_trp", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@required", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@generate_on_date", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@late_fee", DbType.Boolean, 1);
                _db.AddDecimalOutParameter(cmd, "@late_fee_min_balance", 5, 9, 2);
                _db.AddOutParameter(cmd, "@late_fee_min_days_past_due", DbType.Int32, 4);
                // The late-fee codes come back as Byte and are cast to nullable enums below.
                _db.AddOutParameter(cmd, "@late_fee_responsibility_type_code", DbType.Byte, 1);
                _db.AddOutParameter(cmd, "@late_fee_family_responsibility_charge_code", DbType.Byte, 1);
                _db.AddOutParameter(cmd, "@late_fee_tran_date_type_code", DbType.Byte, 1);
                _db.AddOutParameter(cmd, "@late_fee_tran_date_day", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@late_fee_tran_date_month_code", DbType.Byte, 1);
                _db.AddOutParameter(cmd, "@late_fee_due_date_type_code", DbType.Byte, 1);
                _db.AddOutParameter(cmd, "@late_fee_due_date_day", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@late_fee_due_date_month_code", DbType.Byte, 1);

                // ExecuteDataSet fills the output parameters before they are read below; the
                // buffered rows go back to the caller.
                System.Data.DataSet ds = _db.ExecuteDataSet(cmd);

                item.SchoolYearId = _db.GetParameterValueOrDefault<int>(cmd, "@school_year_id");
                item.BillingItemHeaderId = _db.GetParameterValueOrDefault<int>(cmd, "@billing_item_header_id");
                item.Description = _db.GetParameterValueOrDefault<string>(cmd, "@description");
                item.AmountMethod = _db.GetParameterValueOrDefault<cEnum.BillingItemAmountMethod>(cmd, "@amount_method_code");
                item.Amount = _db.GetParameterValueOrDefault<decimal?>(cmd, "@amount");
                item.Multiplier = _db.GetParameterValueOrDefault<decimal?>(cmd, "@multiplier");
                item.Type = _db.GetParameterValueOrDefault<cEnum.BillingItemType>(cmd, "@type_code");
                item.IncludeInTRP = _db.GetParameterValueOrDefault<bool>(cmd, "@include_in_trp");
                item.Required = _db.GetParameterValueOrDefault<bool>(cmd, "@required");
                item.GenerateOnDate = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@generate_on_date");
                item.LateFee = _db.GetParameterValueOrDefault<bool>(cmd, "@late_fee");
                // Id comes from the argument, because @id is input-only in this call.
                item.Id = id;
                
                // post setting
                item.PostSetting.PostMethodCode = _db.GetParameterValueOrDefault<cEnum.BillingItemPostMethod>(cmd, "@post_method_code");
                // The post settings are read field by field here, but BillingItemSave never reads
                // these fields: it sends item.PostSettingXml instead, so the caller must keep the
                // two consistent.
                item.PostSetting.DayOfMonth = _db.GetParameterValueOrDefault<byte?>(cmd, "@day_of_month");
                item.PostSetting.NumberOfMonths = _db.GetParameterValueOrDefault<byte?>(cmd, "@number_of_months");
                item.PostSetting.StartingMonth = _db.GetParameterValueOrDefault<byte?>(cmd, "@starting_month");
                item.PostSetting.PostDestinationCode = _db.GetParameterValueOrDefault<cEnum.BillingItemPostDestination>(cmd, "@post_destination_code");
                item.PostSetting.PostToDeferredRevenue = _db.GetParameterValueOrDefault<bool>(cmd, "@post_to_deferred_revenue");

                // late fee setting
                item.LateFeeSetting.MinBalance = _db.GetParameterValueOrDefault<decimal?>(cmd, "@late_fee_min_balance");
                item.LateFeeSetting.MinDaysPastDue = _db.GetParameterValueOrDefault<int?>(cmd, "@late_fee_min_days_past_due");
                // Each code is read as byte? and cast to its nullable enum, so a missing setting
                // stays null and a code of 1 becomes the member with value 1.
                item.LateFeeSetting.ResponsibilityType = (cEnum.LateFeeResponsibilityType?)_db.GetParameterValueOrDefault<byte?>(cmd, "@late_fee_responsibility_type_code");
                item.LateFeeSetting.FamilyResponsibilityCharge = (cEnum.LateFeeFamilyResponsibilityCharge?)_db.GetParameterValueOrDefault<byte?>(cmd, "@late_fee_family_responsibility_charge_code");
                item.LateFeeSetting.TranDateType = (cEnum.LateFeeTranDateType?)_db.GetParameterValueOrDefault<byte?>(cmd, "@late_fee_tran_date_type_code");
                item.LateFeeSetting.TranDateDay = _db.GetParameterValueOrDefault<int?>(cmd, "@late_fee_tran_date_day");
                item.LateFeeSetting.TranDateMonth = (cEnum.MonthCurrentNext?)_db.GetParameterValueOrDefault<byte?>(cmd, "@late_fee_tran_date_month_code");
                item.LateFeeSetting.DueDateType = (cEnum.LateFeeDueDateType?)_db.GetParameterValueOrDefault<byte?>(cmd, "@late_fee_due_date_type_code");
                item.LateFeeSetting.DueDateDay = _db.GetParameterValueOrDefault<int?>(cmd, "@late_fee_due_date_day");
                item.LateFeeSetting.DueDateMonth = (cEnum.MonthCurrentNext?)_db.GetParameterValueOrDefault<byte?>(cmd, "@late_fee_due_date_month_code");
                
                // An in-memory reader over the buffered rows, independent of the command that is
                // disposed next.
                return ds.CreateDataReader();
            }
        }

        public int BillingItemSave(int loggedInUserId, IBillingItem item)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_item_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // In/out: item.Id goes in, and the value the procedure leaves is read after
                // execution.
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, item.Id);
                _db.AddInParameter(cmd, "@school_year_id", DbType.Int32, item.SchoolYearId);
                _db.AddInParameter(cmd, "@billing_item_header_id", DbType.Int32, item.BillingItemHeaderId);
                _db.AddInParameter(cmd, "@description", DbType.String, item.Description);
                _db.AddInParameter(cmd, "@amount_method_code", DbType.Int32, item.AmountMethod);
                _db.AddInParameter(cmd, "@amount", DbType.Decimal, item.Amount);
                _db.AddInParameter(cmd, "@multiplier", DbType.Decimal, item.Multiplier);
                _db.AddInParameter(cmd, "@type_code", DbType.Int32, item.Type);
                // Grade levels, and below the post settings and distributions, travel as XML
                // strings that the caller builds.
                _db.AddInParameter(cmd, "@grade_levels_xml", DbType.String, item.GradeLevelsXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // When the XML is null or empty the parameter is left off the command entirely, so
                // the procedure uses its own declared default for that parameter; SQL Server
                // rejects the call if no default is declared.
                if (!String.IsNullOrEmpty(item.PostSettingXml)) _db.AddInParameter(cmd, "@billing_item_post_setting_xml", DbType.String, item.PostSettingXml);
                if (!String.IsNullOrEmpty(item.DistributionsXml)) _db.AddInParameter(cmd, "@billing_item_distributions_xml", DbType.String, item.DistributionsXml);
                // The TRP flag, required flag, generate date and late-fee flag are sent as
                // separate parameters even though the post settings go as XML.
                _db.AddInParameter(cmd, "@include_in_trp", DbType.Boolean, item.IncludeInTRP);
                _db.AddInParameter(cmd, "@required", DbType.Boolean, item.Required);
                _db.AddInParameter(cmd, "@generate_on_date", DbType.Date, item.GenerateOnDate);
                _db.AddInParameter(cmd, "@late_fee", DbType.Boolean, item.LateFee);
                // Late-fee fields are always sent, even when item.LateFee is false, so
                // item.LateFeeSetting must be non-null.
                _db.AddInParameter(cmd, "@late_fee_min_balance", DbType.Decimal, item.LateFeeSetting.MinBalance);
                _db.AddInParameter(cmd, "@late_fee_min_days_past_due", DbType.Int32, item.LateFeeSetting.MinDaysPastDue);
                _db.AddInParameter(cmd, "@late_fee_responsibility_type_code", DbType.Int32, item.LateFeeSetting.ResponsibilityType);
                _db.AddInParameter(cmd, "@late_fee_family_responsibility_charge_code", DbType.Int32, item.LateFeeSetting.FamilyResponsibilityCharge);
                _db.AddInParameter(cmd, "@late_fee_tran_date_type_code", DbType.Int32, item.LateFeeSetting.TranDateType);
                _db.AddInParameter(cmd, "@late_fee_tran_date_day", DbType.Int32, item.LateFeeSetting.TranDateDay);
                _db.AddInParameter(cmd, "@late_fee_tran_date_month_code", DbType.Int32, item.LateFeeSetting.TranDateMonth);
                _db.AddInParameter(cmd, "@late_fee_due_date_type_code", DbType.Int32, item.LateFeeSetting.DueDateType);
                _db.AddInParameter(cmd, "@late_fee_due_date_day", DbType.Int32, item.LateFeeSetting.DueDateDay);
                _db.AddInParameter(cmd, "@late_fee_due_date_month_code", DbType.Int32, item.LateFeeSetting.DueDateMonth);
                _db.ExecuteNonQuery(cmd);

                // Read after ExecuteNonQuery, once the output value is available.
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        /// <summary>
        /// Only item.Id is used from item; loggedInUserId is recorded as the user who made the
        /// change.
        /// </summary>
        public void BillingItemDelete(int loggedInUserId, IBillingItem item)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_item_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, item.Id);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Uses the same filters as BillingItemList plus gradeId, but buffers the rows into a
        /// DataSet first, so the connection is released before the caller reads.
        /// </summary>
        public System.Data.IDataReader BillingItemFilteredList(int loggedInUserId, int schoolYearId, int gradeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_item_filtered_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_id", DbType.Int32, schoolYearId);
                _db.AddInParameter(cmd, "@grade_id", DbType.Int32, gradeId);
                
                System.Data.DataSet ds = _db.ExecuteDataSet(cmd);

                // There are no output parameters here; the returned reader walks the DataSet in
                // memory.
                return ds.CreateDataReader(); 

            }
        }

        /// <summary>
        /// Returns the recipient rows for one billing item and one user as a live reader that the
        /// caller must close.
        /// </summary>
        public System.Data.IDataReader BillingItemStatementRecipientList(int loggedInUserId, int billingItemId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_item_statement_recipient_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@billing_item_id", DbType.Int32, billingItemId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);

                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region Billing Action

        /// <summary>
        /// Returns a live reader of the user's billing actions for the current school; the caller
        /// must dispose it.
        /// </summary>
        public System.Data.IDataReader BillingActionList(int loggedInUserId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.billing_action_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

    }
}
