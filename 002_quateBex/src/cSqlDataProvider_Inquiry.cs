using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;


using quateBex.nBusObjInterfaces.nGroups;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    /// <summary>
    /// Add SqlDataProvider methods related to inquiry forms here.
    /// later, split by main interface object is the right thing to do.
    /// </summary>
    public partial class cSqlDataProvider
    {
        #region Inquiry Form

        public IDataReader InqCurrentGradeGet(int? sendingGradeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.in_application_current_grade_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                if (sendingGradeId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@sending_grade_id", DbType.Int32, sendingGradeId);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void InqCurrentGradeListUpdate(string gradesXml, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.inq_current_grades_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@xml_list", DbType.Xml, gradesXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public IDataReader InqReferralTypeGet(int? howHearId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.in_application_how_hear_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                if (howHearId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@how_hear_id", DbType.Int32, howHearId);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void InqReferralTypeListUpdate(string referraltypesXml, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.inq_referral_types_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@xml_list", DbType.Xml, referraltypesXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                 _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion
        #region Inquiry
        public IDataReader InqSourceGet(int? sourceId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_inquiry_source_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                if (sourceId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@inquiry_source_id", DbType.Int32, sourceId);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void InqSourceListUpdate(string sourcesXml, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.inq_sources_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@xml_list", DbType.Xml, sourcesXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

        #region On Boarding
        public IDataReader OnboardInquiryMigrationStatusGet(int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.adm_inquiry_migrate_status"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void OnboardInquiryFormImport(int loggedInUserId, bool? reImport)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_import_inquiry_form_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);

                if (reImport.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@reimport", DbType.Boolean, reImport);
                }
                
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public void OnboardInquiryDataMigrate(int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_inquiry_import_migrate"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@logged_in_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion
    }

}
