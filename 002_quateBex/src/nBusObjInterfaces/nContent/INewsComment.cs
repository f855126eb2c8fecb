/*
 * Describes one comment on a news item: its id, the news id it belongs to, post time, commenter
 * name and email, a Facebook user id, the text, an IP address, and approval state.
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
		/// ApprovalType is an int that sits beside the Approved flag.
		/// </summary>
		int ApprovalType { get; set; }
	}
}
