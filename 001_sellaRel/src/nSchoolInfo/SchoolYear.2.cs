/*
 * Holds one school year's label, date range and flags, and reads or saves school years through the
 * data provider picked by school id. Reads go through SchoolYearGet, which logs the action, asks
 * the provider for a data reader and maps its rows into SchoolYear objects. The current-year
 * lookup and the generic overload are both built on that call. Saving packs the RoleId of each
 * item in a list of SchoolYear objects into a small XML string. It then passes that string to the
 * provider's save method along with the scalar values.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.nSchoolInfo
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class SchoolYear :BaseObj
    {
        private string _school_year_label;
        private DateTime _begin_school_year;
        private DateTime _end_school_year;
        private bool _current_year;
        private bool _published_ind;

        [DataMember(Name = "SchoolYearLabel")]
        public string school_year_label
        {
            get
            {
                return _school_year_label;
            }
            set
            {
                _school_year_label = value;
            }
        }

        [DataMember(Name = "BeginSchoolYear")]
        public DateTime begin_school_year
        {
            get
            {
                return _begin_school_year;
            }
            set
            {
                _begin_school_year = value;
            }
        }

        [DataMember(Name = "EndSchoolYear")]
        public DateTime end_school_year
        {
            get
            {
                return _end_school_year;
            }
            set
            {
                _end_school_year = value;
            }
        }

        [DataMember(Name = "Current")]
        public bool current_year
        {
            get
            {
                return _current_year;
            }
            set
            {
                _current_year = value;
            }
        }

        /// <summary>
        /// DALColumn maps this property to the publish_ind column, whose name differs from the
        /// property. WebApiNotExposed is applied here, yet the value is still a data member.
        /// </summary>
        [DALColumn("publish_ind")]
        [WebApiNotExposed]
        [DataMember(Name = "Published")]
        public bool published
        {
            get
            {
                return _published_ind;
            }
            set
            {
                _published_ind = value;
            }
        }
        /// <summary>
        /// SchoolYearSaveEdit reads this value from each item of its role list to build the roles
        /// XML.
        /// </summary>
        [DataMember]
        [WebApiNotExposed]
        public int RoleId { get; set; }

        [DALColumn("adm_current_year_ind")]
        [DataMember]
        public bool AdmCurrent { get; set; }

        [DataMember]
        public bool? SelectedInd { get; set; }

        /// <summary>
        /// A null published value and the label are passed to the provider as they are, so the
        /// provider decides how they filter. The cList built by cCBO.FillList is returned through
        /// the List return type.
        /// </summary>
        public static List<SchoolYear> SchoolYearGet(int schoolId, int loggedInUserId, string schoolYearLabel, bool? published)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SchoolYearGet", cEnum.ActionType.View);

            IDataReader dr = 
                ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).SchoolYearGet(schoolYearLabel, 
                    published);            
            cList<SchoolYear> list = cCBO.FillList<SchoolYear>(dr);
            return list;
        }

        public static List<SchoolYear> SchoolYearDDLBGet(int schoolId, int display)
        {
            return
                    cCBO.FillList<SchoolYear>(((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).SchoolYearDDLBGet(display));
        }

        /// <summary>
        /// Fetches every school year, with an empty label and no published filter, and returns the
        /// first one flagged current_year. Returns null when the list is null or empty, or when no
        /// year is flagged current.
        /// </summary>
        public static SchoolYear SchoolYearCurrentGet(int schoolId, int loggedInUserId)
        {
            List<SchoolYear> list = SchoolYearGet(schoolId, loggedInUserId, string.Empty, null); //get all

            if (list != null && list.Count > 0)
            {
                return list.Where(schoolYear => schoolYear.current_year).FirstOrDefault();
            }
            return null;
        }

        public static T SchoolYearGet<T>(int schoolId, int loggedInUserId, string schoolYearLabel, bool? published)
            where T : class, IEnumerable<SchoolYear>
        {
            // The as cast yields null rather than throwing when the returned list is not an
            // instance of T.
            return SchoolYearGet(schoolId, loggedInUserId, schoolYearLabel, published) as T;
        }

        public static void SchoolYearSaveEdit(int schoolId, DateTime beginSchoolYear, DateTime endSchoolYear, bool currentYear, string schoolYearLabel,
            bool publishInd, int masterUserId, List<SchoolYear>roleId, bool admInd, bool admCurrentYearInd)
        {
            // Omitting the declaration leaves only the roles element in the output string;
            // CheckCharacters makes the writer reject characters that are not valid in XML.
            XmlWriterSettings writerect = new XmlWriterSettings();
            writerect.CheckCharacters = true;
            writerect.CloseOutput = true;
            writerect.OmitXmlDeclaration = true;

            System.Text.StringBuilder strRoleId = new System.Text.StringBuilder(string.Empty);
            XmlWriter methodwriterOL;

            // With a null list the role string stays empty. Otherwise, role ids 3 and 7 produce
            // <roles><role id="3" /><role id="7" /></roles>, and an empty list produces <roles />.
            if (roleId != null)
            {
                methodwriterOL = XmlWriter.Create(strRoleId, writerect);
                methodwriterOL.WriteStartElement("roles");
                foreach (SchoolYear _x in roleId)
                {
                    methodwriterOL.WriteStartElement("role");
                    methodwriterOL.WriteAttributeString("id", _x.RoleId.ToString());
                    methodwriterOL.WriteEndElement();
                }
                methodwriterOL.WriteEndElement();
                // Close must come before strRoleId.ToString() below, or output still buffered in
                // the writer would be missing from the string.
                methodwriterOL.Close();
             }


            ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).SchoolYearSaveEdit(beginSchoolYear, endSchoolYear, currentYear,
                schoolYearLabel, publishInd, masterUserId, strRoleId.ToString(), admInd, admCurrentYearInd);            
        }
    }
}
