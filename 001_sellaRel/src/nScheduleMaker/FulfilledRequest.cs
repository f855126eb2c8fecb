/*
 * Carries one student's row for a schedule-maker section request and saves an add or a drop for
 * that student. UpdateObject logs the action, builds a one-member XML document from UserId,
 * Fulfilled, AddDropDate and DropType, and passes it with SectionId to the schedule-maker data
 * provider. Of the DALColumn-tagged properties, only UserId, SectionId and Fulfilled reach that
 * save.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Linq;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nScheduleMaker
{
    public class FulfilledRequest : BaseObj
    {
        [DALColumn("student_user_id")]
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("block_id")]
        public int? BlockId { get; set; }

        [DALColumn("section_id")]
        [DataMember]
        public int SectionId { get; set; }

        [DALColumn("offering_id")]
        [DataMember]
        public int OfferingId { get; set; }

        [DALColumn("request_course_title")]
        [DataMember]
        public string CourseTitle { get; set; }

        [DataMember]
        [DALColumn("fulfilled")]
        public bool Fulfilled { get; set; }

        [DataMember]
        [DALColumn("has_grades")]
        public bool HasGrades { get; set; }

        [DataMember]
        [DALColumn("room_number")]
        public string RoomNumber { get; set; }

        [DALColumn("building_name")]
        [DataMember]
        public string BuildingName { get; set; }

        [DALColumn("teacher_lastname")]
        [DataMember]
        public string TeacherLastname { get; set; }

        [DALColumn("required_ind")]
        [DataMember]
        public bool RequiredInd { get; set; }

        [DALColumn("preference_order")]
        [DataMember]
        public int? PreferenceOrder { get; set; }

        /// <summary>
        /// Has no DALColumn tag. UpdateObject writes it as drop_date or enroll_date using
        /// ToShortDateString, whose format follows the current culture.
        /// </summary>
        [DataMember]
        public DateTime AddDropDate { get; set; }

        [DataMember]
        public int DropType { get; set; }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "FulfilledRequest.UpdateObject", cEnum.ActionType.Update);
            var membersXML = new XElement("members");
            var memberXML = new XElement("member");
            memberXML.SetAttributeValue("user_id", UserId);
            // Fulfilled also serves as the delete flag and is written as "true" or "false".
            // Example: UserId 42, Fulfilled true and DropType 2 give <member user_id="42"
            // delete_ind="true" drop_date="..." drop_type="2" />.
            memberXML.SetAttributeValue("delete_ind", this.Fulfilled);

            if (this.Fulfilled)
            {
                memberXML.SetAttributeValue("drop_date", AddDropDate.ToShortDateString());
                memberXML.SetAttributeValue("drop_type", DropType);
            }
            else
            {
                // An unfulfilled request is saved as an enrollment, and DropType is left out.
                memberXML.SetAttributeValue("enroll_date", AddDropDate.ToShortDateString());
            }

            membersXML.Add(memberXML);

            var dp = (IDbDataProviderForScheduleMaker)DbProviderFactory.GetDbProvider((int)school_id);

            dp.ScheduleMakerFulfilledRequestByBlockSave(SectionId, loggedInUserId, membersXML.ToString());

            // Returns the section id the member was saved under, not a new key.
            return SectionId;
        }
    }
}
