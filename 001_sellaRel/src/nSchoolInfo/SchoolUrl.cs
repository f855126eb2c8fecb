/*
 * Holds a school's live, dev and site URLs and a frontend status read from the school's database,
 * and maps an absolute URL back to a school id.
 */
using System.Data;

namespace sellaRel.nSchoolInfo
{
    public class SchoolUrl
    {
        /*Properties*/
        private int _school_id;
        private string _live_url;
        private string _dev_url;
        private string _site_url;
        private int _podium_frontend_status;

        public int school_id
        {
            get { return _school_id; }
            set { _school_id = value; }
        }

        public string live_url
        {
            get { return _live_url; }
            set { _live_url = value; }
        }

        public string dev_url
        {
            get { return _dev_url; }
            set { _dev_url = value; }
        }

        public string site_url
        {
            get { return _site_url; }
            set { _site_url = value; }
        }

        public int podium_frontend_status
        {
            get { return _podium_frontend_status; }
            set { _podium_frontend_status = value; }
        }

        public static SchoolUrl SchoolUrlGet(int schoolId, int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "SchoolUrlGet", clEnum.cEnum.ActionType.cRead);

            IDataReader rdr = ((quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).SchoolUrlGet();

            // FillType builds one SchoolUrl from the reader the school-info provider returns.
            SchoolUrl z = cCBO.FillType<SchoolUrl>(rdr);

            return z;
        }

        public static int SchoolIdGet(string absoluteUrl)
        {
            // Resolved through clConn.nConn.SchoolMap with no logging and no database provider,
            // since the caller has only a URL and no school id yet.
            return clConn.nConn.SchoolMap.SchoolIdGet(absoluteUrl);
        }
    }
}
