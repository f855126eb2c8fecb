/*
 * Records reads and link clicks for one sent email identified by its send GUID. A cLog built
 * without a URL logs a read when LogSet runs. With a URL, LogSet logs a link click, splitting an
 * absolute URL into parts and storing any other value whole. The school ID set by both
 * constructors picks the Pushpage data provider.
 */
using System.Runtime.Serialization;
using System;
using System.Linq;
using System.Web;
using quateBex.nDalInterfaces;

namespace sellaRel.nPushpage
{
  [DataContract]
  public class cLog : BaseObj
  {
    [DataMember]
    public Guid SendID { get; set; }
    [DataMember]
    public string URL { get; set; }
    [DataMember]
    public string URLLabel { get; set; }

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
    /// <summary>
    /// An empty or null URL means an open and goes to the read log. Any other value is a click.
    /// Uri.TryCreate decides whether the URL can be stored split into parts.
    /// </summary>
    public void LogSet()
    {
      if (!String.IsNullOrEmpty(this.URL))
      {

        Uri uri = null;
        var result = Uri.TryCreate(this.URL, UriKind.Absolute, out uri);
        // For an absolute URL the host, local path and query are sent separately, and the fragment
        // is not passed. The https flag is true when the scheme contains "https". A value that
        // fails absolute parsing, such as a bare path, is sent whole in the host argument with an
        // empty path and query.
        if (result)
        {
          ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(school_id.Value)).PushpageLinkLogSet(SendID, uri.Host, uri.LocalPath, uri.Scheme.Contains("https"), this.URLLabel, uri.Query);
        }
        else
        {
          ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(school_id.Value)).PushpageLinkLogSet(SendID, this.URL, string.Empty, false, this.URLLabel, string.Empty);
        }

      }
      else
      {
        ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(school_id.Value)).PushpageReadLogSet(SendID);
      }

    }
  }
}
