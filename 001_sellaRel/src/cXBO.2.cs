/*
 * Converts business objects to and from XML by reflection over their properties. ToCacheXml writes
 * an <obj id> element holding a <data> element, whose attributes and child elements come from the
 * output DAL column names. FillTypeFromCacheObjectXml and FillTypeFromCacheDataXml read that shape
 * back through XPath lookups on input column names. ToParamXml writes the same attribute form
 * under a <param> root. ToSpXml ignores column names and follows an ElementMap tree that names
 * each element, attribute and list explicitly. WriteAttribute is shared by both writing paths and
 * decides, per property type, whether a value becomes an attribute, a nested element or nothing.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;

namespace sellaRel
{
    /// <summary>
    /// Every member is static, and only the nested map classes hold data, so the conversions need
    /// no setup and no order of calls.
    /// </summary>
    public static class cXBO
    {
        // ===============================
        // -----  LITERAL STRINGS
        // ===============================

        public const string XmlNodeNameObject = "obj";
        public const string XmlNodeNameParams = "params";

        /// <summary>
        /// Name of the attribute on &lt;obj&gt; that carries the external id; the reader looks it
        /// up with the same constant.
        /// </summary>
        public const string XmlAttrNameId = "id";

        public const string XmlNodeNameData = "data";

        #region Old-style xml

        /// <summary>
        /// Root element name used by ToParamXml.
        /// </summary>
        public const string XmlNodeNameParam = "param";

        /// <summary>
        /// Column name that marks the id property. ToCacheXml matches it against output column
        /// names, FillTypeFromCacheObjectXml matches it against input column names, and ToCacheXml
        /// keeps it out of &lt;data&gt;.
        /// </summary>
        public const string FieldNameExternalId = "vendor_external_id";

        #endregion

        /// <summary>
        /// Given as a ListMap element name, it makes list items go straight into the parent
        /// element; ToSpElementXml treats null and empty names alike.
        /// </summary>
        public const string NoWrapperElement = null;

        // ===============================
        // -----  XML SUB-ROUTINES
        // ===============================

        /// <summary>
        /// To the cache object XML.
        /// 
        /// Note bllObject should have an Public Attribute DALColumn "vendor_external_id")"
        /// 
        /// </summary>
        /// <param name="bllObject">The BLL object.</param>
        /// <returns></returns>
        public static string ToCacheXml(object bllObject)
        {
                        
            StringBuilder sb = new StringBuilder();
            // The same property array drives both the id search and the attribute pass. If several
            // properties map to vendor_external_id, the first one in this array wins.
            PropertyInfo[] objProperties = cCBO.GetPropertyInfo(bllObject.GetType());

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.OmitXmlDeclaration = true;


            using (XmlWriter writer = XmlWriter.Create(sb, xmlWriterSettings))
            {

                if (writer == null)
                {
                    throw new cBLException("Unable to create XmlWriter", ExceptionCode.ConvertExceptionObjectToXml);
                }

                // ** Handle element '<obj>'.
                writer.WriteStartDocument();
                writer.WriteStartElement(XmlNodeNameObject.ToString());

                // The id has to be written as an attribute of <obj> before any child element is
                // opened, so it is searched for first.
                bool foundID = false;

                foreach (PropertyInfo objProperty in objProperties)
                {
                    PropertyInfo propInfo = objProperty;
                    string outputColumnName = GetOutputDalColumnName(propInfo);

                    // The match is on the output column name, not on the property name.
                    if (outputColumnName.Equals(FieldNameExternalId))
                    {
                        object propertyValue = propInfo.GetValue(bllObject, null);

                        if(propertyValue == null)
                        {
                            // A null id makes the method return an empty string instead of XML,
                            // and nothing else about the object is written.
                            return "";
                        }

                        writer.WriteAttributeString(XmlAttrNameId.ToString(), propertyValue.ToString());
                        foundID = true;
                        break;
                    }
                }

                if(!foundID)
                {
                    // A type with no property mapped to vendor_external_id cannot be written; this
                    // cBLException carries no ExceptionCode.
                    throw new cBLException("Type '" + bllObject.GetType().Name + "' doesn't have property: " + FieldNameExternalId);
                }





                // ** Handle element '<data>'.
                writer.WriteStartElement(XmlNodeNameData.ToString());

                // Parse each BusinessObject Property into an Xml Attribute.
                ConvertPropertiesToAttributes(bllObject, writer, objProperties, FieldNameExternalId.ToString());

                // xml-writer will automatically convert all attributes according to our needs above.
                writer.WriteEndElement();
                writer.WriteEndElement();


                writer.WriteEndDocument();
                writer.Close();
            }


            // For a type with id 42 and a Name property holding "Ann", the result is roughly <obj
            // id="42"><data Name="Ann" /></obj>.
            return sb.ToString();
        }



        /// <summary>
        /// Parses an object and it's property names/values into Xml Attributes (for handling Grid Contexts).
        /// </summary>
        /// <param name="bllObject">The BLL object.</param>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        private static void ConvertPropertiesToAttributes(object bllObject, XmlWriter writer, PropertyInfo[] objProperties, string fieldToExclude)
        {
            ConvertPropertiesToAttributes(bllObject, writer, objProperties, "", fieldToExclude, false);

        }
        /// <summary>
        /// Writes attributes for properties whose output column has no dot (at top level, when
        /// subElemName is empty), or whose text before the first dot equals subElemName. After that
        /// it writes one child element per distinct dotted prefix found at top level, filled by a
        /// recursive call with that prefix. For example, columns "Name" and "addr.city" give
        /// &lt;data Name="..."&gt;&lt;addr city="..."/&gt;&lt;/data&gt;.
        /// </summary>
        private static void ConvertPropertiesToAttributes(object bllObject, XmlWriter writer, PropertyInfo[] objProperties, string subElemName, string fieldToExclude, bool handleGenericLists)
        {
            // List of subElements
            List<string> subElements = new List<string>();
            // Set when a generic list property was skipped in the attribute pass; the last pass
            // runs only when this is set and handleGenericLists is true.
            bool hasGenericCollection = false;
            // Class-typed properties become child elements in WriteAttribute, and no attribute may
            // follow one, so they go behind the others, in their order.
            objProperties = objProperties.OrderBy(p => !p.PropertyType.IsValueType && p.PropertyType != typeof(string)
                && p.PropertyType.IsSubclassOf(typeof(Object)) && !typeof(IList).IsAssignableFrom(p.PropertyType)).ToArray();

            foreach (PropertyInfo objProperty in objProperties)
            {
                PropertyInfo propInfo = objProperty;

                // Properties marked DBNotExposed produce no output at all.
                DBNotExposed[] isDBNotExposed = (DBNotExposed[])propInfo.GetCustomAttributes(typeof(DBNotExposed), false);
                if (isDBNotExposed.Length > 0)
                {
                    continue;
                }

                string outputColumnName = GetOutputDalColumnName(propInfo);

                string propSubElemName;
                string propName;
                // Only the first dot splits the name: "a.b.c" gives element "a" and attribute name
                // "b.c". A dot at index 0 does not split, so the whole name is used.
                int elemPos = outputColumnName.IndexOf('.');

                if (elemPos > 0)
                {
                    propSubElemName = outputColumnName.Substring(0, elemPos);
                    propName = outputColumnName.Substring(elemPos + 1);
                }
                else
                {
                    propSubElemName = "";
                    propName = outputColumnName;
                }


                if (!propSubElemName.Equals(subElemName))
                {
                    // Inside a sub-element pass, undotted properties belong to the parent element
                    // and are skipped.
                    if ((propSubElemName.Length == 0) && (subElemName.Length > 0))
                    {
                        continue;
                    }

                    // --- IT'S AN OBJECT!!!
                    if (propSubElemName.Length > 0)
                    {
                        // Prefixes are collected only at top level. In a nested pass, a property
                        // with a different prefix is simply skipped, so each column name nests one
                        // level deep.
                        if ((subElemName.Length == 0) && !subElements.Contains(propSubElemName))
                        {
                            // First time visiting this node - create attribs
                            subElements.Add(propSubElemName);
                        }
                        continue;
                    }
                }

                // This property is OK provided it's not excluded.
                if (propName.Equals(fieldToExclude))
                {
                    continue;
                }

                // Can't be attributes!
                if(GenericTypeUtility.IsTypeAGenericList(propInfo.PropertyType))
                {
                    hasGenericCollection = true;
                    continue;
                }

                WriteAttribute(propName, bllObject, propInfo, writer, null);

            }

            // Sub-elements come after every attribute of the current element, in the order their
            // prefixes were first seen.
            foreach (string subElement in subElements)
            {
                writer.WriteStartElement(subElement);
                ConvertPropertiesToAttributes(bllObject, writer, objProperties, subElement, fieldToExclude, handleGenericLists);
                writer.WriteEndElement();
            }

            // Reached only with handleGenericLists true. Each non-null generic list is written as
            // an element named by its column, holding one element per item named after the item's
            // runtime type, with the item's properties as attributes.
            if(handleGenericLists && hasGenericCollection)
            {
                foreach (PropertyInfo objProperty in objProperties)
                {
                    PropertyInfo propInfo = objProperty;

                    string outputColumnName = GetOutputDalColumnName(propInfo);

                    string propSubElemName;
                    string propName;
                    int elemPos = outputColumnName.IndexOf('.');

                    if (elemPos > 0)
                    {
                        propSubElemName = outputColumnName.Substring(0, elemPos);
                        propName = outputColumnName.Substring(elemPos + 1);
                    }
                    else
                    {
                        propSubElemName = "";
                        propName = outputColumnName;
                    }


                    if (!propSubElemName.Equals(subElemName))
                    {
                        if ((propSubElemName.Length == 0) && (subElemName.Length > 0))
                        {
                            continue;
                        }

                        // --- IT'S AN OBJECT!!!
                        if (propSubElemName.Length > 0)
                        {
                            // Prefixes already in subElements were written by the loop above, so
                            // only prefixes not yet seen open an element here.
                            if (!subElements.Contains(propSubElemName))
                            {
                                // First time visiting this node - create attribs
                                subElements.Add(propSubElemName);
                                writer.WriteStartElement(propSubElemName);
                                ConvertPropertiesToAttributes(bllObject, writer, objProperties, propSubElemName, fieldToExclude, handleGenericLists);
                                writer.WriteEndElement();
                            }
                            continue;
                        }
                    }

                    // This property is OK provided it's not excluded.
                    if (propName.Equals(fieldToExclude))
                    {
                        continue;
                    }

                    // Null values, and values that cNull.GetNull turns into DBNull, write nothing.
                    object resultPropValue = propInfo.GetValue(bllObject, null);
                    if (resultPropValue == null)
                    {
                        // oh, well..
                        continue;
                    }
                    DBNotExposed[] isDBNotExposed = (DBNotExposed[])propInfo.GetCustomAttributes(typeof(DBNotExposed), false);
                    if (isDBNotExposed.Length > 0)
                    {
                        continue;
                    }
                    if (Convert.IsDBNull(cNull.GetNull(resultPropValue)))
                    {
                        continue;
                    }
                    if (propInfo.PropertyType.IsSubclassOf(typeof(IList)))
                    {
                        continue;
                    }
                    if (GenericTypeUtility.IsTypeAGenericList(propInfo.PropertyType))
                    {
                        string elementForList = GetOutputDalColumnName(propInfo);

                        writer.WriteStartElement(elementForList);

                        IList resultList = (IList)resultPropValue;

                        foreach (object obj in resultList)
                        {
                            PropertyInfo[] subClassProps = cCBO.GetPropertyInfo(obj.GetType());
                            writer.WriteStartElement(obj.GetType().Name);

                            // Items go through the four-argument overload, which passes
                            // handleGenericLists false, so lists inside an item are not expanded.
                            ConvertPropertiesToAttributes(obj, writer, subClassProps, "");

                            writer.WriteEndElement();

                        }

                        writer.WriteEndElement();
                    }



                }

            }
        }

        /// <summary>
        /// Writes one property of obj under attributeName. A null or DBNull value is skipped unless
        /// nullValue is given; in that case nullValue is written in its place, going through the
        /// type branches below.
        /// </summary>
        private static void WriteAttribute(string attributeName, object obj, PropertyInfo propInfo, XmlWriter writer, string nullValue)
        {
            object resultPropValue = propInfo.GetValue(obj, null);
            if (resultPropValue == null)
            {
                if (nullValue == null)
                {
                    return;
                }
                resultPropValue = nullValue;
            }
            if (Convert.IsDBNull(cNull.GetNull(resultPropValue)))
            {
                if (nullValue == null)
                {
                    return;
                }
                resultPropValue = nullValue;
            }
            // Any type assignable to IList, including generic lists, is never written here, even
            // when a nullValue is given.
            if (typeof(IList).IsAssignableFrom(propInfo.PropertyType))
            {
                return;
            }

            // Enums are written as their integer value: a member with value 2 gives "2", not its
            // name.
            if (propInfo.PropertyType.IsSubclassOf(typeof(Enum)))
            {
                writer.WriteAttributeString(attributeName, Convert.ToInt32(resultPropValue).ToString());
            }
            else if (propInfo.PropertyType.IsAssignableFrom(typeof(string)))
            {
                writer.WriteAttributeString(attributeName, resultPropValue.ToString());
            }
            else if (propInfo.PropertyType.IsAssignableFrom(typeof(int)))
            {
                // Convert.ToInt32 also parses a string nullValue such as "0".
                writer.WriteAttributeString(attributeName, Convert.ToInt32(resultPropValue).ToString());
            }
            else if (propInfo.PropertyType.IsAssignableFrom(typeof(bool)))
            {
                // bool is written as "True" or "False".
                writer.WriteAttributeString(attributeName, resultPropValue.ToString());

            }
            else if (propInfo.PropertyType.IsAssignableFrom(typeof(DateTime)))
            {
                // DateTime uses ToString, so the text follows the current culture.
                writer.WriteAttributeString(attributeName, resultPropValue.ToString());
            }
            else if (!propInfo.PropertyType.IsValueType && propInfo.PropertyType.IsSubclassOf(typeof(Object)))
            {
                // Any other reference type becomes a child element named attributeName, with the
                // value's own properties written as its attributes.
                writer.WriteStartElement(attributeName);
                PropertyInfo[] subClassProps = cCBO.GetPropertyInfo(resultPropValue.GetType());
                ConvertPropertiesToAttributes(resultPropValue, writer, subClassProps, "");
                writer.WriteEndElement();
            }
            else
            {
                // Remaining value types, such as decimal or double, fall back to ToString.
                writer.WriteAttributeString(attributeName, resultPropValue.ToString());
            }
        }

        /// <summary>
        /// Reads ToCacheXml output. The first &lt;obj&gt; element creates T and sets, from the id
        /// attribute, the property whose input column names include vendor_external_id. The first
        /// &lt;data&gt; element after it then fills the other properties.
        /// </summary>
        public static T FillTypeFromCacheObjectXml<T>(string xml) where T : class, new()
        {
            T retVal = default(T);

            PropertyInfo[] props = cCBO.GetPropertyInfo(typeof(T));

            using (XmlReader xmlReader = XmlReader.Create(new StringReader(xml)))
            {

                while (xmlReader.Read())
                {
                    xmlReader.MoveToElement();

                    // Until <obj> has been seen, every node is skipped, including any earlier
                    // <data>.
                    if (retVal == null)
                    {
                        // ** Get <obj>.
                        if (!xmlReader.LocalName.Equals(XmlNodeNameObject))
                        {
                            continue;
                        }

                        foreach (PropertyInfo propInfo in props)
                        {
                            List<string> colNames = cCBO.GetInputDalColumnNames(propInfo);

                            if (!colNames.Contains(FieldNameExternalId))
                            {
                                continue;
                            }

                            // Found the matching property
                            string externalIdStr = xmlReader.GetAttribute(XmlAttrNameId);
                            if(externalIdStr == null)
                            {
                                // An <obj> without an id attribute throws before T is created.
                                throw new cBLException(
                                    "No value for id in cache object XML of type: " +
                                    typeof(T).Name, ExceptionCode.ConvertExceptionObjectToXml);
                            }

                            // Fill the object instance

                            retVal = new T();

                            cCBO.SetValueInProperty(retVal, propInfo, externalIdStr);
                            break;
                        }

                        // Reached when no property of T maps to vendor_external_id.
                        if (retVal == null)
                        {
                            throw new cBLException(
                                "No vendor_external_id property on type: " +
                                typeof(T).Name, ExceptionCode.ConvertExceptionObjectToXml);
                        }


                    }

                    // ** Get <data>.
                    if (!xmlReader.LocalName.Equals(XmlNodeNameData))
                    {
                        // After <obj>, nodes are skipped until an element named data; if none
                        // follows, T keeps only its id.
                        continue;
                    }



                    SetObjectProperties(xmlReader, retVal, props);
                    // Only the first <data> is read; the loop stops even if more XML follows.
                    break;

                }

                xmlReader.Close();
            }

            // Reached when the input holds no <obj> element.
            if (retVal == null)
            {
                throw new cBLException(
                    "No <obj> element in cache object XML of type: " + 
                    typeof(T).Name, ExceptionCode.ConvertExceptionObjectToXml);
            }

            return retVal;
        }

        /// <summary>
        /// Output names serve writing only. Reading uses cCBO.GetInputDalColumnNames, which returns
        /// a list of names per property.
        /// </summary>
        private static string GetOutputDalColumnName(PropertyInfo propInfo)
        {
            return cCBO.GetOutputDalColumnName(propInfo, DALColumn.Primary.DontCare);
        }

        

        /// <summary>
        /// Creates T up front, so input without a &lt;data&gt; element returns a T holding only its
        /// constructor defaults; no id is read.
        /// </summary>
        public static T FillTypeFromCacheDataXml<T>(string xml) where T : class, new()
        {
            T retVal = new T();

            PropertyInfo[] props = cCBO.GetPropertyInfo(typeof(T));

            using (XmlReader xmlReader = XmlReader.Create(new StringReader(xml)))
            {

                while (xmlReader.Read())
                {
                    xmlReader.MoveToElement();

                    // ** Get <data>.
                    if (!xmlReader.LocalName.Equals(XmlNodeNameData))
                    {
                        continue;
                    }



                    SetObjectProperties(xmlReader, retVal, props);
                    break;

                }

                xmlReader.Close();
            }

            return retVal;
        }

        /// <summary>
        /// Loads the element the reader is on as the document root, so the XPaths in
        /// SetObjectProperties2 start with "data".
        /// </summary>
        private static void SetObjectProperties<T>(XmlReader reader, T objFillObject, PropertyInfo[] objProperties)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(reader);

            SetObjectProperties2(xmlDoc, objFillObject, objProperties, "");
        }

        private static void SetObjectProperties2<T>(XmlDocument xmlDoc, T objFillObject, PropertyInfo[] objProperties, string subElemPath)
        {
            foreach (PropertyInfo propInfo in objProperties)
            {
                foreach (string potentialColName in cCBO.GetInputDalColumnNames(propInfo))
                {
                    string subElem;
                    string propColName;
                    int pos = potentialColName.IndexOf('.');
                    if(pos > 0)
                    {
                        subElem = subElemPath + "/" + potentialColName.Substring(0, pos);
                        propColName = potentialColName.Substring(pos + 1);
                    }
                    else
                    {
                        subElem = subElemPath;
                        propColName = potentialColName;
                    }

                    // We have to look for attributes
                    string xPath = Convert.ToString(
                        XmlNodeNameData + subElem + "/@" + propColName);
                    XmlNode found = xmlDoc.SelectSingleNode(xPath);

                    object newPropValue = null;

                    if (found != null)
                    {
                        
                        // Attribute text is passed on as a string; converting it to the property
                        // type is left to cCBO.SetValueInProperty.
                        newPropValue = found.InnerText;
                    }
                    else
                    {
                        string xPath2 = Convert.ToString(
                            XmlNodeNameData + subElem + "/" + propColName);
                        XmlNode found2 = xmlDoc.SelectSingleNode(xPath2);

                        if (found2 != null)
                        {
                            // There's a sub-object we need to fill

                            object newInstance = Activator.CreateInstance(propInfo.PropertyType);
                            PropertyInfo[] subObjProps = cCBO.GetPropertyInfo(propInfo.PropertyType);

                            // This matches WriteAttribute, which writes a class-typed property as
                            // a child element named after its column, with that object's
                            // properties as attributes.
                            SetObjectProperties2(xmlDoc, newInstance, subObjProps, subElem + "/" + propColName);

                            newPropValue = newInstance;
                        }
                        else
                        {
                            // With neither an attribute nor an element under this name, the next
                            // input column name of the property is tried.
                            continue;
                        }
                        
                    }

                    if(newPropValue == null)
                    {
                        break;
                    }

                    cCBO.SetValueInProperty(objFillObject, propInfo, newPropValue);
                    // The first column name that yields a value wins; later names for the same
                    // property are not checked.
                    break;


                }
            }
        }



        /// <summary>
        /// Writes every exposed property as an attribute of a single &lt;param&gt; element, with
        /// the same nesting rules as &lt;data&gt;. Unlike ToCacheXml, no id is pulled out and
        /// nothing is excluded.
        /// </summary>
        public static string ToParamXml(object bllObject)
        {

            StringBuilder sb = new StringBuilder();
            PropertyInfo[] objProperties = cCBO.GetPropertyInfo(bllObject.GetType());

            // The object itself may not be a list; both list checks throw cBLDataTypeException.
            if (typeof(IList).IsAssignableFrom(bllObject.GetType()))
            {
                throw new cBLDataTypeException("ILists cannot be converted to attributes");
            }
            else if (GenericTypeUtility.IsTypeAGenericList(bllObject.GetType()))
            {
                throw new cBLDataTypeException("Generic Lists cannot be converted to attributes");
            }

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.OmitXmlDeclaration = true;


            using (XmlWriter writer = XmlWriter.Create(sb, xmlWriterSettings))
            {

                if (writer == null)
                {
                    throw new cBLException("Unable to create XmlWriter", ExceptionCode.ConvertExceptionObjectToXml);
                }

                // ** Handle element '<param>'.
                writer.WriteStartDocument();
                writer.WriteStartElement(XmlNodeNameParam.ToString());

                // Parse each BusinessObject Property into an Xml Attribute.
                string nullXmlFieldName = null;

                // A null exclusion name never equals a property name, so the vendor_external_id
                // column is written like any other.
                ConvertPropertiesToAttributes(bllObject, writer, objProperties, nullXmlFieldName);

                // xml-writer will automatically convert all attributes according to our needs above.
                writer.WriteEndElement();


                writer.WriteEndDocument();
                writer.Close();
            }


            return sb.ToString();
        }

        /// <summary>
        /// Writes obj as the element tree described by map; DAL column attributes play no part
        /// here.
        /// </summary>
        public static string ToSpXml(object obj, ElementMap map)
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

            xmlWriterSettings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, xmlWriterSettings))
            {

                if (writer == null)
                {
                    throw new cBLException("Unable to create XmlWriter",
                                           ExceptionCode.ConvertExceptionObjectToXml);
                }

                writer.WriteStartDocument();
                ToSpElementXml(obj, map, writer);
                writer.WriteEndDocument();

                writer.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Attribute maps are handled before list maps because an XmlWriter cannot add attributes
        /// to an element once a child element has started.
        /// </summary>
        private static void ToSpElementXml(object obj, ElementMap map, XmlWriter writer)
        {
            writer.WriteStartElement(map.ElemName);

            PropertyInfo[] objProperties = cCBO.GetPropertyInfo(obj.GetType());

            foreach (AttributeMap aMap in map.AttributeColl)
            {
                // FindPropInfo throws for an unknown name, so a map that names a missing property
                // fails the whole call.
                PropertyInfo propInfo = FindPropInfo(objProperties, aMap.PropName);

                WriteAttribute(aMap.AttrName, obj, propInfo, writer, aMap.NullValue);
            }

            foreach (ListMap lMap in map.ListColl)
            {
                PropertyInfo propInfo = FindPropInfo(objProperties, lMap.PropName);

                object propValue = propInfo.GetValue(obj, null);
                // The property must be an ICollection. A null value writes no children, but a
                // named wrapper element is still written, empty.
                ICollection propValues = (ICollection) propValue;

                if (!string.IsNullOrEmpty(lMap.ElemName))
                {
                    writer.WriteStartElement(lMap.ElemName);
                }
                // Example: an "order" map with id from OrderId and ListMap("lines", "Lines",
                // "line" map with note from Note and nullValue "none"). An order 7 whose second
                // line has a null Note gives <order id="7"><lines><line note="..."/><line
                // note="none"/></lines></order>.
                foreach (object child in propValues ?? new object[0])
                {
                    ToSpElementXml(child, lMap.ElemMap, writer);
                }

                if (!string.IsNullOrEmpty(lMap.ElemName))
                {
                    writer.WriteEndElement();
                }
            }


            writer.WriteEndElement();
        }

        /// <summary>
        /// Uses an exact, case-sensitive name match and returns the first property with that name.
        /// </summary>
        private static PropertyInfo FindPropInfo(PropertyInfo[] objProperties, string propName)
        {
            PropertyInfo retVal = null;

            foreach (PropertyInfo propInfo in objProperties)
            {

                if (propInfo.Name.Equals(propName))
                {
                    retVal = propInfo;
                    break;
                }

            }

            if (retVal == null)
            {
                throw new cBLException("Property not found: " + propName);
            }

            return retVal;
        }

        /// <summary>
        /// Describes one output element: its name, the properties written as its attributes, and
        /// the list properties whose items become its child elements.
        /// </summary>
        public class ElementMap
        {
            public string ElemName;

            public AttributeCollection AttributeColl;
            public ListCollection ListColl;

            public ElementMap(string elementName)
                : this(elementName, null, null)
            {
            }

            public ElementMap(string elementName, AttributeCollection attributeMaps, ListCollection listMaps)
            {
                ElemName = elementName;
                // Missing collections become empty ones, so ToSpElementXml can loop over both
                // without null checks.
                if (attributeMaps == null)
                    AttributeColl = new AttributeCollection();
                else
                    AttributeColl = attributeMaps;

                if (listMaps == null)
                    ListColl = new ListCollection();
                else
                    ListColl = listMaps;
            }
        }

        public class AttributeCollection : List<AttributeMap>
        {
        }

        /// <summary>
        /// Pairs an XML attribute name with a property name. When NullValue is not null, it is
        /// written in place of a null or DBNull property value instead of leaving the attribute
        /// out.
        /// </summary>
        public class AttributeMap
        {
            public string AttrName;
            public string PropName;
            public string NullValue;

            /// <summary>
            /// Uses the attribute name as the property name too.
            /// </summary>
            public AttributeMap(string attributeName)
                : this(attributeName, attributeName, null)
            {
            }

            public AttributeMap(string attributeName, string propertyName)
                : this(attributeName, propertyName, null)
            {
            }

            public AttributeMap(string attributeName, string propertyName, string nullValue)
            {
                AttrName = attributeName;
                PropName = propertyName;
                NullValue = nullValue;
            }
        }

        public class ListCollection : List<ListMap>
        {
            /// <summary>
            /// Finds the list whose item element map is named EMapName (not the wrapper
            /// ListMap.ElemName) and returns that map's own attribute list, so adding to it changes
            /// the map. Throws cBLException when no list matches.
            /// </summary>
            public IList<AttributeMap> AttributeColl(string EMapName)
            {
                foreach (ListMap listMap in this)
                {
                    if (listMap.ElemMap.ElemName.Equals(EMapName))
                    {
                        return listMap.ElemMap.AttributeColl;
                    }
                }
                throw new cBLException("No Such property: " + EMapName);
            }
        }

        /// <summary>
        /// Links a collection property (PropName) to the element map used for each of its items.
        /// ElemName wraps all items in one element unless it is null or empty.
        /// </summary>
        public class ListMap
        {
            public string ElemName;
            public string PropName;
            public ElementMap ElemMap;

            public ListMap(string elementName, string propertyName, ElementMap elementMap)
            {
                ElemName = elementName;
                PropName = propertyName;
                ElemMap = elementMap;
            }
        }
    }
}
