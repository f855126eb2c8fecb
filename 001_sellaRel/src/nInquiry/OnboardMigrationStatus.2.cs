/*
 * Reads the state of a school's onboarding migration of inquiry forms and data, and starts its two
 * steps. MigrationStatusGet maps a single provider row into flags, dates, user ids and a status
 * code that show what has been imported or migrated and what may run next. ImportForms and
 * MigrateData each log the action and then ask the provider to carry out their step for the acting
 * user.
 */
namespace sellaRel.nInquiry
{
    using quateBex;
    using clEnum;
    using System;
    using System.Runtime.Serialization;

    public class OnboardMigrationStatus : BaseObj
    {
        [DataMember, DALColumn("has_podium_forms")]
        public bool HasPodiumForms { get; set; }

        [DataMember, DALColumn("has_podium_data")]
        public bool HasPodiumData { get; set; }

        [DataMember, DALColumn("has_unhandled_requests")]
        public bool HasUnhandledRequests { get; set; }

        [DataMember, DALColumn("import_date")]
        public DateTime? FormImportDate { get; set; }

        [DataMember, DALColumn("import_user_id")]
        public int? FormImportUserId { get; set; }

        [DataMember, DALColumn("can_import_forms")]
        public bool CanImportForms { get; set; }

        [DataMember, DALColumn("can_migrate_requests")]
        public bool CanMigrateRequests { get; set; }

        [DALColumn("migrate_date"), DataMember]
        public DateTime? DataMigrateDate { get; set; }

        [DataMember, DALColumn("migrate_user_id")]
        public int? DataMigrateUserId { get; set; }

        [DataMember, DALColumn("show_migration")]
        public bool ShowMigration { get; set; }

        [DataMember, DALColumn("migrate_status")]
        public int MigrateStatusId { get; set; }

        [DataMember, DALColumn("status_description")]
        public string MigrateStatusDescription { get; set; }

        /// <summary>
        /// FillType maps one result row; the school picks the provider, and the user id is passed
        /// to the status query.
        /// </summary>
        public static OnboardMigrationStatus MigrationStatusGet(int schoolId, int loggedInUserId)
        {
            return cCBO.FillType<OnboardMigrationStatus>(DbProviderFactory.GetDbProvider(schoolId).OnboardInquiryMigrationStatusGet(loggedInUserId));
        }

        /// <summary>
        /// reImport is passed through unchanged, including null, so its meaning is left to the
        /// provider.
        /// </summary>
        public static void ImportForms(int schoolId, int loggedInUserId, bool? reImport)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "OnboardMigrationStatus.ImportForms", cEnum.ActionType.Error);
            DbProviderFactory.GetDbProvider(schoolId).OnboardInquiryFormImport(loggedInUserId, reImport);
        }

        public static void MigrateData(int schoolId, int loggedInUserId)
        {
            // Logging happens first, so the action is recorded even if the provider call then
            // throws.
            cLogger.LogBLAction(schoolId, loggedInUserId, "OnboardMigrationStatus.MigrateData", cEnum.ActionType.Error);
            DbProviderFactory.GetDbProvider(schoolId).OnboardInquiryDataMigrate(loggedInUserId);
        }
    }
}
