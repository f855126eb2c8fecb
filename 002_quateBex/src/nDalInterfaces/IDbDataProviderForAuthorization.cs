/*
 * Declares sign-in, vendor and token calls plus boolean viewing checks. ValidateUserByRole and
 * AuthenticationTokenValidate return readers, while GetVendorId maps a key string to an int.
 */
using System.Data;
using clEnum;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAuthorization
    {
        IDataReader ValidateUserByRole(string product_key, string school_name, string user_name, string password);
        IDataReader VendorAuthorizationGet(int pVendorId);
        int GetVendorId(string pProductAuthnKey);

        void AuthenticationTokenSave(int userId, string token, string ipAddress, bool logOut, cEnum.IntgVendor vendor, int masterUserId, int authenticationTokenId);
        IDataReader AuthenticationTokenValidate(string token);

        bool TeacherViewingStudent(int ViewerID, int ShowID);
        bool ShowUserAssignments(int ShowID);
        bool ShowPersonaAssignments(int ShowID, int userId);
        /// <summary>
        /// bViewingCandidate is passed by ref, so the implementation can hand back a second result
        /// besides the bool it returns.
        /// </summary>
        bool ShowUserAdmissions(int ViewerID, int ShowID, ref bool bViewingCandidate);
        bool ShowSchedule(int ViewerID, int ShowID);
        bool UserViewingStudent(int userId);
        bool AdvisorViewingStudentCourseRequests(int ViewerID, int ShowID);
    }
}
