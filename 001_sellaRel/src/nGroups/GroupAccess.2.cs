/*
 * Loads one user's access record for an association and expands its pipe-separated content codes
 * into lists of ContentEnum. GroupAccessGet fills the object's column properties from the
 * provider's reader. PopulateContentList then parses the code strings into six lists: base and
 * current possible content, base and current non-editable content, and two viewable lists built
 * from the joined possible and non-editable strings. The list getters return null until
 * GroupAccessGet has filled them, so objects from GroupAccessCheckSingle carry only the column
 * values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nDbProvider_cMSSql;
using clEnum.cEnum;
using System.Runtime.Serialization;

namespace sellaRel.nGroups
{
    public class GroupAccess : BaseObj
    {
        #region Variables

        /// <summary>
        /// Set only by GroupAccessGet through ref arguments; each call replaces a list rather than
        /// adding to it.
        /// </summary>
        protected List<ContentEnum> possibleContentBase;
        protected List<ContentEnum> possibleContent;
        protected List<ContentEnum> nonEditableContent;
        protected List<ContentEnum> nonEditableContentBase;
        protected List<ContentEnum> viewableContentBase;
        protected List<ContentEnum> viewableContent;

        #endregion

        #region Properties

        [DALColumn("has_access")]
        [DataMember]
        public bool HasAccess { get; set; }

        /// <summary>
        /// pk has no DALColumn attribute and is not set by any method in this class.
        /// </summary>
        public int pk { get; set; }//For ES - Teachers doesn't have "section id".

        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DALColumn("access_ag_id")]
        public int AccessAgId { get; set; }

        [DALColumn("layout_ag_id")]
        public int LayoutAgId { get; set; }

        [DALColumn("layout_ag_school_id")]
        public int LayoutAgSchoolId { get; set; }

        [DALColumn("group_name")]
        public string GroupName { get; set; }

        [DALColumn("is_manager")]
        public bool IsManager { get; set; }

        [DALColumn("is_owner")]
        public bool IsOwner { get; set; }

        [DALColumn("is_member")]
        public bool IsMember { get; set; }

        [DALColumn("is_content_editor")]
        public bool IsContentEditor { get; set; }

        [DALColumn("is_parent_only")]
        public bool IsParentOnly { get; set; }

        [DALColumn("base_possible_content")]
        public string BasePossibleContent { get; set; }

        [DALColumn("base_non_editable_content")]
        public string BaseNonEditableContent { get; set; }

        [DALColumn("possible_content")]
        public string PossibleContent { get; set; }

        [DALColumn("non_editable_content")]
        public string NonEditableContent { get; set; }

        public List<ContentEnum> PossibleContentBase
        {
            get { return this.possibleContentBase; }
        }

        public List<ContentEnum> PossibleContentList
        {
            get { return this.possibleContent; }
        }

        public List<ContentEnum> NonEditableContentList
        {
            get { return this.nonEditableContent; }
        }

        public List<ContentEnum> NonEditableContentBaseList
        {
            get { return this.nonEditableContentBase; }
        }

        public List<ContentEnum> ViewableContentBase
        {
            get { return this.viewableContentBase; }
        }

        public List<ContentEnum> ViewableContent
        {
            get { return this.viewableContent; }
        }

        #endregion

        #region Public Static Functions

        /// <summary>
        /// Fills in the contents of a GroupAccess object
        /// </summary>
        public static GroupAccess GroupAccessGet(int schoolId, int loggedInUser, AssociationEnum associationId, int pk)
        {
            // Passes cNull.NullString as the school year label.
            return GroupAccessGet(schoolId, loggedInUser, associationId, pk, cNull.NullString);
        }

        public static GroupAccess GroupAccessGet(int schoolId, int loggedInUser, AssociationEnum associationId, int pk, string schoolYearLabel)
        {
            IDbDataProviderForGroups dbProvider = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader reader = dbProvider.GroupAccessGet(loggedInUser, associationId, pk, schoolYearLabel);
            GroupAccess groupAccess = cCBO.FillType<GroupAccess>(reader);
            
            #region Populate Contents - Pull out the individual enum values from the strings

            // Each call splits one string property, and Split on a null string throws
            // NullReferenceException. Every content column read here must therefore hold at least
            // an empty string.
            PopulateContentList(ref groupAccess.possibleContentBase, groupAccess.BasePossibleContent);
            PopulateContentList(ref groupAccess.possibleContent, groupAccess.PossibleContent);

            PopulateContentList(ref groupAccess.nonEditableContentBase, groupAccess.BaseNonEditableContent);
            PopulateContentList(ref groupAccess.nonEditableContent, groupAccess.NonEditableContent);

            // The joined string keeps codes apart only if the first part ends with a pipe or
            // either part is empty. For example, "1|2|" + "3|" gives 1, 2 and 3, while "1|2" + "3"
            // gives 1 and 23.
            PopulateContentList(ref groupAccess.viewableContentBase, groupAccess.BasePossibleContent + groupAccess.BaseNonEditableContent);
            PopulateContentList(ref groupAccess.viewableContent, groupAccess.PossibleContent + groupAccess.NonEditableContent);

            #endregion


            return groupAccess;
        }

        public static List<GroupAccess> GroupAccessCheckSingle(int schoolId, int loggedInUserId, int assocId, int sectionId)
        {
            IDbDataProviderForGroups dbProvider = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader reader = dbProvider.GroupAccessCheckSingle(loggedInUserId, assocId, sectionId);
            // Unlike GroupAccessGet, this leaves all six content lists unset.
            cList<GroupAccess> access = cCBO.FillList<GroupAccess>(reader);

            return access;
        }


        #endregion

        /// <summary>
        /// Pull out the individual enum values from the strings
        /// </summary>
        private static void PopulateContentList(ref List<ContentEnum> list, string content)
        {
            // Parses a pipe-separated string of integers: "4|7||12" gives 4, 7 and 12. Empty
            // pieces from doubled or trailing pipes are skipped, and the list is always a new
            // instance.
            list = new List<ContentEnum>();
            string[] contentSplit;
            contentSplit = content.Split(Convert.ToChar("|"));
            foreach (string contentEnum in contentSplit)
            {
                if (contentEnum.Length > 0)
                {
                    // Convert.ToInt32 throws FormatException on non-numeric text. A number with no
                    // matching ContentEnum member is still cast and kept.
                    list.Add((ContentEnum)Convert.ToInt32(contentEnum));
                }
            }
        }
    }
}
