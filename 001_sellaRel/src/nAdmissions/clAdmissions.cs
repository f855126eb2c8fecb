/*
 * Maps a prospective student's interest ratings and the visit types from data rows into objects,
 * and saves the interests back in bulk. ProspectInterestGet fills UserInterest objects from the
 * admissions provider for one user. ProspectInterestSave turns the shown interests into one XML
 * string and hands it to the provider in a single call. Interest is exposed through an interface
 * and carried for JSON through a concretely typed private property.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.Serialization;
using clEnum;

/* quateBex abbreviations:
 * op, OP - One Parameter
 * pv, PV - Parameter Value
 * dk, DK - Data Key
 * no,NO  -  Number of Objects
 */

namespace sellaRel.nAdmissions
{
	#region UserInterest
	/// <summary>
	/// 
	/// </summary>
	[System.Runtime.Serialization.KnownType(typeof(Interest))]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class UserInterest : BaseObj, IUserInterest
	{
		#region Properties
		/// <summary>
		/// 
		/// </summary>
		[DALColumn("sort_order")]
		[System.Runtime.Serialization.DataMember()]
		public int? SortOrder { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DALColumn("confirmed")]
		[System.Runtime.Serialization.DataMember()]
		public bool Confirmed { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[System.Runtime.Serialization.DataMember()]
		[DALColumn("critical_rating")]
		public int? CriticalRating { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[System.Runtime.Serialization.DataMember()]
		[DALColumn("adept_rating")]
		public int? AdeptRating { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[System.Runtime.Serialization.DataMember()]
		[DALColumn("contact_advisor_ind")]
		public bool? ContactAdvisorInd { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[System.Runtime.Serialization.DataMember()]
		[DALColumn("comment_school")]
		public string CommentSchool { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[System.Runtime.Serialization.DataMember()]
		[DALColumn("comment_candidate")]
		public string CommentCandidate { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[JsonIgnore]
		[DALSubInfo(typeof(Interest))]
		[System.Runtime.Serialization.DataMember()]
		public IInterest Interest { get; set; }

		/// <summary>
		/// JSON form of Interest, bound to the concrete Interest type
		/// </summary>
		[JsonProperty("Interest")]
		private Interest InterestJson
		{
			// Returns null when Interest holds some other IInterest implementation, so JSON then
			// writes null for it. The setter stores the concrete Interest that Json.NET creates;
			// the interface-typed public property is ignored by JSON because an interface cannot
			// be instantiated directly.
			get { return Interest as Interest; }
			set { Interest = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		[DALColumn("category_id")]
		[DALColumn("interest_category_id")]
		[System.Runtime.Serialization.DataMember()]
		public int CategoryId { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DALColumn("category")]
		[System.Runtime.Serialization.DataMember()]
		[DALColumn("short_description")]
		public string CategoryName { get; set; }

		#region Methods
		/// <summary>
		/// 
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="loggedInUserId"></param>
		/// <param name="userId"></param>
		/// <returns></returns>
		public static List<UserInterest> ProspectInterestGet(int schoolId, int loggedInUserId, int userId)
		{
			// Looks up the provider for the school, casts it to the admissions interface and fills
			// one UserInterest per returned row for userId.
			return cCBO.FillList<UserInterest>(((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectInterestGet(userId));
			
        }

		/// <summary>
		/// bulk save for interests
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="loggedInUserId"></param>
		/// <param name="masterUserId"></param>
		/// <param name="userId"></param>
		/// <param name="interestList"></param>
		public static void ProspectInterestSave(int schoolId, int loggedInUserId, int masterUserId, int userId, List<UserInterest> interestList)

		{
			// An empty list sends nothing to the provider. A non-empty list whose interests are
			// all unshown still sends an empty interest root.
			if (interestList.Count > 0)
			{
				// make xml 
				XElement interestRoot = new XElement("interest");
				XElement interestElement;
				// Every list item must carry a non-null Interest, because InterestShown is read
				// before anything else is written.
				foreach (UserInterest userInterest in interestList)
				{
					// only send selected interests
					if (userInterest.Interest.InterestShown)
					{
						// Each shown interest becomes one i element: iid 12, confirmed, critical
						// rating 3 and no adept rating give iid="12" confirmed="1"
						// critical_rating="3" contact_advisor_ind="0", plus any comments.
						interestElement = new XElement("i");
						// Invariant culture keeps the id as plain digits whatever the thread
						// culture is.
						interestElement.SetAttributeValue("iid", userInterest.Interest.InterestId.ToString(CultureInfo.InvariantCulture));
						interestElement.SetAttributeValue("confirmed", userInterest.Confirmed ? "1" : "0");
						// Ratings are written only when set, so a null rating leaves the attribute
						// off instead of writing an empty value.
						if (userInterest.CriticalRating != null)
							interestElement.SetAttributeValue("critical_rating", userInterest.CriticalRating.Value.ToString(CultureInfo.InvariantCulture));

						if (userInterest.AdeptRating != null)
							interestElement.SetAttributeValue("adept_rating", userInterest.AdeptRating.Value.ToString(CultureInfo.InvariantCulture));

						// A null advisor flag is sent as 0, the same as false.
						interestElement.SetAttributeValue("contact_advisor_ind", (userInterest.ContactAdvisorInd != null && userInterest.ContactAdvisorInd.Value) ? "1" : "0");
						// SetAttributeValue with a null value adds no attribute, so missing
						// comments are simply absent from the element.
						interestElement.SetAttributeValue("comment_school", userInterest.CommentSchool);
						interestElement.SetAttributeValue("comment_candidate", userInterest.CommentCandidate);
						interestRoot.Add(interestElement);
					}
				}
				((IDbDataProviderForAdmissions)(DbProviderFactory.GetDbProvider(schoolId))).ProspectInterestSave(userId, interestRoot.ToString(), loggedInUserId, masterUserId);
			}
			
		}



		#endregion Methods
		#endregion Properties

	    // Members that only cBLLAdmissions.cs had (that copy stays out of the build).
        public static void ProspectInterestSave(int schoolId, int loggedInUserId, int userId, List<UserInterest> interestList)
        {
            if (interestList.Count <= 0)
            {
                return;
            }

            var interestElement = new XElement("interest");
            XElement iElement;

            foreach (var element in interestList)
            {
                if (element.Interest.InterestShown)
                {
                    iElement = new XElement("i");
                    iElement.SetAttributeValue("iid", element.Interest.InterestId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    iElement.SetAttributeValue("confirmed", element.Confirmed ? "1" : "0");
                    if (element.CriticalRating.HasValue) iElement.SetAttributeValue("critical_rating", element.CriticalRating.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    if (element.AdeptRating.HasValue) iElement.SetAttributeValue("adept_rating", element.AdeptRating.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    iElement.SetAttributeValue("contact_advisor_ind", (element.ContactAdvisorInd.HasValue && element.ContactAdvisorInd.Value) ? "1" : "0");
                    iElement.SetAttributeValue("comment_school", element.CommentSchool);
                    iElement.SetAttributeValue("comment_candidate", element.CommentCandidate);
                    interestElement.Add(iElement);
                }
            }

            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectInterestSave", cEnum.ActionType.Admins);
            ((quateBex.nDalInterfaces.IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectInterestSave(userId, interestElement.ToString(), loggedInUserId);
        }
	}
	#endregion UserInterest

	#region VisitType
	/// <summary>
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
    public class VisitType : BaseObj, IVisitType
    {
		#region Properties
		/// <summary>
		/// 
		/// </summary>
		[System.Runtime.Serialization.DataMember()]
		[DALColumn("si_adm_prospect_visit_type_id")]
		public int VisitTypeId { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DALColumn("short_description")]
		[System.Runtime.Serialization.DataMember()]
		public string VisitTypeName { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[System.Runtime.Serialization.DataMember()]
		[DALColumn("sort_order")]
		public int SortOrder { get; set; }
		#endregion Properties

    }
	#endregion VisitType
}
