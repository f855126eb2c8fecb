/*
 * Holds one child record returned for a parent user: names, graduation year, role, thumbnail file
 * name, and privacy and access flags. ParentNav resolves the school's data provider, asks it for
 * the given user's children, and maps each returned row onto a Child through the DALColumn names.
 * Every property is a DataMember, yet each also carries WebApiNotExposed.
 */
using System.Collections.Generic;

using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;


namespace sellaRel.nP3Engine
{
    /// <summary>
    /// The KnownType attribute names this same class as a known type for serialization.
    /// </summary>
    [KnownType( typeof( Child ) )]
    [DataContract(Namespace = "")]
    public class Child
    {
        private int _child_id;
        private string _first_name;
        private string _last_name;
        private string _nickname;
        private string _grad_year;
        private bool _publish_user_page;
        private bool _privacy_ind;
        private bool _parental_access;
        private string _role;
        private string _parent_role_id;
        private string _thumb_filename;

        /// <summary>
        /// The column is "id", not "child_id", so the field name does not match the column it is
        /// mapped from.
        /// </summary>
        [DALColumn( "id" )]
        [DataMember]
        [WebApiNotExposed]
        public int Id
        {
            get { return _child_id; }
            set { _child_id = value; }
        }


        [DALColumn( "firstname" )]
        [DataMember]
        [WebApiNotExposed]
        public string FirstName
        {
            get { return _first_name; }
            set { _first_name = value; }
        }


        [DALColumn( "lastname" )]
        [DataMember]
        [WebApiNotExposed]
        public string LastName
        {
            get { return _last_name; }
            set { _last_name = value; }
        }


        [DALColumn( "nickname" )]
        [DataMember]
        [WebApiNotExposed]
        public string NickName
        {
            get { return _nickname; }
            set { _nickname = value; }
        }


        [DALColumn( "grad_year" )]
        [DataMember]
        [WebApiNotExposed]
        public string GradYear
        {
            get { return _grad_year; }
            set { _grad_year = value; }
        }


        [DALColumn( "publish_user_page" )]
        [DataMember]
        [WebApiNotExposed]
        public bool PublishUserPage
        {
            get { return _publish_user_page; }
            set { _publish_user_page = value; }
        }

        [DALColumn( "privacy_ind" )]
        [DataMember]
        [WebApiNotExposed]
        public bool PrivacyInd
        {
            get { return _privacy_ind; }
            set { _privacy_ind = value; }
        }


        /// <summary>
        /// Mapped from the "parental_access_ind" column, while its backing field drops the "_ind"
        /// suffix.
        /// </summary>
        [DALColumn( "parental_access_ind" )]
        [DataMember]
        [WebApiNotExposed]
        public bool ParentalAccessInd
        {
            get { return _parental_access; }
            set { _parental_access = value; }
        }


        [DALColumn( "role" )]
        [DataMember]
        [WebApiNotExposed]
        public string Role
        {
            get { return _role; }
            set { _role = value; }
        }


        /// <summary>
        /// Typed as string even though the name ends in Id, so the value is carried exactly as the
        /// column yields it.
        /// </summary>
        [DALColumn( "parent_role_id" )]
        [DataMember]
        [WebApiNotExposed]
        public string ParentRoleId
        {
            get { return _parent_role_id; }
            set { _parent_role_id = value; }
        }


        [DALColumn( "thumb_filename" )]
        [DataMember]
        [WebApiNotExposed]
        public string ThumbFilename
        {
            get { return _thumb_filename; }
            set { _thumb_filename = value; }
        }

        /// <summary>
        /// Uses user_id as the parent whose children are fetched. The cast throws
        /// InvalidCastException if the school's provider does not implement
        /// IDbDataProviderForP3Engine, and the list contents come entirely from GetParentChildren.
        /// </summary>
        public static List<Child> ParentNav(int schoolId, int user_id)
        {
            return cCBO.FillList<Child>(((IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider( schoolId )).GetParentChildren(user_id));
        }            
    }
}
