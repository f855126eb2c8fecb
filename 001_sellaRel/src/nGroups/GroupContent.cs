/*
 * Pairs a content kind with a group association and gives it a display label for group pages.
 * ContentName is computed on every read from the two properties, so the label changes as soon as
 * Content or Association is set.
 */
using System;
using quateBex;
using clEnum;
using System.Runtime.Serialization;

namespace sellaRel.nGroups
{
    [DataContract()]
    public class GroupContent : BaseObj
    {
        [DataMember()]
        public cEnum.ContentEnum Content { get; set; }

        [DataMember()]
        public cEnum.AssociationEnum Association { get; set; }

        /// <summary>
        /// Known content values get fixed labels. The one case that depends on the association is
        /// news, shown as "News/Highlights" for Athletics and "News" for any other association.
        /// </summary>
        [DataMember()]
        public string ContentName
        {
            get
            {
                switch (Content)
                {
                    case cEnum.ContentEnum.School_NewsItem:
                        if (Association == cEnum.AssociationEnum.Athletics)
                        {
                            return "News/Highlights";
                        }
                        else
                        {
                            return "News";
                        }
                    case cEnum.ContentEnum.School_Announcements:
                        return "Announcements";
                    case cEnum.ContentEnum.School_Photos:
                        return "Photos";
                    case cEnum.ContentEnum.School_ClassNotes:
                        return "Class Notes";
                    case cEnum.ContentEnum.School_ClassLetters:
                        return "Class Letters";
                    case cEnum.ContentEnum.School_Roster:
                        return "Roster";
                    case cEnum.ContentEnum.School_GradeBook:
                        return "Grade Book";
                    case cEnum.ContentEnum.School_Assignments:
                        return "Assignments";
                    case cEnum.ContentEnum.School_MessageBoard:
                        return "Message Board";
                    case cEnum.ContentEnum.School_Teachers:
                        return "Teachers";
                    case cEnum.ContentEnum.School_URL:
                        return "External Video";
                    case cEnum.ContentEnum.School_TeacherList:
                        return "Members";
                    case cEnum.ContentEnum.School_RosterView:
                        return "Classmates";
                    case cEnum.ContentEnum.School_ClassGiving:
                        return "Class Giving";
                    case cEnum.ContentEnum.School_GroupFactsAndFigures:
                        return "Facts and Figures";
                    // Any other value falls back to its enum name with the "School_" prefix
                    // removed and underscores turned into spaces. For example, a value named
                    // School_Lunch_Menu would read "Lunch Menu".
                    default:
                        return this.Content.ToString().Replace("School_", "").Replace("_", " ");
                }
            }
            private set { }
        }

        public GroupContent()
        {

        }

        /// <summary>
        /// Takes the association first and the content second, the reverse of the property order
        /// above.
        /// </summary>
        public GroupContent(cEnum.AssociationEnum association, cEnum.ContentEnum content)
        {
            this.Content = content;
            this.Association = association;
        }
    }
}
