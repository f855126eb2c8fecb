/*
 * Represents a group or category entry with an association type, a context label and value,
 * publish and expire dates, and flags for linking, editing, primary status, selection and sort.
 * The numeric key lives in the inherited internal_id and is surfaced as group_id. category_id
 * joins the association and the group id into one string, so both travel as a single serialized Id
 * and are split apart again on assignment. category_name is a second name for group_name. A static
 * helper scans a list for a group id, and IsPageContent tests the association.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nCommon;

using clEnum;
namespace sellaRel.nCommon
{
    /// <summary>
    /// The empty contract namespace keeps serialized element names free of any XML namespace.
    /// </summary>
    [DataContract(Namespace = "")]
    public class GroupItem : BaseObj, IGroupItem
    {
        private string _group_name;
        private string _group_user_name;
        private string _association;
        private cEnum.AssociationEnum _association_id;
        private cEnum.ContextLabelEnum _context_label_id;
        private int _context_value;


        private bool _publishGroupLink;

        private bool _allowEdit;
        private DateTime _publish_date;
        private DateTime _expire_date;

        private bool _primary_ind;
        private bool _selected;
        private int _sort;
        private string _course_title;

        /// <summary>
        /// Copies the name, association text and id, context label and value, and the link and edit
        /// flags; fields inherited from BaseObj go through the base copy constructor.
        /// </summary>
        protected GroupItem(GroupItem cat) :
            base(cat)
        {
            _group_name = cat._group_name;
            _association = cat._association;
            _association_id = cat._association_id;
            _context_label_id = cat._context_label_id;
            _context_value = cat._context_value;
            _publishGroupLink = cat._publishGroupLink;
            _allowEdit = cat._allowEdit;
        }


        public GroupItem()
            : base()
        {
        }

        [DataMember(Name = "GroupName")]
        [WebApiNotExposed]
        public virtual string group_name
        {
            get
            {
                return _group_name;
            }
            set
            {
                _group_name = value;
            }
        }

        [DataMember(Name = "CourseTitle")]
        [WebApiNotExposed]
        [DALColumn("course_title")]
        public virtual string course_title
        {
            get
            {
                return _course_title;
            }
            set
            {
                _course_title = value;
            }
        }

        [WebApiNotExposed]
        public virtual string group_user_name
        {
            get
            {
                return _group_user_name;
            }
            set
            {
                _group_user_name = value;
            }
        }

        /// <summary>
        /// Reads and writes the inherited internal_id; an unset (null) id reads as 0, and assigning
        /// 0 stores 0 rather than null.
        /// </summary>
        [WebApiNotExposed]
        public virtual int group_id
        {
            get
            {
                return this.internal_id ?? 0;
            }
            set
            {
                this.internal_id = value;
            }
        }

        [WebApiNotExposed]
        public virtual string association
        {
            get
            {
                return _association;
            }
            set
            {
                _association = value;
            }
        }

        [WebApiNotExposed]
        public virtual cEnum.AssociationEnum association_id
        {
            get
            {
                return _association_id;
            }
            set
            {
                _association_id = value;
            }
        }

        [WebApiNotExposed]
        [DataMember(Name = "ContextLabelId")]
        public virtual cEnum.ContextLabelEnum context_label_id
        {
            get
            {
                return _context_label_id;
            }
            set
            {
                _context_label_id = value;
            }
        }

        [WebApiNotExposed]
        [DataMember(Name = "ContextValue")]
        public virtual int context_value
        {
            get
            {
                return _context_value;
            }
            set
            {
                _context_value = value;
            }
        }

        /// <summary>
        /// An independent int; nothing in this class keeps it in step with context_label_id.
        /// </summary>
        [WebApiNotExposed]
        [DataMember]
        public int ContextLabel { get; set; }

        [WebApiNotExposed]
        [DALColumn("publish_group_link")]
        [DALColumn("publish_group_to_user")]
        public Boolean publish_group_link
        {
            get
            {
                return _publishGroupLink;
            }
            set
            {
                _publishGroupLink = value;
            }
        }

        [WebApiNotExposed]
        public bool allow_edit
        {
            get
            {
                return _allowEdit;
            }
            set
            {
                _allowEdit = value;
            }
        }

        [DALColumn("school_year_label")]
        [DataMember]
        public string SchoolYear { get; set; }

        [DBNotExposed]
        [DataMember(Name = "Id")]
        public String category_id
        {
            get
            {
                // Formats as the association's numeric value, an underscore, then the group id:
                // association 3 with group 42 gives "3_42".
                int associationId = Convert.ToInt32(association_id);
                return associationId.ToString() + "_" + group_id.ToString();
            }
            set
            {
                try
                {
                    // Splitting into at most two parts makes only the first underscore a
                    // separator: "3_42" gives ["3","42"], and a value with no underscore gives a
                    // single part.
                    string[] parm = value.Split(new string[] { "_" }, 2, StringSplitOptions.None);

                    if (parm.Length > 1)
                    {
                        // Enum.Parse accepts either a numeric string or a member name, and a
                        // number with no matching member is still accepted.
                        association_id = (cEnum.AssociationEnum)Enum.Parse(typeof(cEnum.AssociationEnum), parm[0]);
                        group_id = Int32.Parse(parm[1]);
                    }
                    else
                    {
                        // A bare number such as "42" is read as group id 42 with association value
                        // 0.
                        association_id = (cEnum.AssociationEnum)0;
                        group_id = Int32.Parse(parm[0]);
                    }
                }
                catch (Exception e)
                {
                    // Any parse error, including a null value failing at Split, is rethrown as a
                    // cBLException with PARAMETER_NOT_EXPECTED and the original exception as inner
                    // exception.
                    throw new nBlExceptions.cBLException("Invalid format for category_id: " + value, nBlExceptions.ExceptionCode.PARAMETER_NOT_EXPECTED, e);
                }
            }
        }

        [DALColumn("category")]
        [DALColumn("category_description")]
        [DBNotExposed]
        [DataMember(Name = "Name")]
        public string category_name
        {
            // Reads and writes group_name, so the serialized Name and the group name are always
            // the same value.
            get { return group_name; }
            set { group_name = value; }
        }

        [DataMember(Name = "ExpireDate")]
        [WebApiNotExposed]
        public virtual DateTime expire_date
        {
            get
            {
                return _expire_date;
            }
            set
            {
                _expire_date = value;
            }
        }

        [WebApiNotExposed]
        [DataMember(Name = "PublishDate")]
        public virtual DateTime publish_date
        {
            get { return _publish_date; }
            set { _publish_date = value; }
        }

        [WebApiNotExposed]
        [DataMember(Name = "Primary")]
        public virtual bool primary_ind
        {
            get
            {
                return _primary_ind;
            }
            set
            {
                _primary_ind = value;
            }
        }

        [WebApiNotExposed]
        public virtual bool selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }

        [WebApiNotExposed]
        public virtual int sort
        {
            get
            {
                return _sort;
            }
            set
            {
                _sort = value;
            }
        }

        /// <summary>
        /// Linear scan that stops at the first item whose group_id matches; an empty list gives
        /// false, and a null list throws when enumerated.
        /// </summary>
        public static bool GroupListContainsGroup(List<GroupItem> GroupList, int groupId)
        {
            bool retVal = false;

            foreach (GroupItem item in GroupList)
            {
                if (item.group_id == groupId)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        public Boolean IsPageContent()
        {
            // True only when association_id is exactly PageContent.
            return association_id == cEnum.AssociationEnum.PageContent;
        }
    }
}
