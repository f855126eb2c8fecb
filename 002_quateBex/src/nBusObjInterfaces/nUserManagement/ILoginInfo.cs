/*
 * Login account details for one user: password with type and change date, user name, denial date,
 * type and denying user, creator, email and bad-email value, name and last login.
 */
using System;

namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface ILoginInfo : IBaseObj
    {
        int UserId { get; set; }
        string Password { get; set; }
        int PasswordType { get; set; }
        DateTime PasswordChanged { get; set; }
        string UserName { get; set; }
        DateTime DenyDate { get; set; }
        string DenyType { get; set; }
        string DenyByUser { get; set; }
        string CreatedByUser { get; set; }
        string Email { get; set; }
        string EmailBad { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        DateTime LastLoginDate { get; set; }
    }
}
