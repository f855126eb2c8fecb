/*
 * Holds a school's branding: colour options kept as a small XML document in StyleXml, plus main
 * logo, iOS logo and favicon references. StyleGet loads the row, copies colour values from the XML
 * into the fixed Options list created by the constructor, and builds a web path for the main logo.
 * StyleSave does the reverse: it turns options that have a value back into XML and sends it with
 * the logo ids to the provider. Only keys present in Options survive a load-and-save round trip,
 * because other Data entries in the XML are never read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nP3Engine
{
    [Serializable]
    [DataContract(Namespace = "")]
    [KnownType(typeof(Style))]
    public class Style : BaseObj
    {
        [DataMember]
        [DALColumn("style_p3_id")]
        public int StyleId { get; set; }
        /// <summary>
        /// StyleXml has no DataMember, so serialised copies carry the colours only through Options.
        /// </summary>
        [DALColumn("style_xml")]
        public string StyleXml { get; set; }
        [DataMember]
        public List<Option> Options { get; set; }

        [DataMember]
        [DALColumn("logo")]
        public string Logo { get; set; }
        [DataMember]
        [DALColumn("logo_id")]
        public int? LogoId { get; set; }
        [DataMember]
        [DALColumn("logo_filename")]
        public string LogoFilename { get; set; }
        [DataMember]
        [DALColumn("logo_nav_url")]
        public string LogoNavUrl { get; set; }
        [DataMember]
        [DALColumn("logo_name")]
        public string LogoName { get; set; }

        [DataMember]
        [DALColumn("ios_logo_id")]
        public int? IosLogoId { get; set; }
        [DataMember]
        [DALColumn("ios_logo_shortname")]
        public string IosLogoShortName { get; set; }
        [DataMember]
        [DALColumn("ios_logo_filename")]
        public string IosLogoFilename { get; set; }
        [DataMember]
        [DALColumn("ios_logo_name")]
        public string IosLogoName { get; set; }

        [DataMember]
        [DALColumn("favicon_id")]
        public int? FaviconId { get; set; }
        [DataMember]
        [DALColumn("favicon_filename")]
        public string FaviconFilename { get; set; }
        [DataMember]
        [DALColumn("favicon_name")]
        public string FaviconName { get; set; }

        /// <summary>
        /// Every Style starts with the two colour keys pri-100 and sec-100 and no values; StyleGet
        /// fills values only for these keys.
        /// </summary>
        public Style()
        {
            Options = new List<Option>();
            Options.Add(new Option { Key = "pri-100", Label = "Primary Color" });
            Options.Add(new Option { Key = "sec-100", Label = "Secondary Color" });

        }

        public static Style StyleGet(int schoolId)
        {
            Style s = cCBO.FillType<Style>(DbProviderFactory.GetDbProvider(schoolId).P3StyleGet());
            if (s != null && !string.IsNullOrEmpty(s.StyleXml))
            {
                XmlDocument doc = new XmlDocument();
                // A null XmlResolver stops LoadXml from fetching any external resource the stored
                // XML refers to.
                doc.XmlResolver = null;
                doc.LoadXml(s.StyleXml);
                foreach (Option o in s.Options)
                {
                    // The expected shape is a Style root with Data children that carry key and
                    // value attributes, the same shape StyleSave writes; an option with no
                    // matching node keeps a null Value.
                    XmlNode nd = doc.SelectSingleNode("//Style/Data[@key='" + o.Key + "']");
                    if (nd != null) o.Value = nd.Attributes["value"].Value;
                }
            }

            // A missing row gives a fresh Style with the default options, so this method never
            // returns null.
            if (s == null)
                s = new Style();
          
            s.school_id = schoolId;
            // Logo is always derived, not taken from the row. For school 12 and file crest.png it
            // becomes /ftpimages/12/logo/crest.png, and it stays null when there is no logo id.
            s.Logo = null;
            if (s.LogoId != null && s.LogoFilename.Length > 0)
            {
                s.Logo = string.Format("/ftpimages/{0}/logo/{1}", s.school_id, s.LogoFilename);
            }


            return s;
        }


        public void StyleSave(int loggedInUserId)
        {
            // Saving needs school_id because it selects the database provider; without it a
            // cBLException with MissingParameter is thrown before any XML is built.
            if (this.school_id == null) throw new nBlExceptions.cBLException("School Id not supplied.", nBlExceptions.ExceptionCode.MissingParameter);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            StringBuilder bld = new StringBuilder(string.Empty);
            // With no options, StyleXml keeps whatever it already held, so a loaded style resaves
            // its old XML unchanged.
            if (Options != null && Options.Count > 0)
            {
                using (XmlWriter wrt = XmlWriter.Create(bld, settings))
                {
                    wrt.WriteStartElement("Style");
                    foreach (var o in Options)
                    {
                        // Options without a value are dropped, so clearing a colour removes its
                        // Data node. With pri-100 set to #003366 and sec-100 empty, the output is
                        // <Style><Data key="pri-100" value="#003366" /></Style>, with no
                        // declaration because of OmitXmlDeclaration.
                        if (!string.IsNullOrEmpty(o.Value))
                        {
                            wrt.WriteStartElement("Data");
                            wrt.WriteAttributeString("key", o.Key);
                            wrt.WriteAttributeString("value", o.Value);
                            wrt.WriteEndElement();
                        }
                    }
                    wrt.WriteEndElement();
                    wrt.Close();
                }
                StyleXml = bld.ToString();

            }
            // Logo carries the derived path or whatever a caller set; the filename and name fields
            // for the logos and favicon are not sent.
            DbProviderFactory.GetDbProvider(school_id.Value).P3StyleSave(StyleXml, Logo, LogoId, LogoNavUrl, IosLogoId, IosLogoShortName, FaviconId, loggedInUserId);
        }

        [Serializable]
        public class Option
        {
            public string Key { get; set; }
            public string Label { get; set; }
            public string Value { get; set; }
        }
    }
}
