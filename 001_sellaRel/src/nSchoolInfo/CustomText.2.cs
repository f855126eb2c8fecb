/*
 * Holds one configurable message together with its category, its default wording and any
 * school-specific wording. Each property is bound to a result-set column through DALColumn.
 * CustomTextSearch and CustomTextGet read through cSqlDataProvider.Instance for the given school
 * and build a list or a single object from the reader. GetCustomMessage picks the text to show,
 * falling back to the default when no custom text is present. CustomMessageSave writes the message
 * id and text back, and it needs school_id and last_modify_user_id to have been set on the
 * instance first.
 */
using System;

using System.Text;
using System.Data;

using sellaRel.nEmail;
using sellaRel.nLookupData;

using quateBex;
using System.Collections.Generic;
using System.Net.Mail;
using System.Runtime.Serialization;

namespace sellaRel.nSchoolInfo
{
    public class CustomText : BaseObj
    {
        #region construction

        public CustomText() { }

        #endregion construction

        #region variables, parameters, fields, & enums.

        /// <summary>
        /// Backing fields for the column-mapped properties below. None are initialized, so the
        /// string fields stay null until a fill or a caller sets them.
        /// </summary>
        private int _CategoryID;
        private string _CategoryName;
        private Int32 _MessageID;
        private string _MessageName;
        private string _Description;
        private string _DefaultText;
        private string _Placeholders;
        private string _text;
        private bool _customized;

        #region references sysComponents.CustomMessageCategories
        [DataMemberAttribute]
        [DALColumn("message_category_id")]
        public int CategoryID
        {
            get { return _CategoryID; }
            set { _CategoryID = value; }
        }
        [DataMemberAttribute]
        [DALColumn("message_category_name")]
        public string CategoryName
        {
            get { return _CategoryName; }
            set { _CategoryName = value; }
        }
        #endregion references sysComponents.CustomMessageCategories

        #region references sysComponents.CustomMessages

        [DataMemberAttribute]
        [DALColumn("custom_message_id")]
        public Int32 MessageID
        {
            get { return _MessageID; }
            set { _MessageID = value; }
        }
        [DataMemberAttribute]
        [DALColumn("custom_message_name")]
        public string MessageName
        {
            get { return _MessageName; }
            set { _MessageName = value; }
        }
        [DataMemberAttribute]
        [DALColumn("custom_message_description")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        [DataMemberAttribute]
        [DALColumn("custom_message_default")]
        public string DefaultText
        {
            get { return _DefaultText; }
            set { _DefaultText = value; }
        }
        [DataMemberAttribute]
        [DALColumn("custom_message_placeholder")]
        public string Placeholders
        {
            get { return _Placeholders; }
            set { _Placeholders = value; }
        }
        [DataMemberAttribute]
        [DALColumn("custom_message_text")]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        /// <summary>
        /// Maps the "edited" column. This flag is read in, but CustomMessageSave does not send it
        /// back.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("edited")]
        public bool Customized
        {
            get { return _customized; }
            set { _customized = value; }
        }

        #endregion  references sysComponents.CustomMessages

        #endregion variables, parameters, fields, & enums.
        [DataMemberAttribute]
        [WebApiNotExposed]
        public string GetCustomMessage
        {
            // Custom text wins only when it has visible characters. For example, _text = "   "
            // trims to length 0, so _DefaultText is returned. If _DefaultText is also null, the
            // result is null.
            get
            {
                if (_text == null || _text.Trim().Length < 1)
                {
                    return _DefaultText;
                }
                else
                    return _text;
            }
        }

        [DataMemberAttribute]
        [WebApiNotExposed]
        public string BrowserListText
        {
            get
            {
                // Builds fixed HTML that does not depend on any instance data. The outer 400px div
                // holds two 200px left-floated columns, and each column lists three browsers with
                // a 40x40 icon, a name and platforms, separated by double line breaks.
                StringBuilder sb = new StringBuilder(); //(Win),  (Mac), (Win, Mac, Linux)
                sb.Append("<div style='width:400px;font: inherit;'>");

                sb.Append("<div style='float:left;width:200px;font: inherit;'>");
                sb.Append("<img src='/podium/images/browser/ie.gif' width='40' height='40' align='left' style='margin-right: 5px;'>");
                sb.Append("IE 7+<br>");
                sb.Append("(Win);");
                sb.Append("<br>");
                sb.Append("<br>");

                sb.Append("<img src='/podium/images/browser/safari.gif' width='40' height='40' align='left' style='margin-right: 5px;'>");
                sb.Append("Safari 1.3+<br>");
                sb.Append("(Mac);");
                sb.Append("<br>");
                sb.Append("<br>");

                sb.Append("<img src='/podium/images/browser/opera.gif' width='40' height='40' align='left' style='margin-right: 5px;'>");
                sb.Append("Opera 7+<br>");
                sb.Append("(Win, Mac, Linux);");
                // Closes the left column (IE, Safari, Opera). The right column (Firefox, Mozilla,
                // Chrome) follows.
                sb.Append("</div>");

                sb.Append("<div style='float:left;width:200px;font: inherit;'>");
                sb.Append("<img src='/podium/images/browser/firefox.gif' width='40' height='40' align='left' style='margin-right: 5px'>");
                sb.Append("Firefox 2+<br>");
                sb.Append("(Win, Mac, Linux);");
                sb.Append("<br>");
                sb.Append("<br>");

                sb.Append("<img src='/podium/images/browser/mozilla.gif' width='40' height='40' align='left' style='margin-right: 5px;'>");
                sb.Append("Mozilla 1+<br>");
                sb.Append("(Win, Mac, Linux);");
                sb.Append("<br>");
                sb.Append("<br>");

                sb.Append("<img src='/podium/images/browser/chrome.jpg' width='40' height='40' align='left' style='margin-right: 5px;'>");
                sb.Append("Google Chrome<br>");
                sb.Append("(Win, Mac, Linux);");
                sb.Append("<br>");
                sb.Append("<br>");

                // The first </div> closes the right column and the second closes the 400px
                // wrapper, so both are needed for the markup to balance.
                sb.Append("</div>");
                sb.Append("</div>");
                return sb.ToString();
            }
        }

        #region custom text methods

        /// <summary>
        /// Passes catID and isCustomized straight to the provider's CustomMessagesGet.
        /// loggedInUserId is accepted but not used, and no action is logged here.
        /// </summary>
        public static List<CustomText> CustomTextSearch(int SchoolID, int catID, int isCustomized, int loggedInUserId)
        {
            IDataReader result = quateBex.cSqlDataProvider.Instance(SchoolID).CustomMessagesGet(catID, isCustomized);
            return FillList<CustomText>(result);
        }

        /// <summary>
        /// Fetches one message by id and fills a single object. loggedInUserId is not used.
        /// </summary>
        public static CustomText CustomTextGet(int SchoolID, Int32 messageID, int loggedInUserId)
        {
            IDataReader result = quateBex.cSqlDataProvider.Instance(SchoolID).CustomMessageGet(messageID);
            return FillType<CustomText>(result);
        }

        #endregion custom text methods

        /// <summary>
        /// school_id and last_modify_user_id are read with .Value, so the call throws
        /// InvalidOperationException if either is null. Only MessageID and Text are sent; the other
        /// properties are not persisted by this call.
        /// </summary>
        public void CustomMessageSave()
        {
            quateBex.cSqlDataProvider.Instance(school_id.Value).CustomMessageSave(this.MessageID, this.Text, last_modify_user_id.Value);
        }

    }

}
