/*
 * Pairs a ContentEnum with an AssociationEnum and turns the pair into a display name. ContentName
 * maps known content values to fixed labels and falls back to the enum's own name for any other
 * value.
 */
using System;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
using quateBex.nDbProvider_cMSSql;

namespace sellaRel.nGroups
{
    public class GroupContent : BaseObj
    {
        #region Variables

        private ContentEnum _content;
        private AssociationEnum _association;

        #endregion

        #region Properties

        public ContentEnum Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public AssociationEnum Association
        {
            get { return _association; }
            set { _association = value; }
        }

        public string ContentName
        {
            get
            {
                switch (Content)
                {
                    // Only this case depends on Association: a section gets "News/Highlights", and
                    // every other association gets "News".
                    case ContentEnum.School_News: return (Association == AssociationEnum.Section) ? "News/Highlights" : "News";
                    case ContentEnum.School_Announcements: return "Announcements";
                    case ContentEnum.School_Photos: return "Photos";
                    case ContentEnum.Section_Roster: return "Roster";
                    case ContentEnum.Section_Gradebook: return "Grade Book";
                    case ContentEnum.Section_ClassNotes: return "Class Notes";
                    case ContentEnum.Section_Assignments: return "Assignments";
                    case ContentEnum.Section_ClassLetters: return "Class Letters";
                    case ContentEnum.Section_MessageBoard: return "Message Board";
                    case ContentEnum.Section_Teachers: return "Teachers";
                    case ContentEnum.Section_Media_External: return "External Video";
                    case ContentEnum.Group_Members: return "Members";
                    case ContentEnum.Group_Classmates: return "Classmates";
                    case ContentEnum.Group_ClassGiving: return "Class Giving";
                    case ContentEnum.Group_FactsAndFigures: return "Facts and Figures";
                    // Fallback example: a member named School_Lunch_Menu becomes "Lunch Menu".
                    // "School_" is removed anywhere in the name, then every underscore becomes a
                    // space. A value with no named member yields its number as text.
                    default: return this.Content.ToString().Replace("School_", "").Replace("_", " ");
                }
            }
        }

        #endregion

        #region Constructors

        public GroupContent() { }

        /// <summary>
        /// Sets both properties; the parameterless constructor leaves both at their enum's zero
        /// value.
        /// </summary>
        public GroupContent(AssociationEnum association, ContentEnum content)
        {
            this.Content = content;
            this.Association = association;
        }

        #endregion
    }
}
