/*
 * Logs each enrollment contract action, then hands the work to the data provider for the given
 * schoolId. The two static methods just forward their arguments: one generates contracts for an
 * application form and an optional user, the other accepts a contract by key. ContractFormCopy
 * uses the current form's own fields to copy it through the provider, then copies each attachment
 * row returned for the new copy.
 */
using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nOnlineApplication;

namespace sellaRel.nEnrollmentContract
{
    public class EnrollmentContract: ApplicationForm
    {
        public static void GenerateContracts(int schoolId, int loggedInUserId, int applicationFormId, int? userId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EnrollmentContract.GenerateContracts", cEnum.ActionType.BLInsertUpdateDelete);
            IDbDataProviderForEnrollmentContract db = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            db.GenerateEnrollmentContracts(applicationFormId, userId, loggedInUserId);
        }

        public static void ContractAccept(int schoolId, int loggedInUserId, int keyId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EnrollmentContract.ContractAccept", cEnum.ActionType.BLInsertUpdateDelete);
            IDbDataProviderForEnrollmentContract db = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            db.ContractRenderAccept(keyId, loggedInUserId);
        }

        public int ContractFormCopy(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EnrollmentContract.ContractFormCopy", cEnum.ActionType.BLInsertUpdateDelete);
            IDbDataProviderForEnrollmentContract db = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            // ApplicationFormId and ContractTypeId must be set, since Value on a null nullable
            // throws InvalidOperationException before anything is copied. The returned id drives
            // the attachment lookup and is also the method's result.
            int restuls = db.ContractFormCopy(this.ApplicationFormId.Value, this.Name, this.ContractTypeId.Value, this.SchoolYear);

            //copy the attachment as well into the designate directory with filename.
            IDbDataProviderForOnlineApplication dbo = (IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId);
            System.Data.DataSet ds = dbo.ApplicationAttachmentsGet(schoolId, this.ApplicationFormId.Value, restuls);

            // Only the first table is read, and a DBNull in either path column makes the string
            // cast throw.
            foreach (System.Data.DataRow row in ds.Tables[0].Rows)
            {
                string fromFilePath = (string)row["old_attachment"];
                string toFilePath = (string)row["el_attachment"];

                CopyFile(fromFilePath, toFilePath, schoolId, this.ApplicationFormId.Value, restuls);
            }
            return restuls;
        }
    }
}
