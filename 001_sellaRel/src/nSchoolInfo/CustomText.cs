/*
 * Represents one customizable message of a school: its category, name, description, default text,
 * placeholder list, the school's own text, and whether that text was edited. CustomTextSearch
 * lists messages, and CustomTextGet loads one by id. CustomMessageSave writes back only the
 * message id, the text and the last modifying user through the school's SQL provider.
 * GetCustomMessage picks the school's text when it has any and falls back to the default
 * otherwise. BrowserListText is a fixed block of HTML that depends on no field.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Runtime.Serialization;
using System.Xml.Serialization;


using sellaRel;
using quateBex;
using System.Net.Mail;


namespace sellaRel.nSchoolInfo
{
    /// <summary>
    /// This class is used to display the customizable messages
    /// </summary>
    [DataContract]
    public class CustomText : BaseObj
    {
        private int _CategoryID;
        private string _CategoryName;
        private int _MessageID;
        private string _MessageName;
        private string _Description;
        private string _DefaultText;
        private string _Placeholders;
        private string _text;
        private bool _customized;

        #region Properties
        [DataMember]
        [DALColumn("message_category_id")]
        public int CategoryID
        {
            get { return this._CategoryID; }
            set { this._CategoryID = value; }
        }
        [DataMember]
        [DALColumn("message_category_name")]
        public string CategoryName
        {
            get { return this._CategoryName; }
            set { this._CategoryName = value; }
        }
        [DataMember]
        [DALColumn("custom_message_id")]
        public int MessageID
        {
            get { return this._MessageID; }
            set { this._MessageID = value; }
        }
        [DataMember]
        [DALColumn("custom_message_name")]
        public string MessageName
        {
            get { return this._MessageName; }
            set { this._MessageName = value; }
        }
        [DataMember]
        [DALColumn("custom_message_description")]
        public string Description
        {
            get { return this._Description; }
            set { this._Description = value; }
        }
        [DataMember]
        [DALColumn("custom_message_default")]
        public string DefaultText
        {
            get { return this._DefaultText; }
            set { this._DefaultText = value; }
        }
        [DataMember]
        [DALColumn("custom_message_placeholder")]
        public string Placeholders
        {
            get { return this._Placeholders; }
            set { this._Placeholders = value; }
        }
        /// <summary>
        /// The school's own wording. When GetCustomMessage chooses what to show, an empty or
        /// whitespace value counts as not set.
        /// </summary>
        [DataMember]
        [DALColumn("custom_message_text")]
        public string Text
        {
            get { return this._text; }
            set { this._text = value; }
        }
        [DataMember]
        [DALColumn("edited")]
        public bool Customized
        {
            get { return this._customized; }
            set { this._customized = value; }
        }
        /// <summary>
        /// Read-only and kept out of the Web API; it has no DALColumn and is worked out on every
        /// read rather than loaded.
        /// </summary>
        [DataMember]
        [WebApiNotExposed]
        public string GetCustomMessage
        {
            get
            {
                // Whitespace counts as empty: Text "   " returns DefaultText, while Text "Hi"
                // returns "Hi". When DefaultText is itself null, the result is null.
                if (this._text == null || this._text.Trim().Length < 1)
                {
                    return this._DefaultText;
                }
                else
                {
                    return this._text;
                }
            }
        }
        /// <summary>
        /// Read-only and kept out of the Web API; it returns the same markup for every instance.
        /// </summary>
        [DataMember]
        [WebApiNotExposed]
        public string BrowserListText
        {
            get
            {
                // Builds a 400px box with two 200px left-floating columns. Each browser entry is a
                // 40 by 40 icon from /podium/images/browser, then its name and version on one line
                // and its platforms on the next.
                StringBuilder rval = new StringBuilder("");
                rval.Append("<div style='width:400px;font: inherit;'>");
                rval.Append("<div style='float:left;width:200px;font: inherit;'>");
                rval.Append("<img src='/podium/images/browser/ie.gif' width='40' height='40' align='left' style='margin-right: 5px;'>");
                rval.Append("IE 7+<br>");

                rval.Append("(Win);");
                rval.Append("<br>");
                rval.Append("<br>");
                rval.Append("<img src='/podium/images/browser/safari.gif' width='40' height='40' align='left' style='margin-right: 5px;'>");
                rval.Append("Safari 1.3+<br>");
                rval.Append("(Mac);");
                rval.Append("<br>");
                rval.Append("<br>");
                rval.Append("<img src='/podium/images/browser/opera.gif' width='40' height='40' align='left' style='margin-right: 5px;'>");
                rval.Append("Opera 7+<br>");

                rval.Append("(Win, Mac, Linux);");
                rval.Append("</div>");
                // The second column starts here; the first column ends after the Opera entry
                // without the two trailing breaks the other entries have.
                rval.Append("<div style='float:left;width:200px;font: inherit;'>");
                rval.Append("<img src='/podium/images/browser/firefox.gif' width='40' height='40' align='left' style='margin-right: 5px'>");
                rval.Append("Firefox 2+<br>");
                rval.Append("(Win, Mac, Linux);");
                rval.Append("<br>");
                rval.Append("<br>");
                rval.Append("<img src='/podium/images/browser/mozilla.gif' width='40' height='40' align='left' style='margin-right: 5px;'>");
                rval.Append("Mozilla 1+<br>");
                rval.Append("(Win, Mac, Linux);");
                rval.Append("<br>");
                rval.Append("<br>");
                rval.Append("<img src='/podium/images/browser/chrome.jpg' width='40' height='40' align='left' style='margin-right: 5px;'>");
                rval.Append("Google Chrome<br>");
                rval.Append("(Win, Mac, Linux);");
                rval.Append("<br>");
                rval.Append("<br>");
                rval.Append("</div>");
                rval.Append("</div>");
                return (rval.ToString());

            }
        }
        #endregion




        /// <summary>
        /// catID and isCustomized are handed unchanged to the provider's CustomMessagesGet, and
        /// every returned row becomes one CustomText.
        /// </summary>
        public static List<CustomText> CustomTextSearch(int SchoolID, int catID, int isCustomized, int loggedInUserId)
        {
            IDataReader reader = cSqlDataProvider.Instance(SchoolID).CustomMessagesGet(catID, isCustomized);
            return cCBO.FillList<CustomText>(reader);
        }

        /// <summary>
        /// Fills a single CustomText from the reader for messageID, using FillType instead of the
        /// FillList call used by CustomTextSearch.
        /// </summary>
        public static CustomText CustomTextGet(int SchoolID, int messageID, int loggedInUserId)
        {
            IDataReader reader = cSqlDataProvider.Instance(SchoolID).CustomMessageGet(messageID);
            return cCBO.FillType<CustomText>(reader);
        }


        /// <summary>
        /// Requires school_id and last_modify_user_id to be set, since .Value on an empty nullable
        /// throws. Other properties, such as DefaultText or Customized, are not sent.
        /// </summary>
        public void CustomMessageSave()
        {
            cSqlDataProvider.Instance(this.school_id.Value).CustomMessageSave(this.MessageID, this.Text, this.last_modify_user_id.Value);
        }





        // Members that only CustomText.2.cs had (that copy stays out of the build).
        public CustomText() { }
    }///classend




}
