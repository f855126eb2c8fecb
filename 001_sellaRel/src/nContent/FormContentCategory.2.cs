/*
 * Lists form content categories for one school, mapping result columns onto a GroupItem subclass
 * through DALColumn attributes for DataContract serialization. Its only operation logs a read
 * action, asks the school's provider for a filtered page of rows and fills one object per row with
 * cCBO.
 */
#region "Imports"

using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using clEnum;

#endregion

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class FormContentCategory : nCommon.GroupItem, IFormContentCategory
    {
        /// <summary>
        /// The inherited id is bound to the form_id column here, and the name to short_description
        /// below, while both keep the contract names GroupId and GroupName.
        /// </summary>
        [DataMember(Name = "GroupId")]
        [DALColumn("form_id")]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        [DataMember(Name = "GroupName")]
        [DALColumn("short_description")]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        [DataMember]
        [DALColumn("form_intro")]
        public string FormIntro { get; set; }

        /// <summary>
        /// This column is nullable, so a row with no notification type leaves the property null
        /// rather than 0.
        /// </summary>
        [DataMember]
        [DALColumn("inquiryform_notification_type_id")]
        public int? InquiryFormNotificationTypeId { get; set; }

        [DataMember]
        [DALColumn("mult_sub_private")]
        public int MultSubPrivate { get; set; }

        [DataMember]
        [DALColumn("mult_sub_public")]
        public int MultSubPublic { get; set; }

        [DataMember]
        [DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        [DataMember]
        [DALColumn("used_in")]
        public int UsedIn { get; set; }

        [DataMember]
        [DALColumn("public_group_ind")]
        public bool PublicGroupInd { get; set; }

        /// <summary>
        /// IsPublic is a short here, so the is_public column must fit a 16-bit value.
        /// </summary>
        [DataMember]
        [DALColumn("is_public")]
        public short IsPublic { get; set; }

        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DataMember]
        [DALColumn("total_rows")]
        public int TotalRows { get; set; }

        /// <summary>
        /// search, rowsPerPage and pageNumber go to the provider unchanged; MaxPageNum and
        /// TotalRows then come back on every row of the page.
        /// </summary>
        public static List<FormContentCategory> FormContentCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "FormContentCategory.FormContentCategoryList", cEnum.ActionType.Read);
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).FormContentCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            var x = cCBO.FillList<FormContentCategory>(dr);
            return x;
        }
    }
}
