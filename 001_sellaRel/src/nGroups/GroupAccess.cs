/*
 * Loads one user's access record for a group from the data layer and turns the pipe-delimited
 * content strings it carries into lists of content values. GroupAccessGet fills the mapped flags
 * and strings, then parses six lists from them: base and current possible content, base and
 * current non-editable content, and viewable content. Each viewable list is made from a
 * possible-content string joined with its non-editable string. GroupAccessCheckSingle returns
 * records filled by column mapping alone, so their parsed lists stay unset.
 */
using System;
using System.Collections.Generic;
using quateBex;
using System.Data;
using clEnum;
using System.Runtime.Serialization;

namespace sellaRel.nGroups
{
    [DataContract()]
    public class GroupAccess : BaseObj
    {
        [DataMember()]
        [DALColumn("has_access")]
        public bool HasAccess { get; set; }

        [DataMember()]
        public int pk { get; set; }

        [DataMember]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DataMember]
        [DALColumn("access_ag_id")]
        public int AccessAgId { get; set; }

        [DataMember]
        [DALColumn("layout_ag_id")]
        public int LayoutAgId { get; set; }

        [DataMember]
        [DALColumn("layout_ag_school_id")]
        public int LayoutAgSchoolId { get; set; }

        [DataMember()]
        [DALColumn("group_name")]
        public string GroupName { get; set; }

        [DataMember()]
        [DALColumn("is_manager")]
        public bool IsManager { get; set; }

        [DataMember]
        [DALColumn("is_owner")]
        public bool IsOwner { get; set; }

        [DataMember]
        [DALColumn("is_member")]
        public bool IsMember { get; set; }

        [DataMember()]
        [DALColumn("is_content_editor")]
        public bool IsContentEditor { get; set; }

        [DataMember()]
        [DALColumn("is_parent_only")]
        public bool IsParentOnly { get; set; }

        [DataMember()]
        [DALColumn("base_possible_content")]
        public string BasePossibleContent { get; set; }

        [DataMember()]
        [DALColumn("base_non_editable_content")]
        public string BaseNonEditableContent { get; set; }

        [DataMember()]
        [DALColumn("possible_content")]
        public string PossibleContent { get; set; }

        [DataMember()]
        [DALColumn("non_editable_content")]
        public string NonEditableContent { get; set; }

        /// <summary>
        /// The parsed lists are read-only from outside. GroupAccessGet is the method in this class
        /// that assigns them, through PopulateContentList.
        /// </summary>
        protected List<cEnum.ContentEnum> possibleContentBase;
        [DataMember()]
        public List<cEnum.ContentEnum> PossibleContentBase
        {
            get { return possibleContentBase; }
            private set { possibleContentBase = value; }
        }

        protected List<cEnum.ContentEnum> possibleContent;
        [DataMember()]
        public List<cEnum.ContentEnum> PossibleContentList
        {
            get { return possibleContent; }
            private set { possibleContent = value; }
        }

        protected List<cEnum.ContentEnum> nonEditableContent;
        [DataMember()]
        public List<cEnum.ContentEnum> NonEditableContentList
        {
            get { return nonEditableContent; }
            private set { nonEditableContent = value; }
        }

        protected List<cEnum.ContentEnum> nonEditableContentBase;
        [DataMember()]
        public List<cEnum.ContentEnum> NonEditableContentBaseList
        {
            get { return nonEditableContentBase; }
            private set { nonEditableContentBase = value; }
        }

        /// <summary>
        /// The viewable lists come from concatenating a possible-content string with its
        /// non-editable string before parsing, so one list holds entries from both strings.
        /// </summary>
        protected List<cEnum.ContentEnum> viewableContentBase;
        [DataMember()]
        public List<cEnum.ContentEnum> ViewableContentBase
        {
            get { return viewableContentBase; }
            private set { viewableContentBase = value; }
        }

        protected List<cEnum.ContentEnum> viewableContent;
        [DataMember()]
        public List<cEnum.ContentEnum> ViewableContent
        {
            get { return viewableContent; }
            private set { viewableContent = value; }
        }

        /// <summary>
        /// Overload without a school year label; it forwards cNull.NullString as the label.
        /// </summary>
        public static GroupAccess GroupAccessGet(int schoolId, int loggedInUser, cEnum.AssociationEnum associationId, int pk)
        {
            return GroupAccessGet(schoolId, loggedInUser, associationId, pk, cNull.NullString);
        }

        public static GroupAccess GroupAccessGet(int schoolId, int loggedInUser, cEnum.AssociationEnum associationId, int pk, string schoolYearLabel)
        {
            // Maps the reader's columns onto a new GroupAccess by DALColumn names. The parsing
            // steps below depend on the four content string fields it sets.
            GroupAccess ga = cCBO.FillType<GroupAccess>(DbProviderFactory.GetDbProvider(schoolId).GroupAccessGet(loggedInUser, (cEnum.AssociationEnum)associationId, pk, schoolYearLabel));

            PopulateContentList(ref ga.possibleContentBase, ga.BasePossibleContent);
            PopulateContentList(ref ga.possibleContent, ga.PossibleContent);
            PopulateContentList(ref ga.nonEditableContentBase, ga.BaseNonEditableContent);
            PopulateContentList(ref ga.nonEditableContent, ga.NonEditableContent);
            PopulateContentList(ref ga.viewableContentBase, ga.BasePossibleContent + ga.BaseNonEditableContent);
            PopulateContentList(ref ga.viewableContent, ga.PossibleContent + ga.NonEditableContent);

            return ga;
        }

        /// <summary>
        /// Returns one GroupAccess per row of the single-section check for this user. Here the
        /// association id is passed as a plain int rather than the enum.
        /// </summary>
        public static List<GroupAccess> GroupAccessCheckSingle(int schoolId, int loggedInUserId, int assocId, int sectionId)
        {
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).GroupAccessCheckSingle(loggedInUserId, assocId, sectionId);
            cList<GroupAccess> returnList = cCBO.FillList<GroupAccess>(dr);

            return returnList;
        }

        /// <summary>
        /// Replaces the target list with a new one and fills it from a pipe-delimited string of
        /// integer codes. Passing the list by ref lets one helper assign any of the six protected
        /// fields. Empty tokens are skipped, so "3|7||" yields two entries, 3 and 7, cast to
        /// ContentEnum. Duplicates are kept in order, and a non-numeric token makes Convert.ToInt32
        /// throw FormatException.
        /// </summary>
        private static void PopulateContentList(ref List<cEnum.ContentEnum> list, string content)
        {
            list = new List<cEnum.ContentEnum>();
            foreach (string s in content.Split(Convert.ToChar("|")))
            {
                if (s.Length > 0)
                {
                    list.Add((cEnum.ContentEnum)Convert.ToInt32(s));
                }
            }

        }
    }
}
