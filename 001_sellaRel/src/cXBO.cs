/*
 * Converts business objects to and from XML by reflection, using the property lists and column
 * names supplied by cCBO. Cache XML has the form <obj id="..."><data .../></obj>. ToCacheXml
 * writes it. FillTypeFromCacheObjectXml and FillTypeFromCacheDataXml read it back by loading the
 * data element into an XmlDocument and resolving each property's column name as an XPath. A dotted
 * column name such as address.line1 becomes a nested element on both sides. ToParamXml writes one
 * flat <param> element with the same property writer, while ToSpXml follows an explicit ElementMap
 * tree, and all writers share WriteAttribute for null and type handling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml;
using System.Reflection;
using quateBex;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using System.Collections;

namespace sellaRel
{
    /// <summary>
    /// Transferation of XML and BLL objects and their properties.
    /// </summary>
    public static class cXBO
    {
        /// <summary>
        /// Element and attribute names of the XML format; the readers and writers below both use
        /// them, so they stay in step only while both use these same values.
        /// </summary>
        public const string XmlNodeNameObject = "obj";
        public const string XmlNodeNameParams = "params";
        public const string XmlAttrNameId = "id";
        public const string XmlNodeNameData = "data";
        public const string XmlNodeNameParam = "param";
        /// <summary>
        /// Column name that marks the id property: on write it is matched against the output column
        /// name, and its value goes into the obj element's id attribute and is left out of the data
        /// element; on read it is matched against the input column names.
        /// </summary>
        public const string FieldNameExternalId = "vendor_external_id";
        /// <summary>
        /// Null value for ListMap element names: ToSpElementXml treats a null or empty
        /// ListMap.ElemName as no wrapper, so list items are written straight into the parent
        /// element.
        /// </summary>
        public const string NoWrapperElement = null;

        /// <summary>
        /// Create a new instance of a type and fill it from the type's cache object XML
        /// </summary>
        /// <typeparam name="T">Generic type specification</typeparam>
        /// <param name="xml">XML string</param>
        /// <returns>Object created from XML</returns>
        public static T FillTypeFromCacheObjectXml<T>(string xml) where T : class ,new()
        {
            // default(T) is null because of the class constraint; the null marks that no obj
            // element has been seen yet, and the object is only created once its id attribute has
            // been read.
            T objFillObject = default(T);

            // The property list is fetched once and reused both for the id search and for
            // SetObjectProperties.
            PropertyInfo[] objProperties = cCBO.GetPropertyInfo(typeof(T));

            using (StringReader stringReader = new StringReader(xml))
            using (XmlReader reader = XmlReader.Create(stringReader))
            {
                while (reader.Read())
                {
                    // MoveToElement only moves the reader when it sits on an attribute, so
                    // LocalName below is the name of the node just read.
                    reader.MoveToElement();
                    if (objFillObject == null)
                    {
                        // Nodes before the first obj element are skipped, including any data
                        // element.
                        if (!reader.LocalName.Equals(XmlNodeNameObject))
                            continue;
                        foreach (PropertyInfo objProperty in objProperties)
                        {
                            List<string> columnNames = cCBO.GetInputDalColumnNames(objProperty);
                            // The id property is the first property whose input column names
                            // include vendor_external_id; its value comes from the id attribute,
                            // not from the data element.
                            if (!columnNames.Contains(FieldNameExternalId))
                                continue;
                            string idValue = reader.GetAttribute(XmlAttrNameId);
                            // A missing id attribute and a type without such a property both throw
                            // cBLException, so a returned object always carries its id.
                            if (idValue == null)
                                throw new cBLException("No value for id in cache object XML of type: " + typeof(T).Name, ExceptionCode.XBO);
                            objFillObject = new T();
                            cCBO.SetValueInProperty(objFillObject, objProperty, idValue);
                            break;
                        }
                        if (objFillObject == null)
                            throw new cBLException("No vendor_external_id property on type: " + typeof(T).Name, ExceptionCode.XBO);
                    }
                    // Once the object exists, the first data element after obj supplies the other
                    // properties; the break means later data elements and the rest of the XML are
                    // not read.
                    if (reader.LocalName.Equals(XmlNodeNameData))
                    {
                        SetObjectProperties(reader, objFillObject, objProperties);
                        break;
                    }
                }
                reader.Close();
            }
            // Reached when the XML has no obj element at all, for example input that is only a
            // data element; FillTypeFromCacheDataXml reads that form.
            if (objFillObject == null)
                throw new cBLException("No <" + XmlNodeNameObject + "> element in cache object XML of type: " + typeof(T).Name, ExceptionCode.XBO);
            return objFillObject;
        }

        /// <summary>
        /// Determine the output column name of the property info.
        /// </summary>
        /// <param name="propInfo">Property info to get the columns from</param>
        /// <returns>The name of the output column</returns>
        private static string GetOutputDalColumnName(PropertyInfo propInfo)
        {
            // Every write path here gets its column names through this one call with
            // DALColumn.Primary.Primary, so ToCacheXml, ToParamXml and the property writer agree
            // on names.
            return cCBO.GetOutputDalColumnName(propInfo, DALColumn.Primary.Primary);
        }

        /// <summary>
        /// Create a new instance of a type and fill it from the type's cache payload data XML
        /// </summary>
        /// <typeparam name="T">Generic type specification</typeparam>
        /// <param name="xml">XML string</param>
        /// <returns>Object created from XML</returns>
        public static T FillTypeFromCacheDataXml<T>(string xml) where T : class ,new()
        {
            // Unlike the cache object reader, the object is created up front and no id is read; if
            // the XML has no data element, the new unfilled object is returned.
            T objFillObject = new T();

            PropertyInfo[] objProperties = cCBO.GetPropertyInfo(typeof(T));

            using (StringReader stringReader = new StringReader(xml))
            using (XmlReader reader = XmlReader.Create(stringReader))
            {
                while (reader.Read())
                {
                    reader.MoveToElement();
                    // Only the first data element is loaded; anything after it is left unread.
                    if (reader.LocalName.Equals(XmlNodeNameData))
                    {
                        SetObjectProperties(reader, objFillObject, objProperties);
                        break;
                    }
                }
                reader.Close();
            }
            return objFillObject;
        }

        /// <summary>
        /// Set the properties of an object from XML
        /// </summary>
        /// <typeparam name="T">Generic type specification</typeparam>
        /// <param name="reader">XML reader to use for iteration</param>
        /// <param name="objFillObject">The object to fill with the property values</param>
        /// <param name="objProperties">The types of each property</param>
        private static void SetObjectProperties<T>(XmlReader reader, T objFillObject, PropertyInfo[] objProperties)
        {
            //load the data element (and down) into an XmlDocument that we can xPath into
            XmlDocument xmlDoc = new XmlDocument();
            // XmlDocument.Load with a reader positioned on an element reads that element and its
            // descendants, so the document root is data and the XPaths built in
            // SetObjectProperties2 must start with data.
            xmlDoc.Load(reader);
            // An empty sub path means properties are looked up directly under the data element.
            SetObjectProperties2<T>(xmlDoc, objFillObject, objProperties, "");
        }

        /// <summary>
        /// Recursive splitting up of the XML element to set the properties
        /// </summary>
        /// <typeparam name="T">Generic type of objFillObject</typeparam>
        /// <param name="xmlDoc">The xml document of the data element (incl. the data element)</param>
        /// <param name="objFillObject">The object to fill the properties on</param>
        /// <param name="objProperties">Property info of objFillObject</param>
        /// <param name="subElemPath">Current path to traverse in the XML</param>
        private static void SetObjectProperties2<T>(XmlDocument xmlDoc, T objFillObject, PropertyInfo[] objProperties, string subElemPath)
        {
            // Each property is tried with each of its input column names in order; the first
            // column that yields a value sets the property, and the rest are skipped.
            foreach (PropertyInfo objProperty in objProperties)
            {
                    List<string> columnNames = cCBO.GetInputDalColumnNames(objProperty);
                    foreach (string columnName in columnNames)
                    {
                        //if the current element isn't the same as the desired element then continue down the tree
                        string subChild;
                        string localSubPath;
                        // Only the first dot splits the name: with subElemPath "" the column
                        // "address.line1" gives subChild "/address" and localSubPath "line1",
                        // while a column without a dot keeps the current path.
                        int sep = columnName.IndexOf('.');
                        if (sep > 0)
                        {
                            subChild = subElemPath + "/" + columnName.Substring(0, sep);
                            localSubPath = columnName.Substring(sep + 1);
                        }
                        else
                        {
                            subChild = subElemPath;
                            localSubPath = columnName;
                        }
                        String attributeXPath = Convert.ToString(XmlNodeNameData + subChild + "/@" + localSubPath);
                        // The attribute form is tried first; for the example the XPath is
                        // data/address/@line1, and its text is passed as a string to
                        // cCBO.SetValueInProperty.
                        XmlNode xmlElement = xmlDoc.SelectSingleNode(attributeXPath);
                        object value = null;
                        if (xmlElement != null)
                        {
                            value = xmlElement.InnerText;
                        }
                        else
                        {
                            String elementXPath = Convert.ToString(XmlNodeNameData + subChild + "/" + localSubPath);
                            // Without the attribute, an element data/address/line1 is looked for;
                            // if neither exists, the next column name is tried and the property
                            // keeps its current value.
                            XmlNode xmlNodeElement = xmlDoc.SelectSingleNode(elementXPath);
                            if (xmlNodeElement == null)
                                continue;
                            // An element means a nested object. A new instance of the property
                            // type is created, which needs a public parameterless constructor, and
                            // it is filled by recursion with the path extended to /address/line1,
                            // so the nested type's columns resolve relative to that element.
                            object objSubPropObject = Activator.CreateInstance(objProperty.PropertyType);
                            PropertyInfo[] subProperties = cCBO.GetPropertyInfo(objProperty.PropertyType);
                            SetObjectProperties2(xmlDoc, objSubPropObject, subProperties, subChild + "/" + localSubPath);
                            value = objSubPropObject;
                        }
                        if (value == null)
                            break;
                        // The value is either the attribute text or the filled nested object;
                        // after it is set the loop stops, so later column names cannot overwrite
                        // it.
                        cCBO.SetValueInProperty(objFillObject, objProperty, value);
                        break;
                    }
            }
        }

        /// <summary>
        /// Create an XML string from a BLL object
        /// </summary>
        /// <param name="bllObject">The object to be converted</param>
        /// <returns>XML string</returns>
        public static string ToCacheXml(object bllObject)
        {
            StringBuilder xml = new StringBuilder();
            PropertyInfo[] objProperties = cCBO.GetPropertyInfo(bllObject.GetType());

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            // The result carries no XML declaration, only <obj id="..."><data .../></obj>.
            xmlWriterSettings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(xml, xmlWriterSettings))
            {
                if (writer == null)
                    throw new cBLException("Unable to create XmlWriter", ExceptionCode.XBO);

                writer.WriteStartDocument();
                writer.WriteStartElement(XmlNodeNameObject.ToString());

                //find the external_id property, map it to the id attribute of the main element (<obj>)
                bool idFound = false;
                // The id is taken from the first property whose output column name is
                // vendor_external_id.
                foreach (PropertyInfo pInfo in objProperties)
                {
                    string columnName = GetOutputDalColumnName(pInfo);
                    if (columnName.Equals(FieldNameExternalId))
                    {
                        object idObject = pInfo.GetValue(bllObject, null);
                        // A null id returns an empty string instead of XML, and leaving the using
                        // block still disposes the writer; callers get "" rather than an
                        // exception, so they must check for it.
                        if (idObject == null)
                            return "";
                        writer.WriteAttributeString(XmlAttrNameId.ToString(), idObject.ToString());
                        idFound = true;
                        break;
                    }
                }
                // A type without the id property throws, so every non-empty result carries an id
                // attribute.
                if (!idFound)
                    throw new cBLException("Type '" + bllObject.GetType().Name + "' doesn't have property: " + FieldNameExternalId);

                writer.WriteStartElement(XmlNodeNameData.ToString());
                // The id field is excluded here because it already sits on obj; this overload
                // turns generic list handling off, so properties that GenericTypeUtility reports
                // as generic lists are left out of cache XML.
                ConvertPropertiesToAttributes(bllObject, writer, objProperties, FieldNameExternalId.ToString());
                writer.WriteEndElement();

                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Close();
            }

            return xml.ToString();
        }

        /// <summary>
        /// Creates elements and attributes from the properties of an object
        /// </summary>
        /// <param name="bllObject">Object which has the properties</param>
        /// <param name="writer">XmlWriter to add the elements</param>
        /// <param name="objProperties">PropertyInfo of all the properties of the BLL object</param>
        /// <param name="fieldToExclude">Exclude particular field (e.g. vendor_external_id should be an id attribute by itself</param>
        private static void ConvertPropertiesToAttributes(object bllObject, XmlWriter writer, PropertyInfo[] objProperties, string fieldToExclude)
        {
            // Starts at the top level, with an empty sub element name and generic list handling
            // off; ToCacheXml, ToParamXml and the nested object branches of WriteAttribute all
            // come through here.
            ConvertPropertiesToAttributes(bllObject, writer, objProperties, "", fieldToExclude, false);
        }

        /// <summary>
        /// Assists with recursion, doesn't handle generic lists
        /// </summary>
        /// <param name="bllObject">Object which has the properties</param>
        /// <param name="writer">XmlWriter to add the elements</param>
        /// <param name="objProperties">PropertyInfo of all the properties of the BLL object</param>
        /// <param name="subElemName">Sub element names to be handled</param>
        /// <param name="fieldToExclude">Exclude particular field (e.g. vendor_external_id should be an id attribute by itself</param>
        /// <param name="handleGenericLists">To process List<> generic lists</param>
        private static void ConvertPropertiesToAttributes(object bllObject, XmlWriter writer, PropertyInfo[] objProperties, string subElemName, string fieldToExclude, bool handleGenericLists)
        {
            // Names of sub elements already written by this call; the list is shared by both
            // passes, so a sub element written in the first pass is not written again in the
            // second.
            List<string> writtenOut = new List<string>();
            // Set when the first pass skips a generic list, so the second pass runs only when
            // there is something for it to write.
            bool foundGenericList = false; //holds if we found any List<> generic lsit
            // WriteAttribute writes a class-typed property as a child element, and XmlWriter takes
            // no attribute after one, so those properties move behind the others, in their order.
            objProperties = objProperties.OrderBy(p => !p.PropertyType.IsValueType && p.PropertyType != typeof(string)
                && p.PropertyType.IsSubclassOf(typeof(Object)) && !typeof(IList).IsAssignableFrom(p.PropertyType)).ToArray();

            //loop through properties, simple ones we can right away, 
            //more complex ones, e.g. List<> need to be handled elsewhere since those generics lists are another object we ahve to get properties
            foreach (PropertyInfo pInfo in objProperties)
            {
                //check to see if this property is supposed to not be set
                DBNotExposed[] dbExclude = (DBNotExposed[])pInfo.GetCustomAttributes(typeof(DBNotExposed), false);
                // DBNotExposed properties are left out entirely; the second pass checks the
                // attribute again before writing a list.
                if (dbExclude.Length > 0)
                    continue;

                //determine the sub element path, e.g. address.line1 => subElemPath=address, column=line1
                string columnName = GetOutputDalColumnName(pInfo);
                string localSubPath;
                string subChild;
                // The split is the same as on read, at the first dot: "address.line1" gives
                // subChild "address" and localSubPath "line1", while "name" gives an empty
                // subChild.
                int sep = columnName.IndexOf('.');
                if (sep > 0)
                {
                    subChild = columnName.Substring(0, sep);
                    localSubPath = columnName.Substring(sep + 1);
                }
                else
                {
                    subChild = "";
                    localSubPath = columnName;
                }

                //keep moving down the tree until we find the sub element that we're supposed to be writing out
                if (!subChild.Equals(subElemName))
                {
                    //write element if we have to, don't write element if we're not supposed to
                    if (subElemName.Length > 0)
                    {
                        // Inside a sub element call, top-level properties and those of other sub
                        // elements belong to the parent call and are skipped here.
                        continue;
                    }
                    //handle element
                    if (subChild.Length > 0)
                    {
                        //don't handle the same sub element more than once
                        if (writtenOut.Contains(subChild))
                        {
                            continue;
                        }
                        // Example: with properties name, address.line1 and address.city at the top
                        // level, name is written as an attribute, address.line1 notes <address>
                        // for after the loop, and address.city is then skipped because address is
                        // already in writtenOut.
                        writtenOut.Add(subChild);
                        continue;
                    }
                }

                //don't write out the id field since that goes into the id attribute of the main element
                if (fieldToExclude != null && localSubPath.Equals(fieldToExclude))
                {
                    // The excluded field is compared on the local name, so it is dropped at every
                    // nesting level; ToParamXml passes null, and then nothing is excluded.
                    continue;
                }

                //find a List generic and skip it
                if (GenericTypeUtility.IsTypeAGenericList(pInfo.PropertyType))
                {
                    // A generic list cannot become an attribute; it is only noted here and, when
                    // handleGenericLists is set, written by the second pass.
                    foundGenericList = true;
                    continue;
                }

                //write attribute
                WriteAttribute(localSubPath, bllObject, pInfo, writer, null);
            }

            // XmlWriter accepts attributes on an element only before its first child element, so
            // the sub elements, where the recursive call writes line1 and city, come last.
            foreach (string subElement in writtenOut)
            {
                writer.WriteStartElement(subElement);
                ConvertPropertiesToAttributes(bllObject, writer, objProperties, subElement, fieldToExclude, handleGenericLists);
                writer.WriteEndElement();
            }

            //don't go any farther in element creation, the "recursion" is done
            if (!handleGenericLists || !foundGenericList)
            {
                // With handleGenericLists false, the only value the four-argument overload passes,
                // the call ends after the attributes and sub elements.
                return;
            }

            //handle List generics, build element around the list, doing the elements same as above
            foreach (PropertyInfo pInfo in objProperties)
            {
                //determine the sub element path, e.g. address.line1 => subElemPath=address, column=line1
                string columnName = GetOutputDalColumnName(pInfo);
                string localSubPath;
                string subChild;
                // The second pass repeats the same path logic, so each list is written inside the
                // sub element that its column name names.
                int sep = columnName.IndexOf('.');
                if (sep > 0)
                {
                    subChild = columnName.Substring(0, sep);
                    localSubPath = columnName.Substring(sep + 1);
                }
                else
                {
                    subChild = "";
                    localSubPath = columnName;
                }

                //keep moving down the tree until we find the sub element that we're supposed to be writing out
                if (!subChild.Equals(subElemName))
                {
                    //write element if we have to, don't write element if we're not supposed to
                    if (subChild.Length == 0 && subElemName.Length > 0)
                    {
                        continue;
                    }
                    //handle element
                    if (subChild.Length > 0)
                    {
                        //don't handle the same sub element more than once
                        if (writtenOut.Contains(subChild))
                        {
                            continue;
                        }
                        // Sub elements added to writtenOut in the first pass are skipped here, so
                        // this branch only opens sub elements the first pass did not.
                        writtenOut.Add(subChild);
                        writer.WriteStartElement(subChild);
                        ConvertPropertiesToAttributes(bllObject, writer, objProperties, subChild, fieldToExclude, handleGenericLists);
                        writer.WriteEndElement();
                        continue;
                    }
                }

                if (fieldToExclude != null && localSubPath.Equals(fieldToExclude))
                {
                    continue;
                }

                //get actual object
                object objProp = pInfo.GetValue(bllObject, null);
                if (objProp != null)
                {
                    DBNotExposed[] dbExclude = (DBNotExposed[])pInfo.GetCustomAttributes(typeof(DBNotExposed), false);
                    // Among non-null values, only generic lists that are not DBNotExposed and that
                    // cNull.GetNull does not map to DBNull are written; everything else was
                    // handled in the first pass.
                    if (dbExclude.Length <= 0 && !Convert.IsDBNull(cNull.GetNull(objProp)) && !pInfo.PropertyType.IsSubclassOf(typeof(IList)) && GenericTypeUtility.IsTypeAGenericList(pInfo.PropertyType))
                    {
                        // The wrapper element uses the full output column name, so a column
                        // "orders" gives <orders>, and each item becomes a child element named
                        // after its runtime type, such as <Order .../>.
                        string elementName = GetOutputDalColumnName(pInfo);
                        writer.WriteStartElement(elementName);
                        //type of elements for the List<> generic list object
                        foreach (object objSubProp in (IList)objProp)
                        {
                            PropertyInfo[] subProperties = cCBO.GetPropertyInfo(objSubProp.GetType());
                            writer.WriteStartElement(objSubProp.GetType().Name);
                            // Items go through the four-argument overload, so their own generic
                            // list properties are not written.
                            ConvertPropertiesToAttributes(objSubProp, writer, subProperties, "");
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Write out an attribute, primatives and strings only
        /// </summary>
        /// <param name="attributeName">Attribute name to write the value out to</param>
        /// <param name="obj">Object that has the property to get the property from</param>
        /// <param name="propInfo">Propery Information of the property which we will get the value from</param>
        /// <param name="writer">XmlWriter to write to</param>
        /// <param name="nullValue">Specify null value to override the default of null</param>
        private static void WriteAttribute(string attributeName, object obj, PropertyInfo propInfo, XmlWriter writer, string nullValue)
        {
            object value = propInfo.GetValue(obj, null);
            if (value == null)
            {
                // A null value writes nothing unless the caller gives nullValue; ToSpElementXml
                // passes AttributeMap.NullValue, while the property writer passes null, so there
                // null properties are simply left out.
                if (nullValue == null)
                    return;
                value = nullValue;
            }

            // Values that cNull.GetNull maps to DBNull are treated the same as null.
            if (Convert.IsDBNull(cNull.GetNull(value)))
            {
                if (nullValue == null)
                    return;
                value = nullValue;
            }

            if (typeof(IList).IsAssignableFrom(propInfo.PropertyType))
            {
                return;
            }
            else if (propInfo.PropertyType.IsSubclassOf(typeof(Enum)))
            {
                // Enums are written as their integer value, so a member declared as 3 writes "3",
                // not its name.
                writer.WriteAttributeString(attributeName, Convert.ToInt32(value).ToString());
            }
            else if (propInfo.PropertyType.IsAssignableFrom(typeof(System.String)))
            {
                // IsAssignableFrom asks whether a string could be stored in the property, so
                // properties of type string and properties declared as object take this branch and
                // use ToString.
                writer.WriteAttributeString(attributeName, value.ToString());
            }
            else if (propInfo.PropertyType.IsAssignableFrom(typeof(System.Int32)))
            {
                writer.WriteAttributeString(attributeName, Convert.ToInt32(value).ToString());
            }
            else if (propInfo.PropertyType.IsAssignableFrom(typeof(System.Boolean)))
            {
                writer.WriteAttributeString(attributeName, value.ToString());
            }
            else if (propInfo.PropertyType.IsAssignableFrom(typeof(System.DateTime)))
            {
                // DateTime is written with ToString and no format, so the text follows the culture
                // of the current thread.
                writer.WriteAttributeString(attributeName, value.ToString());
            }
            else if (!propInfo.PropertyType.IsValueType && propInfo.PropertyType.IsSubclassOf(typeof(Object)))
            {
                // Any other class type reaches this branch and becomes a child element
                // named after the attribute, holding that value's properties through the same
                // property writer; because it writes an element, it must come after the parent's
                // attributes.
                writer.WriteStartElement(attributeName);
                PropertyInfo[] subProperties = cCBO.GetPropertyInfo(value.GetType());
                ConvertPropertiesToAttributes(value, writer, subProperties, "");
                writer.WriteEndElement();
            }
            else
            {
                // Types not matched above, such as interface types, are written with ToString.
                writer.WriteAttributeString(attributeName, value.ToString());
            }
        }

        /// <summary>
        /// Create an XML string from a BLL object, primatives and strings only
        /// </summary>
        /// <param name="bllObject">Object to create XML from</param>
        /// <returns>XML</returns>
        public static string ToParamXml(object bllObject)
        {
            StringBuilder xml = new StringBuilder();
            PropertyInfo[] objProperties = cCBO.GetPropertyInfo(bllObject.GetType());

            // Lists are rejected with cBLDataTypeException before any XML is written.
            if (typeof(IList).IsAssignableFrom(bllObject.GetType()))
            {
                throw new cBLDataTypeException("ILists cannot be converted to attributes");
            }
            if (GenericTypeUtility.IsTypeAGenericList(bllObject.GetType()))
            {
                throw new cBLDataTypeException("Generic Lists cannot be converted to attributes");
            }

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(xml, xmlWriterSettings))
            {
                if (writer == null)
                    throw new cBLException("Unable to create XmlWriter", ExceptionCode.XBO);

                writer.WriteStartDocument();
                writer.WriteStartElement(XmlNodeNameParam.ToString());

                // Passing null as the excluded field keeps vendor_external_id as an ordinary
                // attribute; the result is one <param .../> element, with nested elements only for
                // dotted columns and object values.
                ConvertPropertiesToAttributes(bllObject, writer, objProperties, null);

                writer.WriteEndElement();
                
                writer.WriteEndDocument();
                writer.Close();
            }

            return xml.ToString();
        }

        /// <summary>
        /// Element and attribute name mappings
        /// </summary>
        public class ElementMap
        {
            /// <summary>
            /// ElemName is the element written for the mapped object, AttributeColl gives its
            /// attributes in order, and ListColl gives its child lists, which are written after all
            /// the attributes.
            /// </summary>
            public string ElemName;
            public AttributeCollection AttributeColl;
            public ListCollection ListColl;

            /// <summary>
            /// Element without any contents
            /// </summary>
            /// <param name="elementName">Name of the element</param>
            public ElementMap(string elementName)
                : this(elementName, null, null) { }

            /// <summary>
            /// Element with normal property/attribute with no lists
            /// </summary>
            /// <param name="elementName">Name of the element</param>
            /// <param name="attributeMaps">Mapping attributes for conversion</param>
            public ElementMap(string elementName, AttributeCollection attributeMaps, ListCollection listMaps)
            {
                ElemName = elementName;
                // Null collections are replaced by empty ones, so ToSpElementXml can loop over
                // both without null checks.
                if (attributeMaps == null) AttributeColl = new AttributeCollection();
                else AttributeColl = attributeMaps;
                if (listMaps == null) ListColl = new ListCollection();
                else ListColl = listMaps;
            }
        }

        /// <summary>
        /// A collection of attribute maps that define how to convert from the BLL object into an XML element
        /// </summary>
        public class AttributeCollection : List<AttributeMap> { }
        /// <summary>
        /// Conversion information to convert attribures
        /// </summary>
        public class AttributeMap
        {
            /// <summary>
            /// AttrName is the output attribute name, PropName is the exact CLR property name
            /// looked up by FindPropInfo rather than a DAL column name, and NullValue is the text
            /// written when the property is null or DBNull; with NullValue null, such attributes
            /// are left out.
            /// </summary>
            public string AttrName;
            public string PropName;
            public string NullValue;

            /// <summary>
            /// Normal conversion where the attribute name, property name in the BLL object, and the XML NodeName is the same
            /// </summary>
            /// <param name="attributeName">Attribute name, propety name, and node name are all the same on the BLL/XML</param>
            public AttributeMap(string attributeName) : this(attributeName, attributeName, null) { }

            /// <summary>
            /// Separate attribute and property names, with no null substitute.
            /// </summary>
            public AttributeMap(string attributeName, string propertyName) : this(attributeName, propertyName, null) { }

            /// <summary>
            /// Default conversion constructor
            /// </summary>
            /// <param name="attributeName"></param>
            /// <param name="propertyName"></param>
            public AttributeMap(string attributeName, string propertyName, string nullValue)
            {
                AttrName = attributeName;
                PropName = propertyName;
                NullValue = nullValue;
            }
        }

        /// <summary>
        /// A collection of list element maps that define how to convert list element types into an XML 
        /// </summary>
        public class ListCollection : List<ListMap>
        {
            /// <summary>
            /// Gets the attribute collection of a contained element map
            /// </summary>
            /// <param name="EMapName">String to match the ElementMap ElemName</param>
            /// <returns>If names match will return Attribute Collect. Else Error.</returns>
            public IList<AttributeMap> AttributeColl(string EMapName)
            {
                // The match is on the nested ElementMap's ElemName, not on ListMap.ElemName, and
                // the first match wins; no match throws cBLException.
                foreach (ListMap lMap in this)
                {
                    if (lMap.ElemMap.ElemName.Equals(EMapName))
                        return lMap.ElemMap.AttributeColl;
                }
                throw new cBLException("No Such property: " + EMapName);
            }
        }
        /// <summary>
        /// Map that specifies how to map a list element type in the BLL
        /// </summary>
        public class ListMap
        {
            /// <summary>
            /// ElemName is the wrapper element around the items (null or empty for none, see
            /// NoWrapperElement), PropName is the property holding the collection, and ElemMap is
            /// the map applied to every item.
            /// </summary>
            public string ElemName;
            public string PropName;
            public ElementMap ElemMap;

            /// <summary>
            /// Element Map constructor.
            /// </summary>
            /// <param name="elementName">String for Element property name</param>
            /// <param name="propertyName">String for PropertyName</param>
            /// <param name="elementMap">Element Map for the property</param>
            public ListMap(string elementName, string propertyName, ElementMap elementMap)
            {
                ElemName = elementName;
                PropName = propertyName;
                ElemMap = elementMap;
            }
        }

        /// <summary>
        /// Create an XML string from a BLL object using custom <see cref="ElementMap"/> definitions  
        /// </summary>
        /// <param name="obj">BLL object to convert</param>
        /// <param name="map">Map with element and attribute name mappings</param>
        /// <returns>XML string</returns>
        public static string ToSpXml(object obj, ElementMap map)
        {
            StringBuilder xml = new StringBuilder();
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(xml, xmlWriterSettings))
            {
                if (writer == null)
                    throw new cBLException("Unable to create XmlWriter", ExceptionCode.XBO);

                writer.WriteStartDocument();
                // The whole output comes from one recursive walk of the map, starting at its root
                // element.
                ToSpElementXml(obj, map, writer);
                writer.WriteEndDocument();
                writer.Close();
            }
            return xml.ToString();
        }

        /// <summary>
        /// Iterate recursively to create XML SP elements with custom element and attribute names.
        /// </summary>
        /// <param name="obj">Object to extract element values from</param>
        /// <param name="map">ElementMap to determine element and attribute name mappings</param>
        /// <param name="writer">XmlWriter to write the output with</param>
        private static void ToSpElementXml(object obj, ElementMap map, XmlWriter writer)
        {
            // Example: ElementMap "order" with AttributeMap("id", "OrderId") and ListMap("lines",
            // "Lines", ElementMap "line" with AttributeMap("sku")) writes <order
            // id="7"><lines><line sku="A" /><line sku="B" /></lines></order> for OrderId 7 and two
            // items.
            writer.WriteStartElement(map.ElemName);
            // Properties are read from the runtime type of each object, so list items of different
            // types are each looked up on their own type.
            PropertyInfo[] objProperties = cCBO.GetPropertyInfo(obj.GetType());
            // All attributes are written before any list, since XmlWriter accepts attributes only
            // before child elements.
            foreach (AttributeMap smap in map.AttributeColl)
            {
                PropertyInfo pInfo = FindPropInfo(objProperties, smap.PropName);
                WriteAttribute(smap.AttrName, obj, pInfo, writer, smap.NullValue);
            }
            foreach (ListMap lmap in map.ListColl)
            {
                PropertyInfo pInfo = FindPropInfo(objProperties, lmap.PropName);
                object o = pInfo.GetValue(obj, null);
                // The property value is cast to ICollection, so the mapped property must hold a
                // collection; a value of any other type throws InvalidCastException.
                ICollection list = (ICollection)o;
                if (list == null)
                    continue;
                if (!string.IsNullOrEmpty(lmap.ElemName))
                    writer.WriteStartElement(lmap.ElemName);
                foreach (object subObj in list)
                {
                    // Every item is written with the same ElemMap, and the recursion lets items
                    // carry their own lists.
                    ToSpElementXml(subObj, lmap.ElemMap, writer);
                }
                if (!string.IsNullOrEmpty(lmap.ElemName))
                    writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Find a PropertyInfo from a name, handles a select/case on each property to match on
        /// </summary>
        /// <param name="objProperties">Collection of PropertyInfo to search on</param>
        /// <param name="propName">Name of the property to match</param>
        /// <returns>The PropertyInfo with a matching name</returns>
        private static PropertyInfo FindPropInfo(PropertyInfo[] objProperties, string propName)
        {
            PropertyInfo pInfo = null;
            foreach (PropertyInfo p in objProperties)
            {
                // The match is exact and case-sensitive on the CLR property name, and the first
                // match is used.
                if (p.Name.Equals(propName))
                {
                    pInfo = p;
                    break;
                }
            }
            if (pInfo == null)
                throw new cBLException("Property not found: " + propName);
            return pInfo;
        }
    }
}
