/*
 * Models a group or category entry with names, association, context, publish and display settings,
 * exposed through DataContract under renamed members. The group's id lives in the base class's
 * internal_id. category_id packs the association and that id into one string and parses it back,
 * and an id with no underscore is treated as a district page-content item. GroupListContainsGroup
 * and IsPageContent are small lookups over these fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using clEnum;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nCommon;

namespace sellaRel.nCommon
{
    [DataContract(Namespace = "")]
    public class GroupItem : BaseObj, IGroupItem
    {

        #region Fields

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

        #endregion

        /// <summary>
        /// Copies only the group name, the association fields, the context fields and the
        /// publish/edit flags. User name, dates, primary, selected, sort, course title,
        /// ContextLabel and SchoolYear keep their defaults in the copy.
        /// </summary>
        protected GroupItem(GroupItem cat) : base(cat)
        {
            _group_name = cat._group_name;
            _association = cat._association;
            _association_id = cat._association_id;
            _context_label_id = cat._context_label_id;
            _context_value = cat._context_value;

            _publishGroupLink = cat._publishGroupLink;
            _allowEdit = cat._allowEdit;
        }
        public GroupItem() : base() { }

        #region Properties

        [DataMember(Name = "GroupName")]
        [WebApiNotExposed]
        public virtual string group_name
        {
            get { return _group_name; }
            set { _group_name = value; }
        }

        [DALColumn("course_title")]
        [WebApiNotExposed]
        [DataMember(Name = "CourseTitle")]
        public virtual string course_title
        {
            get { return _course_title; }
            set { _course_title = value; }
        }

        [WebApiNotExposed]
        public virtual string group_user_name
        {
            get { return _group_user_name; }
            set { _group_user_name = value; }
        }

        [WebApiNotExposed]
        public virtual int group_id
        {
            // An unset internal_id reads as 0, so a new item reports group_id 0.
            get { return internal_id ?? 0; }
            set { this.internal_id = value; }
        }

        [WebApiNotExposed]
        public virtual string association
        {
            get { return _association; }
            set { _association = value; }
        }

        [WebApiNotExposed]
        public virtual cEnum.AssociationEnum association_id
        {
            get { return _association_id; }
            set { _association_id = value; }
        }

        [DataMember(Name = "ContextLabelId")]
        [WebApiNotExposed]
        public virtual cEnum.ContextLabelEnum context_label_id
        {
            get { return _context_label_id; }
            set { _context_label_id = value; }
        }

        [WebApiNotExposed]
        [DataMember(Name = "ContextValue")]
        public virtual int context_value
        {
            get { return _context_value; }
            set { _context_value = value; }
        }

        [WebApiNotExposed]
        [DALColumn("publish_group_link")]
        [DALColumn("publish_group_to_user")]
        public bool publish_group_link
        {
            // This flag is tagged with two DALColumn names, publish_group_link and
            // publish_group_to_user.
            get {return _publishGroupLink;}
            set {_publishGroupLink = value;}
        }

        [WebApiNotExposed]
        public bool allow_edit
        {
            get { return _allowEdit; }
            set { _allowEdit = value; }
        }

        [DataMember(Name = "Id")]
        [DBNotExposed]
        public string category_id
        {
            // For example, an association whose enum value is 1 and group_id 3 give "1_3".
            get { return String.Format("{0}_{1}", Convert.ToInt32(this.association_id), this.group_id); }
            set
            {
                // Example: "1_3".  The first number contains the cAssociation.number (an enum integer value) 
                // by which we're going to identify the source of the following id of cCategory or cGroupItem implementing class.
                // The second number contains the internal_id of the item.
                try
                {
                    // The split stops at two parts, so "1_3_4" yields "1" and "3_4". int.Parse
                    // then rejects "3_4" and the catch below reports the value.
                    string[] arrString = value.Split(new string[] { "_" }, 2, StringSplitOptions.None);
                    if (arrString.Length > 1)
                    {
                        // cGroupItem
                        // parent isn't part of cGroupItem.  Associating with a cGroupItem will associate with a group
                        // belonging to the current user.
                        association_id = (cEnum.AssociationEnum)Enum.Parse(typeof(cEnum.AssociationEnum), arrString[0]);
                        group_id = int.Parse(arrString[1]);
                    }
                    else
                    {
                        // cCategory
                        // cCategory doesn't have an association with parent.
                        association_id = cEnum.AssociationEnum.district;
                        // A value with no underscore, such as "7", becomes a district item with
                        // group_id 7, which IsPageContent later recognises.
                        group_id = int.Parse(arrString[0]);
                    }
                }
                catch (Exception e)
                {
                    // Every parse failure is wrapped with the offending value, keeping the
                    // original as the inner exception. A null value fails on Split and is wrapped
                    // the same way.
                    throw new nBlExceptions.cBLException(
                        "Invalid format for category_id: " + value,
                        nBlExceptions.ExceptionCode.TryCatchRethrow, e);
                }
            }
        }

        [DBNotExposed]
        [DALColumn("category_description")]
        [DataMember(Name = "Name")]
        [DALColumn("category")]
        public string category_name
        {
            // Alias of group_name under category names, so both properties read and write the same
            // field.
            get { return this.group_name; }
            set {this.group_name = value;}
        }


        [WebApiNotExposed]
        [DataMember(Name = "ExpireDate")]
        public virtual DateTime expire_date
        {
            get { return _expire_date; }
            set { _expire_date = value; }
        }

        [DataMember(Name = "PublishDate")]
        [WebApiNotExposed]
        public virtual DateTime publish_date
        {
            get { return _publish_date; }
            set { _publish_date = value; }
        }

        [WebApiNotExposed]
        [DataMember(Name = "Primary")]
        public virtual bool primary_ind
        {
            get { return _primary_ind; }
            set { _primary_ind = value; }
        }

        [WebApiNotExposed]
        public virtual bool selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        [WebApiNotExposed]
        public virtual int sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        #endregion

        /// <summary>
        /// Stops at the first item whose group_id matches. An empty list gives false.
        /// </summary>
        public static bool GroupListContainsGroup(List<GroupItem> GroupList, int groupId)
        {
            bool ret = false;
            foreach (GroupItem gi in GroupList)
            {
                if (gi.group_id == groupId)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        [WebApiNotExposed]
        [DataMember]
        public int ContextLabel { get; set; }

        [DALColumn("school_year_label")]
        [DataMember]
        public string SchoolYear { get; set; }

        /// <summary>
        /// Return true if this group item is a page content.  Only page contents will
        /// have an association id of AssociationEnum.district.
        /// </summary>
        /// <returns></returns>
        public bool IsPageContent()
        {
            // True exactly when association_id is district, which is what the category_id setter
            // assigns to an id with no underscore.
            return (this.association_id == cEnum.AssociationEnum.district);
        }


    }
}
