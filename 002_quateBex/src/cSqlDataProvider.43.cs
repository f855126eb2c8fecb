/*
 * Runs one stored procedure per method through the shared _db database object to read and write
 * the current school's online-payment records, usually scoping each call with the inherited
 * SchoolId. Each method builds a stored-procedure command, binds its inputs, executes it, and
 * hands back one of five things: a scalar string, a rows-affected count, a fixed 1, a new id read
 * from an output parameter, or an open data reader. The recurring-payment save and the
 * payment-service log save return the ids that other methods send back as @ps_recurring_payment_id
 * and @ps_log_id, so those rows must be saved before anything that refers to them. Optional inputs
 * are bound only when they hold a value, so the procedure gets nothing from this call for a
 * missing one. Readers are returned still open and must be closed by the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nCCProcessing;
using quateBex.nProvider;
using clEnum.nDataDirect;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Security.Cryptography;
using clEnum.nEntity;

namespace quateBex
{
    public partial class cSqlDataProvider
        : cSqlDataProviderBase
        , IDbDataProvider
        , IDbDataProviderForAthletics
        , IDbDataProviderForAuthorization
        , IDbDataProviderForCalendar
        , IDbDataProviderForAddress
        , IDbDataProviderForEducation
        , IDbDataProviderForEmergencyContact
        , IDbDataProviderForMedia
        , IDbDataProviderForOccupation
        , IDbDataProviderForPhone
        , IDbDataProviderForRelationship
        , IDbDataProviderForRole
        , IDbDataProviderForSchoolInfo
        , IDbDataProviderForSecurity
        , IDbDataProviderForUser
        , IDbDataProviderForVendor
        , IDbDataProviderForCM
        , IDbDataProviderForCMPhoto
        , IDbDataProviderForAudio
        , IDbDataProviderForVideo
        , IDbDataProviderForPoll
        , IDbDataProviderForTrivia
        , IDbDataProviderForListManager
        , IDbDataProviderForPushpage
        , IDbDataProviderForStyle
        , IDbDataProviderForUserFiles
        , IDbDataProviderForGroups
        , IDbDataProviderForNotification
        , IDbDataProviderForSearch
        , IDbDataProviderForAssignment
        , IDbDataProviderForPortal
        , IDbDataProviderForPerformanceHistory
        , IDbDataProviderForMessagePodium
        , IDbDataProviderForMessage
        , IDbDataProviderForText
        , IDbDataProviderForNews
        , IDbDataProviderForEvents
        , IDbDataProviderForMobile
        , IDbDataProviderForSchedule
        , IDbDataProviderForAnnouncement
        , IDbDataProviderForFormsCommerce
        , IDbDataProviderForDirectory
        , IDbDataProviderForAttendance
        , IDbDataProviderForLink
        , IDbDataProviderForDownload
        , IDbDataProviderForImpersonate
        , IDbDataProviderForWhConsole
        , IDbDataProviderForP3Engine
        , IDbDataProviderForGradeBook
        , IDbDataProviderForReport
        , IDbDataProviderForDV
        , IDbDataProviderForAssignmentType
        , IDbDataProviderForGrading
        , IDbDataProviderForDataDirect
        , IDbDataProviderForSyllabus
        , IDbDataProviderForGradingRubric
        , IDbDataProviderForExpectations
        , IDbDataProviderForNewsComment
        , IDbDataProviderForTopic
        , IDbDataProviderForBroadcast
        , IDbDataProviderForOfficialNote
        , IDbDataProviderForWidget
        , IDbDataProviderForPageEngine
        , IDbDataProviderForDiscussion
        , IDbDataProviderForAdmissions
        , IDbDataProviderForRssReader
        , IDbDataProviderForGuidedTour
        , IDbDataProviderForOnlineSignup
        , IDbDataProviderForOnlineApplication
        , IDbDataProviderForList
        , IDbDataProviderForFaq
        , IDbDataProviderForOffer
        , IDbDataProviderForContent
        , IDbDataProviderForFormContentType
        , IDbDataProviderForAffinity
        , IDbDataProviderForAnnualFund
        , IDbDataProviderForBusinessIndex
        , IDbDataProviderForSchool
        , IDbDataProviderForResourceBoard
        , IDbDataProviderForEmergencyBulletin
        , IDbDataProviderForPlayingField
        , IDbDataProviderForMonitorTeam
        , IDbDataProviderForEnrollment
        , IDbDataProviderForIntermediateLM
        , IDbDataProviderForLearningProfile
        , IDbDataProviderForAssessment
        , IDbDataProviderForEnrollmentContract
        , IDbDataProviderForAward
        , IDbDataProviderForAdmissionsTest
        , IDbDataProviderForScheduleMaker
        , IDbDataProviderForDuplicateUsers
        , IDbDataProviderForLogging
        , IDbDataProviderForBulletinBoard
        , IDbDataProviderForAppTester
        , IDbDataProviderForAdmChecklist
        , IDbDataProviderForInquiry
        , IDbDataProviderForPeopleFinder
        , IDbDataProviderForAssignmentCenter
        , IDbDataProviderForGroupPageAccess
        , IDbDataProviderForScoreboardSettings
        , IDbDataProviderForTestScores
        , IDbDataProviderForInterests
        , IDbDataProviderForProspectChecklist
        , IDbDataProviderPreferenceSetting
        , IDbDataProviderForAdmProcessFile
        , IDbDataProviderForEEConnect
        , IDbDataProviderForAdmNeedsChecklist
        , IDbDataProviderForVenue
        , IDbDataProviderForSchoolForm
        , IDbDataProviderForMedical
        , IDbDataProviderForTransferSchool
        , IDbDataProviderForGoogleApi
        , IDbDataProviderForPersonnelTypes
        , IDbDataProviderForRegister
        , IDbDataProviderForDorm
        , IDbDataProviderForFinancials
        , IDbDataProviderForPaymentServices
        , IDbDataProviderForCustomFields
        , IDbDataProviderForLti
        , IDbDataProviderForConduct
        , IDbDataProviderForFilterableViews
        , IDbDataProviderForAdvisory
        , IDbDataProviderForConnectRE
        , IDbDataProviderForBackgroundJobs
        , IDbDataProviderForAdmProfileSettings
        , IDbDataProviderForSmartTuition
        , IDbDataProviderForSsatb
    {
        // Returns the text form of the first column of the first row the procedure yields for one
        // gateway settings row of the current school; the caller receives that text unchanged.
        public string GetAllowedCardsForGateway(int settingsId) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_ccpe_get_accepted_cards")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@settings_id", DbType.Int32, settingsId);
                // ExecuteScalar reads only the first column of the first row, so any further rows
                // or columns the procedure returns are ignored.
                string allowedCards = Convert.ToString(_db.ExecuteScalar(cmd));
                return allowedCards;
            }
        }

        // Writes the merchant account Guid onto the row with id pId and returns the rows-affected
        // count from ExecuteNonQuery. The school comes from pSchoolID rather than SchoolId, so the
        // caller chooses which school scopes the update.
        public int GatewayMerchantIdentifierUpdate(int pSchoolID, int pId, Guid pMerchantAcccountIdentifier) {
            using(DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_ccpe_merchant_account_identifier_update")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, pSchoolID);
                _db.AddInParameter(cmd, "@id", DbType.Int32, pId);
                _db.AddInParameter(cmd, "@merchant_account_identifier", DbType.Guid, pMerchantAcccountIdentifier);
                return _db.ExecuteNonQuery(cmd);
            }
        }

        // Saves one failed card attempt for the current school and always returns 1. The
        // rows-affected count from ExecuteNonQuery is discarded, so the result shows only that no
        // exception was thrown, not that a row was written.
        public int CreditCardFailureLogSave(IFailureLog failureLog) {
                using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_ccpe_failure_save")) {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(cmd, "@instance_id", DbType.Int32, failureLog.InstanceId);
                    // The six xml_info values, the reason message and the client IP all go through
                    // cNull.GetNull before binding, as the string and date fields of the
                    // transaction log below do.
                    _db.AddInParameter(cmd, "@xml_info1", DbType.String, cNull.GetNull(failureLog.XmlInfo1));
                    _db.AddInParameter(cmd, "@xml_info2", DbType.String, cNull.GetNull(failureLog.XmlInfo2));
                    _db.AddInParameter(cmd, "@xml_info3", DbType.String, cNull.GetNull(failureLog.XmlInfo3));
                    _db.AddInParameter(cmd, "@xml_info4", DbType.String, cNull.GetNull(failureLog.XmlInfo4));
                    _db.AddInParameter(cmd, "@xml_info5", DbType.String, cNull.GetNull(failureLog.XmlInfo5));
                    _db.AddInParameter(cmd, "@xml_info6", DbType.String, cNull.GetNull(failureLog.XmlInfo6));
                    _db.AddInParameter(cmd, "@reason_msg", DbType.String, cNull.GetNull(failureLog.ReasonMessage));
                    _db.AddInParameter(cmd, "@client_ip_address", DbType.String, cNull.GetNull(failureLog.ClientIPAddress));
                    // TransPK is sent here as @pk, while SavePaymentServiceLog sends its own
                    // TransPK as @trans_pk.
                    _db.AddInParameter(cmd, "@pk", DbType.Int32, failureLog.TransPK);
                    // @ps_log_id is added only when PsLogId has a value, and SavePaymentServiceLog
                    // returns its new id through a parameter of the same name. When PsLogId is
                    // null, the parameter is left off the call entirely.
                    if (failureLog.PsLogId.HasValue) {
                        _db.AddInParameter(cmd, "@ps_log_id", DbType.Int32, failureLog.PsLogId);
                    }
                    // The four response card fields (IIN, holder name, last four and expiry) are
                    // bound as strings, so they reach the procedure formatted exactly as the
                    // failure log object holds them.
                    _db.AddInParameter(cmd, "@trans_resp_creditcard", DbType.String, cNull.GetNull(failureLog.TransRespCreditCardIIN));
                    _db.AddInParameter(cmd, "@trans_resp_cardname", DbType.String, cNull.GetNull(failureLog.TransRespCreditCardHolder));
                    _db.AddInParameter(cmd, "@trans_resp_cclast4", DbType.String, cNull.GetNull(failureLog.TransRespCreditCardLast4));
                    _db.AddInParameter(cmd, "@trans_resp_ccexpiry", DbType.String, cNull.GetNull(failureLog.TransRespCreditCardExpiry));
                    _db.ExecuteNonQuery(cmd);
                    return 1;
                }
        }

        // Saves one card transaction for the current school and, like the failure log, always
        // returns 1 whatever the procedure reports.
        public int CreditCardTransactionLogSave(ITransactionLog transactionLog) {
                using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_ccpe_trans_log_save")) {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                    // @trans_log_id is always sent as 0 from here; callers of this method cannot
                    // pass any other value for it.
                    _db.AddInParameter(cmd, "@trans_log_id", DbType.Int32, 0);
                    _db.AddInParameter(cmd, "@pk", DbType.Int32, transactionLog.TransactionPk);
                    _db.AddInParameter(cmd, "@instance_id", DbType.Int32, transactionLog.InstanceId);
                    _db.AddInParameter(cmd, "@firstname", DbType.String, cNull.GetNull(transactionLog.TransactionFirstName));
                    _db.AddInParameter(cmd, "@lastname", DbType.String, cNull.GetNull(transactionLog.TransactionLastName));
                    _db.AddInParameter(cmd, "@trans_date", DbType.DateTime, cNull.GetNull(transactionLog.TransactionDate));
                    _db.AddInParameter(cmd, "@trans_id", DbType.String, transactionLog.TransactionId);
                    _db.AddInParameter(cmd, "@trans_result", DbType.String, cNull.GetNull(transactionLog.TransactionResult));
                    _db.AddInParameter(cmd, "@charge_amount", DbType.Double, cNull.GetNull(transactionLog.ChargeAmount));
                    _db.AddInParameter(cmd, "@charge_comment", DbType.String, cNull.GetNull(transactionLog.ChargeComment));
                    _db.AddInParameter(cmd, "@payment_handled_date", DbType.DateTime, cNull.GetNull(transactionLog.PaymentHandledDate));
                    _db.AddInParameter(cmd, "@client_ip_address", DbType.String, cNull.GetNull(transactionLog.ClientIPAddress));
                    // The two optional links are independent: a transaction can carry a
                    // payment-service log id, a recurring payment id, both or neither, and each
                    // missing one is left off the call.
                    if (transactionLog.PsLogId.HasValue) {
                        _db.AddInParameter(cmd, "@ps_log_id", DbType.Int32, transactionLog.PsLogId);
                    }
                    if (transactionLog.PsRecurringPaymentId.HasValue) {
                        _db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, transactionLog.PsRecurringPaymentId);
                    }
                    _db.ExecuteNonQuery(cmd);
                    return 1;
                }
        }

        // Opens a reader over the detail for masterUserId within the current school.
        public IDataReader PaymentServicesGet(int masterUserId)
        {
            // The command is disposed when the using block ends, but the reader returned from
            // ExecuteReader stays open and holds the connection. The caller must close or dispose
            // it, and the same applies to every reader method below.
            using (var cmd = _db.GetStoredProcCommand("dbo.bbps_user_detail")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, masterUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Opens a reader over the recurring payments of the current school; this side passes no
        // user or status filter, only SchoolId.
        public IDataReader RecurringPaymentGetList()
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.ps_recurring_payments_get")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Sends both the recurring payment id and SchoolId, so the procedure can match the id
        // within the current school only.
        public IDataReader RecurringPaymentGetDetail(int recurringPaymentId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.ps_recurring_detail_get")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@recurring_payment_id", DbType.Int32, recurringPaymentId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Opens a reader over the current school's recurring payments that the procedure selects
        // as pending; like the list above, it sends only SchoolId.
        public IDataReader PendingRecurringPaymentGetList()
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.ps_pending_recurring_payments_get")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Runs the advance procedure for one recurring payment of the current school. Any new date
        // is worked out inside the procedure, not here, and the rows-affected count is returned as
        // reported.
        public int RecurringPaymentAdvanceNextDate(int recurringPaymentId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.ps_recurring_payment_advance_next_date")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, recurringPaymentId);
                return _db.ExecuteNonQuery(cmd);
            }
        }

        // Sends the recurring payment id and userId, and turns the rows-affected count into a
        // bool: 1 or more gives true and anything else gives false. For example, an id that
        // matches no row for the current school affects 0 rows and yields false rather than an
        // exception.
        public bool RecurringPaymentStop(int recurringPaymentId, int userId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.ps_recurring_payments_stop")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, recurringPaymentId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                if (_db.ExecuteNonQuery(cmd) > 0) {
                    return true;
                }
                return false;
            }
        }

        // Sends the billing address of one recurring payment, identified by the RecurringPaymentId
        // held inside the address object, together with userId, and returns the rows-affected
        // count.
        public int RecurringPaymentUpdateAddress(IRecurringPaymentAddress recurringPaymentAddress, int userId)
        {
            // Each address part goes through cNull.GetNull before binding, while the ids are bound
            // as they stand.
            using (var cmd = _db.GetStoredProcCommand("dbo.ps_recurring_payment_update_address")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, recurringPaymentAddress.RecurringPaymentId);
                _db.AddInParameter(cmd, "@street_address", DbType.String, cNull.GetNull(recurringPaymentAddress.StreetAddress));
                _db.AddInParameter(cmd, "@city", DbType.String, cNull.GetNull(recurringPaymentAddress.City));
                _db.AddInParameter(cmd, "@state", DbType.String, cNull.GetNull(recurringPaymentAddress.State));
                _db.AddInParameter(cmd, "@post_code", DbType.String, cNull.GetNull(recurringPaymentAddress.PostCode));
                _db.AddInParameter(cmd, "@country", DbType.String, cNull.GetNull(recurringPaymentAddress.Country));
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteNonQuery(cmd);
            }
        }

        // Sends the payment type, card Guid, last four, holder name and expiry of one recurring
        // payment together in a single call. A change to any one card field therefore still has to
        // supply all of them, and the method returns the rows-affected count.
        public int RecurringPaymentUpdateCc(IRecurringPaymentCc recurringPaymentCc, int userId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.ps_recurring_payment_update_cc")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, recurringPaymentCc.RecurringPaymentId);
                _db.AddInParameter(cmd, "@ps_payment_type_id", DbType.Int32, recurringPaymentCc.PsPaymentTypeId);
                _db.AddInParameter(cmd, "@cc_identifier", DbType.Guid, recurringPaymentCc.CardIdentifier);
                _db.AddInParameter(cmd, "@cc_last_four", DbType.String, cNull.GetNull(recurringPaymentCc.LastFour));
                _db.AddInParameter(cmd, "card_holder_name", DbType.String, cNull.GetNull(recurringPaymentCc.CardHolderName));
                // For example, month 3 is sent as "03" and month 11 as "11"; the year on the next
                // line is bound as given, with no padding.
                _db.AddInParameter(cmd, "@expiration_mm", DbType.String, recurringPaymentCc.ExpiryMonth.ToString("00")); // Add leading 0 if month < 10
                _db.AddInParameter(cmd, "@expiration_yyyy", DbType.String, recurringPaymentCc.ExpiryYear);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteNonQuery(cmd);
            }
        }

        // Creates a recurring payment and returns its new id from the @ps_recurring_payment_id
        // output parameter, the same parameter name under which the advance, stop and update
        // methods send that id. The school comes from rp.school_id rather than SchoolId.
        public int SaveRecurringPayment(IRecurringPayments rp)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ps_recurring_payment_save")) {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, rp.school_id);
                // Unlike the update methods, these fields are bound straight from rp without going
                // through cNull.GetNull.
                _db.AddInParameter(dbCommand, "@card_holder_name", DbType.String, rp.CardHolderName);
                // A UserId that is null, 0 or negative is treated alike and left off the call; for
                // example, UserId 0 binds nothing while 57 binds 57.
                if (rp.UserId.HasValue && rp.UserId.Value > 0) {
                    _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, rp.UserId.Value);
                }
                _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, rp.StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, rp.EndDate);
                _db.AddInParameter(dbCommand, "@ps_frequency_id", DbType.Int32, rp.FrequencyId);
                _db.AddInParameter(dbCommand, "@ps_payment_type_id", DbType.Int32, rp.PsPaymentTypeId);
                _db.AddInParameter(dbCommand, "@payment_amount", DbType.Decimal, rp.PaymentAmount);
                _db.AddInParameter(dbCommand, "@cc_identifier", DbType.Guid, rp.CardIdentifier);
                _db.AddInParameter(dbCommand, "@fc_ccpe_settings_id", DbType.Int32, rp.GateWaySettingsId);
                // LastFour is turned into a string with ToString() before binding, so it reaches
                // the procedure in its default text form.
                _db.AddInParameter(dbCommand, "@cc_last_four", DbType.String, rp.LastFour.ToString());
                _db.AddInParameter(dbCommand, "@street_address", DbType.String, rp.StreetAddress);
                _db.AddInParameter(dbCommand, "@city", DbType.String, rp.City);
                _db.AddInParameter(dbCommand, "@state", DbType.String, rp.State);
                _db.AddInParameter(dbCommand, "@post_code", DbType.String, rp.PostCode);
                _db.AddInParameter(dbCommand, "@country", DbType.String, rp.Country);
                _db.AddInParameter(dbCommand, "@ps_iin_code", DbType.Int32, rp.IINCode);
                // AppId, TransPk and GatewayIndexId are each added only when they have a value;
                // unlike UserId, a value of 0 here is still sent.
                if (rp.AppId.HasValue) {
                    _db.AddInParameter(dbCommand, "@app_id", DbType.Int32, rp.AppId);
                }
                if (rp.TransPk.HasValue) {
                    _db.AddInParameter(dbCommand, "@trans_pk", DbType.Int32, rp.TransPk);
                }
                if (rp.GatewayIndexId.HasValue) {
                    _db.AddInParameter(dbCommand, "@gateway_index_id", DbType.Int32, rp.GatewayIndexId);
                }        
                // Billing email, billing phone and the yyyymm expiry are added only when not null
                // or empty; otherwise the parameter is left off.
                if (!string.IsNullOrEmpty(rp.BillingEmail)) {
                    _db.AddInParameter(dbCommand, "@billing_email", DbType.String, rp.BillingEmail);
                }
                if (!string.IsNullOrEmpty(rp.BillingPhone)) {
                    _db.AddInParameter(dbCommand, "@billing_phone", DbType.String, rp.BillingPhone);
                }
                if (!string.IsNullOrEmpty(rp.ExpirationYyyyMm)) {
                    _db.AddInParameter(dbCommand, "@expiration_yyyymm", DbType.String, rp.ExpirationYyyyMm);
                }
                // The output parameter is declared with size 4, the byte width of an Int32. Its
                // value exists only after ExecuteNonQuery has run, so it is read last.
                _db.AddOutParameter(dbCommand, "@ps_recurring_payment_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@ps_recurring_payment_id"));
            }
       }

        // Writes one payment-service log row for the current school and returns its new id from
        // the @ps_log_id output parameter. CreditCardTransactionLogSave and
        // CreditCardFailureLogSave send PsLogId under that same parameter name.
        public int SavePaymentServiceLog(IPaymentServiceLog log)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.ps_log_save")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // The recurring payment id, transaction log id, next payment date and card Guid
                // are nullable and bound from .Value only when set. A log row therefore need not
                // refer to a recurring payment or a transaction log.
                if (log.RecurringPaymentId != null) {
                    _db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, log.RecurringPaymentId.Value);
                }
                if (log.TransLogId != null) {
                    _db.AddInParameter(cmd, "@trans_log_id", DbType.Int32, log.TransLogId.Value);
                }
                _db.AddInParameter(cmd, "@payment_amount", DbType.Decimal, log.PaymentAmount);
                if (log.NextPaymentDate != null) {
                    _db.AddInParameter(cmd, "@next_payment_date", DbType.DateTime, log.NextPaymentDate.Value);
                }
                if (log.CCIdentifier != null) {
                    _db.AddInParameter(cmd, "@cc_identifier", DbType.Guid, log.CCIdentifier.Value);
                }
                // Every field from the log type through the recurring frequency is bound on every
                // call straight from log, whatever kind of entry is being written.
                _db.AddInParameter(cmd, "@ps_log_type_id", DbType.Int32, log.LogTypeId);
                _db.AddInParameter(cmd, "@fc_ccpe_settings_id", DbType.Int32, log.FcCcpeSettingId);
                _db.AddInParameter(cmd, "@result_transaction_id", DbType.Guid, log.ResultTransactionId);
                _db.AddInParameter(cmd, "@result_code", DbType.String, log.ResultCode);
                _db.AddInParameter(cmd, "@result_text", DbType.String, log.ResultText);
                _db.AddInParameter(cmd, "@invoking_uri", DbType.String, log.InvokingURI);
                _db.AddInParameter(cmd, "@process_uri", DbType.String, log.ProcessURI);
                _db.AddInParameter(cmd, "@callback_uri", DbType.String, log.CallBackURI);
                _db.AddInParameter(cmd, "@app_id", DbType.Int32, log.AppID);
                _db.AddInParameter(cmd, "@trans_pk", DbType.Int32, log.TransPK);
                _db.AddInParameter(cmd, "@gateway_index_id", DbType.Int32, log.GatewayIndexId);
                _db.AddInParameter(cmd, "@api_request", DbType.String, log.ApiRequest);
                _db.AddInParameter(cmd, "@api_response", DbType.String, log.ApiResponse);
                _db.AddInParameter(cmd, "@recurring_start_date", DbType.DateTime, log.RecurringStartDate);
                _db.AddInParameter(cmd, "@recurring_end_date", DbType.DateTime, log.RecurringEndDate);
                _db.AddInParameter(cmd, "@frequency_id", DbType.Int32, log.RecurringFreq);
                // Holder name, last four, yyyymm expiry, transaction id and token id follow the
                // same rule as in SaveRecurringPayment: a null or empty value leaves the parameter
                // off.
                if (!string.IsNullOrEmpty(log.CardHolderName)) {
                    _db.AddInParameter(cmd, "@card_holder_name", DbType.String, log.CardHolderName);
                }
                if (!string.IsNullOrEmpty(log.LastFour)) {
                    _db.AddInParameter(cmd, "@cc_last_four", DbType.String, log.LastFour);
                }
                if (!string.IsNullOrEmpty(log.ExpirationYyyyMm)) {
                    _db.AddInParameter(cmd, "@expiration_yyyymm", DbType.String, log.ExpirationYyyyMm);
                }
                // @ps_user_id is bound only for a logged-in user id above 0; a null or 0 id leaves
                // it off, because a lifted comparison with null is false.
                if (log.PsLoggedInUserId > 0 && log.PsLoggedInUserId != null) {
                    _db.AddInParameter(cmd, "@ps_user_id", DbType.Int32, log.PsLoggedInUserId);
                }
                if (!string.IsNullOrEmpty(log.TransactionId))
                {
                    _db.AddInParameter(cmd, "@transaction_id", DbType.String, log.TransactionId);
                }
                if (!string.IsNullOrEmpty(log.NmiTokenId))
                {
                    _db.AddInParameter(cmd, "@nmi_token_id", DbType.String, log.NmiTokenId);
                }

                // The cart number Guid is always bound even though it follows the optional fields.
                // The order of the AddInParameter calls does not matter, because stored-procedure
                // parameters are matched by name.
                _db.AddInParameter(cmd, "@cart_number", DbType.Guid, log.CartNumber);

                // As in SaveRecurringPayment, the output id is read back only after
                // ExecuteNonQuery has run.
                _db.AddOutParameter(cmd, "@ps_log_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@ps_log_id"));
            }
        }

        // Opens a reader over log rows for the current school. The Guid token, the string token
        // and typeId are all always sent, so which of the tokens is matched is decided inside the
        // procedure.
        public IDataReader PaymentServiceLogGetDetailByToken(Guid? bbspToken, string nmiTokenId, int typeId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.ps_log_detail_by_token")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@bbsp_token", DbType.Guid, bbspToken);
                _db.AddInParameter(cmd, "@nmi_token_id", DbType.String, nmiTokenId);
                _db.AddInParameter(cmd, "@log_type_id", DbType.Int32, typeId);
                return _db.ExecuteReader(cmd);
            }
        }
    }
}
