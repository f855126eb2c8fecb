/*
 * Connects a submitted online form's data to the school's form data provider. It can export a
 * form's data as a DataTable, and it can unsubmit, delete or apply a medical-form override to one
 * submission. The instance methods pass the whole object to the provider and return
 * ApplicationDataId, so school_id and ApplicationDataId must both be set or Value throws.
 */
namespace sellaRel.nOnlineForm
{
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using quateBex;
    using quateBex.nDalInterfaces;

    [DataContract(Namespace = "")]
    public class OnlineFormData : BaseObj, quateBex.nBusObjInterfaces.nOnlineForm.IOnlineFormData
    {
        [DALColumn("oa_application_id")]
        [DataMember]
        public int? ApplicationDataId { get; set; }

        /// <summary>
        /// Gets the online form export data.
        /// </summary>
        /// <param name="schoolId">The school identifier.</param>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="onlineFormId">The online form identifier.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public static DataTable ExportGet(int schoolId, int loggedInUserId, int onlineFormId)
        {
            // The reader is disposed by the using block, but the filled DataTable is returned
            // undisposed and belongs to the caller. CA2000 is suppressed for that table.
            DataTable dtResult = new DataTable();
            using (IDataReader reader = ((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId)).OnlineFormExportGet(loggedInUserId, onlineFormId))
            {
                dtResult.Load(reader);
            }

            return dtResult;
        }

        /// <summary>
        /// Returns the id the object already held, not a value from the provider.
        /// </summary>
        public int Unsubmit()
        {
            int schoolId = this.school_id.Value;
            ((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId)).OnlineFormUnsubmit(this);
            return this.ApplicationDataId.Value;
        }

        /// <summary>
        /// Deletes the specified logged in user id.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <returns></returns>
        protected override int DeleteObject(int loggedInUserId)
        {
            int schoolId = this.school_id.Value;
            ((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId)).OnlineFormDataDelete(this);
            return this.ApplicationDataId.Value;
        }
        /// <summary>
        /// Applies the medical form override for this form data.
        /// </summary>
        /// <returns></returns>
        public int MedicalOverride()
        {
            int schoolId = this.school_id.Value;
            ((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId)).MedicalFormOverride(this);
            return this.ApplicationDataId.Value;
        }
    }
}
