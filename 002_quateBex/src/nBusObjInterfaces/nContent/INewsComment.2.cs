/*
 * Declares the get/set shape of a comment on a news item, inheriting IBaseObj, linked by NewsId
 * and carrying poster name, email, comment text, an IP address string and approval state.
 */
using System;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface INewsComment : IBaseObj 
    {
        int Id { get; set; }

        int NewsId { get; set; }

        DateTime PostDate { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        string Email { get; set; }

        int FacbookUserId { get; set; }

        string Comment { get; set; }

        string IPAddress { get; set; }

        bool Approved { get; set; }
        
        /// <summary>
        /// News comment approval type Id
        /// </summary>
        int ApprovalType { get; set; }
    }
}
