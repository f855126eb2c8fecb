using System;
using System.Linq;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nPushpage
{
    public class cLog : BaseObj
    {
        

        private Guid _SendID;
        public Guid SendID
        {
            get { return _SendID; }
            set { _SendID = value; }
        }

        private string _URL;
        public string URL
        {
            get { return _URL; }
            set { _URL = value; }
        }

        private string _URLLabel;
        public string URLLabel
        {
            get { return _URLLabel; }
            set { _URLLabel = value; }
        }

        public cLog(int SchooLID, Guid SendID)
        {
            school_id = SchooLID;
            this.SendID = SendID;
        }

        public cLog(int SchooLID, Guid SendID, string URL, string URLLabel)
        {
            school_id = SchooLID;
            this.SendID = SendID;
            this.URL = URL;
            this.URLLabel = URLLabel;
        }

        public void LogSet()
        {

            if (!string.IsNullOrEmpty(URL))
            {
                Uri uri = null;
                bool result = Uri.TryCreate(URL, UriKind.Absolute, out uri);

                /* check to see if uri was generated correctly from URL, 
                 * if true - the seperate values of the URL (host, path, https flag & querystring)
                 * are logged for the link click
                 * else false then the URL will be stored in the DomainName and the other values passed in as empty strings.
                 */

                if (result)
                {
                    ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(school_id.Value)).PushpageLinkLogSet(SendID, uri.Host, uri.LocalPath, uri.Scheme.Contains("https"), URLLabel, uri.Query);
                }
                else
                {
                    ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(school_id.Value)).PushpageLinkLogSet(SendID, URL, string.Empty, false, URLLabel, string.Empty);
                }
            }
            else
            {
                ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(school_id.Value)).PushpageReadLogSet(SendID);
            }         

        }
    }
}
