/*
 * Reports and starts the move of a school's old admissions forms and request-for-info data.
 * MigrationStatusGet maps the provider's status result into one object whose flags and audit
 * fields describe what exists and what may be done. ImportForms and MigrateData each start one
 * step through the provider for the logged-in user. ImportForms also turns a database truncation
 * failure into a coded business exception.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nInquiry
{
    /// <summary>
    /// Onboard Migration Status
    /// </summary>    
    [DataContract]
    public class OnboardMigrationStatus : BaseObj
    {
        #region Properties

        [DataMember]
        [DALColumn("has_podium_forms")]
        public bool HasPodiumForms { get; set; }

        [DataMember]
        [DALColumn("has_podium_data")]
        public bool HasPodiumData { get; set; }

        [DataMember]
        [DALColumn("has_unhandled_requests")]
        public bool HasUnhandledRequests { get; set; }

        [DataMember]
        [DALColumn("show_migration")]
        public bool ShowMigration { get; set; }

        [DataMember]
        [DALColumn("can_import_forms")]
        public bool CanImportForms { get; set; }

        [DataMember]
        [DALColumn("can_migrate_requests")]
        public bool CanMigrateRequests { get; set; }

        /// <summary>
        /// Holds the provider's status number; its text is carried in MigrateStatusDescription.
        /// </summary>
        [DataMember]
        [DALColumn("migrate_status")]
        public int MigrateStatusId { get; set; }

        [DataMember]
        [DALColumn("status_description")]

        public string MigrateStatusDescription { get; set; }

        /// <summary>
        /// This field and the other import and migrate audit fields are nullable, so a missing
        /// value maps to null instead of a default.
        /// </summary>
        [DataMember]
        [DALColumn("import_user_id")]
        public int? FormImportUserId { get; set; }

        [DataMember]
        [DALColumn("import_date")]
        public DateTime? FormImportDate { get; set; }

        [DataMember]
        [DALColumn("migrate_user_id")]
        public int? DataMigrateUserId { get; set; }

        [DataMember]
        [DALColumn("migrate_date")]
        public DateTime? DataMigrateDate { get; set; }

        #endregion


        #region Methods

        /// <summary>
        /// Get Onboard Migration Status
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static OnboardMigrationStatus MigrationStatusGet(int schoolId, int loggedInUserId)
        {
            // cCBO.FillType maps the provider's result to a single OnboardMigrationStatus.
            OnboardMigrationStatus ret = cCBO.FillType<OnboardMigrationStatus>(((IDbDataProviderForInquiry)DbProviderFactory.GetDbProvider(schoolId)).OnboardInquiryMigrationStatusGet(loggedInUserId));
            return ret;
        }

        /// <summary>
        /// Import forms
        /// If "reImport" is set to true, re-import forms even they are already imported.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        public static void ImportForms(int schoolId, int loggedInUserId, bool? reImport)
        {
            // reImport is passed to the provider unchanged, including null.
            try
            {
                ((IDbDataProviderForInquiry)DbProviderFactory.GetDbProvider(schoolId)).OnboardInquiryFormImport(loggedInUserId, reImport);
            }
            catch (Exception ex)
            {
                // The failure is recognised only by a substring match on the exception message, so
                // any other wording falls through to the rethrow.
                if (ex.Message.Contains("String or binary data would be truncated."))
                {
                    // The new exception carries the STRING_DATA_TRUNCATED_EXCEPTION code so
                    // callers can tell this case apart. The original exception is not attached to
                    // it.
                    throw new nBlExceptions.cBLException("String or binary data would be truncated.", nBlExceptions.ExceptionCode.STRING_DATA_TRUNCATED_EXCEPTION);
                }
                else
                {
                    // A bare throw keeps the original exception and its stack trace for every
                    // other error.
                    throw;
                }
            }
        }


        /// <summary>
        /// Migrate "Request for Info" data
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        public static void MigrateData(int schoolId, int loggedInUserId)
        {
            ((IDbDataProviderForInquiry)DbProviderFactory.GetDbProvider(schoolId)).OnboardInquiryDataMigrate(loggedInUserId);
        }
        #endregion
    }
}
