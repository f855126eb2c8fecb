/*
 * Exposes enrollment contract operations that each get the school's data provider and hand the
 * work to it: generating contracts for an application form, recording that a contract was
 * accepted, and copying a contract form. Only the copy has several steps. It first creates the new
 * form record, then asks the online-application provider which attachment files go from the old
 * form to the new one, and copies each file.
 */
using System.Runtime.Serialization;
using System.Web;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using System.Resources;
using sellaRel.nOnlineApplication;
namespace sellaRel.nEnrollmentContract
{
    [DataContract]
    public class EnrollmentContract : sellaRel.nOnlineApplication.ApplicationForm
    {

        public static void GenerateContracts(int schoolId, int loggedInUserId, int applicationFormId, int? userId)
        {
            IDbDataProviderForEnrollmentContract d = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForEnrollmentContract;
            d.GenerateEnrollmentContracts(applicationFormId, userId, loggedInUserId);
        }

        public static void ContractAccept(int schoolId, int loggedInUserId, int keyId)
        {
            IDbDataProviderForEnrollmentContract d = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForEnrollmentContract;
            d.ContractRenderAccept(keyId, loggedInUserId);
        }

        public int ContractFormCopy(int schoolId, int loggedInUserId)
        {
            IDbDataProviderForEnrollmentContract d = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForEnrollmentContract;
            // ApplicationFormId and ContractTypeId are read with .Value, so both must be set on
            // this instance before calling, or the call throws before anything is copied.
            int new_form_id = d.ContractFormCopy(this.ApplicationFormId.Value, this.Name, this.ContractTypeId.Value, this.SchoolYear, loggedInUserId);
            IDbDataProviderForOnlineApplication d1 = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForOnlineApplication;
            // The attachment lookup needs the new form id, so it must run after the form copy.
            // Each row pairs an old_attachment path with the el_attachment path it should be
            // copied to.
            System.Data.DataSet d2 = d1.ApplicationAttachmentsGet(this.ApplicationFormId.Value, new_form_id);
            foreach (System.Data.DataRow dr in d2.Tables[0].Rows)
            {
                string oldfile = (string)dr["old_attachment"]; string newfile = (string)dr["el_attachment"];
                sellaRel.nOnlineForm.OnlineForm.CopyFile(oldfile, newfile, schoolId, this.ApplicationFormId.Value, new_form_id, 2);  
            }
            return new_form_id;
        }


    }
}
