/*
 * Holds one school's outgoing email settings: a multipart flag plus alternative text, link and
 * link text, all mapped from pu_ columns. EmailSettingsGet loads a single instance from the
 * provider's reader with cCBO.FillType. EmailSettingsUpdate sends that instance back, so callers
 * load it, change its properties, then call the update on the same object.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using clEnum.cEnum;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nPushpage;
namespace sellaRel
{
	namespace nPushpage
	{
        public class EmailSetting : BaseObj, IEmailSetting
        {
            /// <summary>
            /// Maps to the multipart indicator column, pu_multipart_ind, not to a column named for
            /// HTML.
            /// </summary>
            bool _SendAsHTML;
            [DALColumn("pu_multipart_ind")]
            public bool SendAsHTML
            {
                get { return _SendAsHTML; }
                set { _SendAsHTML = value; }
            }

            /// <summary>
            /// This and the other two string settings start as null and stay null until filled or
            /// assigned.
            /// </summary>
            string _AlternativeText = null;
            [DALColumn("pu_alt_text")]
            public string AlternativeText
            {
                get
                {
                    return _AlternativeText;
                }
                set
                {
                    _AlternativeText = value;
                }
            }

            string _AlternativeLink = null;
            [DALColumn("pu_alt_link")]
            public string AlternativeLink
            {
                get { return _AlternativeLink; }
                set { _AlternativeLink = value; }
            }

            string _SendAsLinkText = null;
            [DALColumn("pu_alt_link_text")]
            public string SendAsLinkText
            {
                get { return _SendAsLinkText; }
                set { _SendAsLinkText = value; }
            }

            public static EmailSetting EmailSettingsGet(int schoolId, int loggedInUserId)
            {
                cLogger.LogBLAction(schoolId, loggedInUserId, "EmailSettingsGet", ActionType.Read);
                IDataReader rdr = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolId)).EmailSettingsGet();
                return cCBO.FillType<EmailSetting>(rdr);
            }

            /// <summary>
            /// Instance method: after logging the update it passes this whole object, along with
            /// the acting user id, to the provider. Whatever the properties hold at call time is
            /// what is sent.
            /// </summary>
            public void EmailSettingsUpdate(int schoolID, int loggedInuserID)
            {
                cLogger.LogBLAction(schoolID, loggedInuserID, "EmailSettingsUpdate", ActionType.Update);
                ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).EmailSettingsUpdate(loggedInuserID, this);
            }
        }
	}
}
