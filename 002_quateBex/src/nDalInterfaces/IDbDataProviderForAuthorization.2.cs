/*
 * Groups the calls used to check credentials and tokens: a role check from four strings, vendor
 * lookups, and a save-and-validate pair for authentication tokens.
 */
#region Namespace/USING directives
using System;
using System.Data;
using clEnum.nEnum;
using clEnum.cEnum;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForAuthorization {
        #region Authorization

        IDataReader ValidateUserByRole(string product_key, string school_name, string user_name, string password);
        IDataReader VendorAuthorizationGet(int pVendorId);
        
        int GetVendorId(String pProductAuthnKey);

        /// <summary>
        /// The logOut flag and an authenticationTokenId both go into this one save call, which
        /// returns nothing.
        /// </summary>
        void AuthenticationTokenSave(int userId, string token, string ipAddress, bool logOut, IntgVendor vendor, int masterUserId, int authenticationTokenId);
        IDataReader AuthenticationTokenValidate(string token);
        #endregion
	}
}
