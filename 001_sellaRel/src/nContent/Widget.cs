/*
 * Saves, deletes and loads a widget through the database provider chosen by its school id,
 * requiring that school id for every instance operation. Create and update make the same save
 * call, passing the widget plus a one-element XML fragment that links it to a group, context value
 * and sort order. The group id is looked up from the school and context label on each save, delete
 * or load, and the save and delete fragments both carry it. Loading fills a new widget from the
 * provider's result for a given context label and value.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.Serialization;
using quateBex;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using sellaRel.nContent;
using System.Text;

namespace sellaRel.nContent
{
    [DataContract]
    public class Widget : BaseObj, IWidget
    {
        /// <summary>
        /// Primary key; DeleteObject only runs the delete when it is greater than zero.
        /// </summary>
        [DataMember]
        [DALColumn("widget_id")]
        public int WidgetId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [DataMember]
        [DALColumn("long_description")]
        public string LongDescription { get; set; }

        /// <summary>
        /// Drives the group id lookup and is written into the save XML, so it must be set before
        /// save, delete or load.
        /// </summary>
        [DataMember]
        public int ContextLabelId { get; set; }

        [DataMember]
        public int ContextValue { get; set; }

        [DataMember]
        public int SortOrder { get; set; }

        #region Bus/Dal Calls

        /// <summary>
        /// Identical to UpdateObject: the provider's WidgetSave is expected to decide between
        /// insert and update, and its return value is passed straight back.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            if (school_id != null)
                return ((IDbDataProviderForWidget)DbProviderFactory.GetDbProvider((int)school_id)).WidgetSave(loggedInUserId, BuildSaveGroupXml(), this);

            throw new cBLException("CreateObject cannot be called on an object without a school id.", ExceptionCode.BLLIncompleteBLObject);
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            if (school_id != null)
                return ((IDbDataProviderForWidget)DbProviderFactory.GetDbProvider((int)school_id)).WidgetSave(loggedInUserId, BuildSaveGroupXml(), this);

            throw new cBLException("UpdateObject cannot be called on an object without a school id.", ExceptionCode.BLLIncompleteBLObject);
        }
        /// <summary>
        /// Checks the school id first, then the widget id, so an object lacking both reports the
        /// missing school id; a successful delete always returns 0 whatever the provider did.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {            
            if(school_id != null)
            {
                if (this.WidgetId > 0)
                {
                    ((IDbDataProviderForWidget)DbProviderFactory.GetDbProvider((int)school_id)).WidgetDelete(loggedInUserId, BuildDeleteGroupXml(), 0, 1, this);
                    return 0;
                }

                throw new cBLException("Topic ID is Required for Delete: " + this.GetType().Name, ExceptionCode.BLLMissingId);
            }

            throw new cBLException("DeleteObject cannot be called on an object without a school id.", ExceptionCode.BLLIncompleteBLObject);
        }
        /// <summary>
        /// Resolves the group id with a separate provider call before fetching, so one load makes
        /// two database round trips.
        /// </summary>
        public static Widget WidgetGet(int schoolId, int contextLabelId, int contextValue)
        {
            return cCBO.FillType<Widget>(((IDbDataProviderForWidget)DbProviderFactory.GetDbProvider(schoolId)).WidgetGet(Widget.WidgetGroupId(schoolId, contextLabelId), contextLabelId, contextValue));
        }
        /// <summary>
        /// Produces a fragment shaped like Groups/Data with attributes such as group_id and
        /// context_value; with no school id it returns an empty string.
        /// </summary>
        private string BuildSaveGroupXml()
        {
            StringBuilder sb = new StringBuilder("");

            if (school_id != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                // With the declaration omitted, WriteStartDocument below adds nothing, leaving
                // only the Groups element in the output.
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    try
                    {
                        writer.WriteStartDocument();

                        writer.WriteStartElement("Groups");
                        writer.WriteStartElement("Data");
                        int groupId = Widget.WidgetGroupId((int)school_id, this.ContextLabelId);
                        writer.WriteAttributeString("group_id", groupId.ToString());
                        writer.WriteAttributeString("context_label_id", this.ContextLabelId.ToString());
                        writer.WriteAttributeString("context_value", this.ContextValue.ToString());
                        // Selected and primary flags are always written as 1, and exp_date is
                        // always empty.
                        writer.WriteAttributeString("selected", "1");
                        writer.WriteAttributeString("primary_ind", "1");
                        // The current local date and time is written here in the culture-independent
                        // sortable form.
                        writer.WriteAttributeString("pub_date", DateTime.Now.ToString("s"));
                        writer.WriteAttributeString("exp_date", "");
                        writer.WriteAttributeString("sort_order", this.SortOrder.ToString());
                        writer.WriteEndElement();
                        writer.WriteEndElement();

                        writer.WriteEndDocument();
                        writer.Close();
                    }
                    catch (Exception)
                    {
                        // Any failure while writing discards partial output and is passed on,
                        // so WidgetSave never runs with an empty or truncated fragment.
                        sb.Remove(0, sb.Length);
                        throw;
                    }
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Same shape as the save fragment but carries only group_id, which the delete needs to
        /// identify the group link.
        /// </summary>
        private string BuildDeleteGroupXml()
        {
            StringBuilder sb = new StringBuilder("");
            if (school_id != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    try
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("Groups");
                        writer.WriteStartElement("Data");
                        writer.WriteAttributeString("group_id", Widget.WidgetGroupId((int)school_id, this.ContextLabelId).ToString());
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Close();
                    }
                    catch (Exception)
                    {
                        sb.Remove(0, sb.Length);
                        throw;
                    }
                }
            }

            return sb.ToString();

        }
        /// <summary>
        /// Passes the literal "W" with the context label to the text provider's group lookup for
        /// this school.
        /// </summary>
        public static int WidgetGroupId(int schoolId, int contextLabelId)
        {
            return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextGroupIDGet(contextLabelId, "W");
        }
        #endregion

    }
}
