/*
 * Holds one stored school image, such as a logo, seal, banner, iOS logo or favicon, with its file
 * details, and loads, saves and deletes these records through the school's database provider. Each
 * backing-field property calls MakeDirty before storing the new value. Creation and update both go
 * through SchoolLogoSave, and creation first zeroes LogoId. Deletion is a static call that copies
 * the filename and id from the provider's returned rows back onto the object passed in. Every
 * database call needs school_id to hold a value, because .Value on an empty nullable throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using sellaRel.nTools;
using quateBex.nDalInterfaces;

namespace sellaRel.nSchoolInfo
{
    [DataContract]
    public class SchoolLogo : BaseObj, ISchoolLogo
    {
        /// <summary>
        /// Every setter below calls MakeDirty before assigning, so any assignment marks the object
        /// changed, even one that writes back the same value.
        /// </summary>
        private int _logoId;
        [DataMember, DALColumn("logo_id")]
        public int LogoId
        {
            get
            {
                return _logoId;
            }
            set
            {
                MakeDirty();
                _logoId = value;
            }
        }

        private string _shortDescription;
        [DALColumn("short_description"), DataMember]
        public string ShortDescription
        {
            get
            {
                return _shortDescription;
            }
            set
            {
                MakeDirty();
                _shortDescription = value;
            }
        }

        /// <summary>
        /// Size, Height and Width are kept in their own properties and are not computed from these
        /// bytes here.
        /// </summary>
        private byte[] _logo;
        [DataMember, DALColumn("logo")]
        public byte[] Logo
        {
            get
            {
                return _logo;
            }
            set
            {
                MakeDirty();
                _logo = value;
            }
        }

        private string _type;
        [DataMember, DALColumn("type")]
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                MakeDirty();
                _type = value;
            }
        }

        private long _size;
        [DALColumn("size"), DataMember]
        public long Size
        {
            get
            {
                return _size;
            }
            set
            {
                MakeDirty();
                _size = value;
            }
        }

        private string _fileName;
        [DALColumn("filename"), DataMember]
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                MakeDirty();
                _fileName = value;
            }
        }

        private int _height;
        [DataMember, DALColumn("height")]
        public int Height
        {
            get
            {
                return _height;
            }
            set
            {
                MakeDirty();
                _height = value;
            }
        }

        private int _width;
        [DALColumn("width"), DataMember]
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                MakeDirty();
                _width = value;
            }
        }

        private bool _defaultLogo;
        [DALColumn("default_logo"), DataMember]
        public bool DefaultLogo
        {
            get { return _defaultLogo; }
            set
            {
                MakeDirty();
                _defaultLogo = value;
            }
        }

        private bool _defaultSeal;
        [DALColumn("default_seal"), DataMember]
        public bool DefaultSeal
        {
            get { return _defaultSeal; }
            set
            {
                MakeDirty();
                _defaultSeal = value;
            }
        }

        /// <summary>
        /// These auto-properties, like UploadedFile and the two below, do not call MakeDirty, so
        /// changing only one of them does not mark the object dirty.
        /// </summary>
        [DataMember, DALColumn("banner_ind")]
        public int BannerInd
        {
            get;
            set;
        }
        /// <summary>
        /// Has no DALColumn, so it carries no column name, unlike the properties around it.
        /// </summary>
        [DataMember]
        public string UploadedFile
        {
            get;
            set;
        }

        [DALColumn("ios_logo_ind"), DataMember]
        public int IosLogoInd
        {
            get;
            set;
        }

        [DataMember, DALColumn("favicon_ind")]
        public int FaviconInd
        {
            get;
            set;
        }

        /// <summary>
        /// Sets LogoId to 0 before saving so the provider receives a zero id, then returns the
        /// provider's result as the create result; LogoId itself is not assigned that result here.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            LogoId = 0;
            Int32 result = DbProviderFactory.GetDbProvider(this.school_id.Value).SchoolLogoSave(this);
            return result;
        }

        /// <summary>
        /// Saves through the same SchoolLogoSave call as creation but keeps the current LogoId, and
        /// always returns 0 instead of the provider's result.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(this.school_id.Value).SchoolLogoSave(this);
            return 0;
        }

        #region static methods

        /// <summary>
        /// Reads the first table of the DataSet returned by the delete. Each row overwrites
        /// FileName and LogoId on the given object, so with several rows the last one wins, and
        /// with none the object comes back unchanged. int.Parse throws if logo_id is not integer
        /// text. The same instance passed in is returned.
        /// </summary>
        public static SchoolLogo DeleteObject(int loggedInUserId, SchoolLogo logo)
        {
            DataSet ds = DbProviderFactory.GetDbProvider(logo.school_id.Value).SchoolLogoDelete(logo);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                logo.FileName = row["filename"].ToString();
                logo.LogoId = int.Parse(row["logo_id"].ToString());
            }

            return logo;
        }

        public static List<SchoolLogo> SchoolLogoListGet(int schoolId, int loggedInUserId) 
        {
            // The reader goes straight to cCBO.FillList, and the resulting list is returned for
            // the given school.
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).SchoolLogoListGet();
            return cCBO.FillList<SchoolLogo>(rdr);
        }

        #endregion

    }
}
