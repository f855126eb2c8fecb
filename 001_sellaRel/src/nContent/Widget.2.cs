/*
 * Holds a widget whose saves and deletes go through the database provider for its school, each
 * sent with a small XML document that ties the widget to a group. CreateObject and UpdateObject
 * make the same WidgetSave call with the same generated XML and differ only in their error
 * message; DeleteObject calls WidgetDelete with a shorter XML. Both XML builders look up the group
 * id through WidgetGroupId from ContextLabelId, so school_id and ContextLabelId must be set before
 * any of these run.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

using sellaRel.nMembershipProvider;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;


using clEnum;
using clEnum.nMembershipProvider;

namespace sellaRel.nContent
{
    public class Widget : BaseObj, IWidget
    {
        private int _widgetId;
        private string _shortDescription;
        private string _longDescription;

        #region Public Properties

        [DALColumn("widget_id")]
        public int WidgetId
        {
            get
            {
                return _widgetId;
            }
            set
            {
                _widgetId = value;
            }
        }

        [DALColumn("short_description")]
        public string ShortDescription
        {
            get
            {
                return _shortDescription;
            }
            set
            {
                _shortDescription = value;
            }
        }

        [DALColumn("long_description")]
        public string LongDescription
        {
            get
            {
                return _longDescription;
            }
            set
            {
                _longDescription = value;
            }
        }

        /// <summary>
        /// ContextLabelId picks the group in both XML builders; ContextValue and SortOrder go only
        /// into the save XML. None of the three has a DALColumn attribute.
        /// </summary>
        public int ContextLabelId { get; set; }

        public int ContextValue { get; set; }

        public int SortOrder { get; set; }

        #endregion Public Properties

        #region Private Methods

        protected override int CreateObject(int loggedInUserId)
        {
            // Without a school id there is no provider to call, so the method throws
            // ParameterValueInvalid instead.
            if (school_id.HasValue)
            {
                return DbProviderFactory.GetDbProvider(school_id.Value).WidgetSave(loggedInUserId, this.BuildSaveGroupXml(), this);
            }
            else
            {
                throw new nBlExceptions.cBLException("CreateObject cannot be called on an object without a school id.", nBlExceptions.ExceptionCode.ParameterValueInvalid);
            }
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            if (school_id.HasValue)
            {
                return DbProviderFactory.GetDbProvider(school_id.Value).WidgetSave(loggedInUserId, this.BuildSaveGroupXml(), this);
            }
            else
            {
                throw new nBlExceptions.cBLException("UpdateObject cannot be called on an object without a school id.", nBlExceptions.ExceptionCode.ParameterValueInvalid);
            }
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            if (school_id.HasValue)
            {
                // Only a positive widget id reaches WidgetDelete, and the method then returns 0
                // rather than an id.
                if (_widgetId > 0)
                {
                    DbProviderFactory.GetDbProvider(school_id.Value).WidgetDelete(loggedInUserId, this.BuildDeleteGroupXml(), 0, 1, this);
                    return 0;
                }
                else
                {
                    throw new nBlExceptions.cBLException("Topic ID is Required for Delete: " + this.GetType().Name, nBlExceptions.ExceptionCode.MissingParameter);
                }
            }
            else
            {
                throw new nBlExceptions.cBLException("DeleteObject cannot be called on an object without a school id.", nBlExceptions.ExceptionCode.ParameterValueInvalid);
            }
        }

        /// <summary>
        /// Writes one Data element inside a Groups element, with attributes for group id, context
        /// label, context value, fixed selected and primary flags, publish and expiry dates and
        /// sort order. It returns an empty string when school_id is null.
        /// </summary>
        private string BuildSaveGroupXml()
        {
            StringBuilder strbXml = new StringBuilder("");
            XmlWriter xmlw = null;
            // CheckCharacters rejects characters that are invalid in XML, and OmitXmlDeclaration
            // keeps out the declaration that WriteStartDocument would otherwise emit.
            XmlWriterSettings xmlws = new XmlWriterSettings
                                            {
                                                CheckCharacters = true,
                                                CloseOutput = true,
                                                OmitXmlDeclaration = true
                                            };

            int groupID;

            if (school_id.HasValue)
            {
                xmlw = XmlWriter.Create(strbXml, xmlws);

                try
                {
                    xmlw.WriteStartDocument();

                    xmlw.WriteStartElement("Groups");
                    xmlw.WriteStartElement("Data");
                    // Each save queries the database for the group id that matches ContextLabelId
                    // before writing it.
                    groupID = WidgetGroupId((int)school_id, ContextLabelId);
                    xmlw.WriteAttributeString("group_id", groupID.ToString());
                    xmlw.WriteAttributeString("context_label_id", ContextLabelId.ToString());
                    xmlw.WriteAttributeString("context_value", ContextValue.ToString());
                    xmlw.WriteAttributeString("selected", "1");
                    xmlw.WriteAttributeString("primary_ind", "1");
                    // pub_date is the local server time in the sortable yyyy-MM-ddTHH:mm:ss
                    // pattern, and exp_date is always written empty.
                    xmlw.WriteAttributeString("pub_date", DateTime.Now.ToString("s"));
                    xmlw.WriteAttributeString("exp_date", "");
                    xmlw.WriteAttributeString("sort_order", this.SortOrder.ToString());

                    xmlw.WriteEndElement();
                    xmlw.WriteEndElement();

                    xmlw.WriteEndDocument();
                    // Close flushes the writer into the StringBuilder; before that call, the
                    // builder may not hold the full document.
                    xmlw.Close();
                }
                catch (Exception)
                {
                    // On failure the partial XML is cleared before the exception is rethrown, so
                    // the builder holds no half-written document.
                    strbXml.Remove(0, strbXml.Length);
                    throw;
                }
            }

            return strbXml.ToString();
        }

        private string BuildDeleteGroupXml()
        {
            StringBuilder strbXml = new StringBuilder("");
            XmlWriter xmlw = null;
            XmlWriterSettings xmlws = new XmlWriterSettings
                                            {
                                                CheckCharacters = true,
                                                CloseOutput = true,
                                                OmitXmlDeclaration = true
                                            };

            if (school_id.HasValue)
            {
                xmlw = XmlWriter.Create(strbXml, xmlws);

                try
                {
                    xmlw.WriteStartDocument();

                    xmlw.WriteStartElement("Groups");
                    xmlw.WriteStartElement("Data");
                    // The delete document carries only the group id, looked up the same way as for
                    // a save.
                    xmlw.WriteAttributeString("group_id", WidgetGroupId((int)school_id, ContextLabelId).ToString());
                    xmlw.WriteEndElement();
                    xmlw.WriteEndElement();
                    xmlw.WriteEndDocument();
                    xmlw.Close();
                }
                catch (Exception)
                {
                    strbXml.Remove(0, strbXml.Length);
                    throw;
                }
            }

            return strbXml.ToString();
        }

        /// <summary>
        /// Public and static, so callers can resolve a widget group id for a context label without
        /// an instance; it passes the label id and a fixed "W" argument to TextGroupIDGet.
        /// </summary>
        public static int WidgetGroupId(int schoolId, int contextLabelId)
        {
            return DbProviderFactory.GetDbProvider(schoolId).TextGroupIDGet(contextLabelId, "W");
        }

        #endregion Private Methods
    }
}
