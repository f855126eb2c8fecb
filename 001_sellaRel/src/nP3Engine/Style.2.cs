/*
 * Holds a school's site styling: a list of color options whose values are stored together as one
 * XML string, plus logo and icon fields. StyleGet loads the row and copies into each option the
 * value from the XML Data element whose key matches. If no row comes back, it builds an empty
 * Style instead. It then sets Logo to a site-relative path, but only when that file exists on the
 * server. StyleSave does the reverse: it rebuilds the XML from the options that have values and
 * passes it, with the logo fields, to the provider.
 */
#region

using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using quateBex;

#endregion

namespace sellaRel.nP3Engine
{

    [System.Runtime.Serialization.DataContract(Namespace = "")]
    [System.Runtime.Serialization.KnownType(typeof(Style))]
    public class Style: BaseObj
    {
        [DALColumn("style_p3_id")]
        [System.Runtime.Serialization.DataMember]
        public Int32 StyleId { get; set; }

        /// <summary>
        /// This property has no DataMember, so data-contract serialization leaves the raw XML out;
        /// its contents reach clients through Options instead.
        /// </summary>
        [DALColumn("style_xml")]
        public String StyleXml { get; set; }

        /// <summary>
        /// This has no column; it is filled from StyleXml in StyleGet and turned back into StyleXml
        /// in StyleSave.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<Option> Options { get; set; }

        [DALColumn("logo"), System.Runtime.Serialization.DataMember]
        public String Logo { get; set; }

        [DALColumn("logo_id"), System.Runtime.Serialization.DataMember]
        public Int32? LogoId { get; set; }

        [DALColumn("logo_filename"), System.Runtime.Serialization.DataMember]
        public String LogoFilename { get; set; }

        [DALColumn("logo_nav_url"), System.Runtime.Serialization.DataMember]
        public String LogoNavUrl { get; set; }

        [DALColumn("logo_name"), System.Runtime.Serialization.DataMember]
        public String LogoName { get; set; }

        [DALColumn("ios_logo_id"), System.Runtime.Serialization.DataMember]
        public Int32? IosLogoId { get; set; }

        [DALColumn("ios_logo_shortname"), System.Runtime.Serialization.DataMember]
        public String IosLogoShortName { get; set; }

        [DALColumn("ios_logo_filename"), System.Runtime.Serialization.DataMember]
        public String IosLogoFilename { get; set; }

        [DALColumn("ios_logo_name"), System.Runtime.Serialization.DataMember]
        public String IosLogoName { get; set; }

        [DALColumn("favicon_id"), System.Runtime.Serialization.DataMember]
        public Int32? FaviconId { get; set; }

        [DALColumn("favicon_filename"), System.Runtime.Serialization.DataMember]
        public String FaviconFilename { get; set; }

        [DALColumn("favicon_name"), System.Runtime.Serialization.DataMember]
        public String FaviconName { get; set; }

        public Style()
        {
            // Only the keys seeded here are read from and written to the XML, because StyleGet
            // looks up only keys already in Options.
            Options = new List<Option>();
            // Add general style data
            Options.Add(new Option { Key = "pri-100", Label = "Primary Color" });
            Options.Add(new Option { Key = "sec-100", Label = "Secondary Color" });
        }

        public static Style StyleGet(int schoolId)
        {
            Style style = cCBO.FillType<Style>(DbProviderFactory.GetDbProvider(schoolId).P3StyleGet());
            if (style != null && !string.IsNullOrEmpty(style.StyleXml))
            {
                var x = new XmlDocument();
                x.LoadXml(style.StyleXml);

                foreach (Option y in style.Options)
                {
                    // For example, the key "pri-100" gives //Style/Data[@key='pri-100']. When no
                    // node matches, that option's Value stays null.
                    XmlNode z = x.SelectSingleNode("//Style/Data[@key='" + y.Key + "']");
                    if (z != null)
                    {
                        y.Value = z.Attributes["value"].Value;
                    }
                }
            }

            // With no stored row, the caller gets the two seeded options with null values.
            if (style == null) style = new Style();
            // school_id is always taken from the argument, so the later logo path and any
            // StyleSave go to this school.
            style.school_id = schoolId;
            
            var context = System.Web.HttpContext.Current;

            //logo
            style.Logo = null;
            // For example, school 12 with LogoFilename "crest.png" gives
            // "/ftpimages/12/logo/crest.png".
            if (style.LogoId.HasValue && style.LogoFilename.Length > 0)
            {
                var logo = string.Format("/ftpimages/{0}/logo/" + style.LogoFilename, style.school_id);
                // MapPath turns the site path into a disk path using the current HTTP request's
                // context.
                var logoPath = context.Server.MapPath(logo);
                //Make sure the the file actually exists before returning it's URL
                if (File.Exists(logoPath))
                {
                    // If the file is missing, Logo stays null even though LogoId and LogoFilename
                    // are set.
                    style.Logo = logo;
                }
            }
            return style;
        }

        public void StyleSave(int loggedInUserId)
        {
            // The school id picks the database provider, so nothing can be saved without it.
            if (!this.school_id.HasValue) 
                throw new nBlExceptions.cBLException("School Id not supplied.", nBlExceptions.ExceptionCode.RuleViolation);

            var settings = new XmlWriterSettings();
            // CheckCharacters rejects characters that XML does not allow, and OmitXmlDeclaration
            // makes the stored string begin directly with the Style element.
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            var buffer = new StringBuilder(String.Empty);

            // If Options is null or empty, StyleXml is not rebuilt, and whatever value it already
            // holds is saved.
            if (Options != null && Options.Count > 0)
            {
                XmlWriter x = XmlWriter.Create(buffer, settings);
                x.WriteStartElement("Style");

                foreach (Option y in Options)
                {
                    // Options with null or empty values are left out of the XML. For example,
                    // pri-100 "#003366" with sec-100 empty yields a Style element holding one Data
                    // element for pri-100, and sec-100 reads back as null.
                    if (!string.IsNullOrEmpty(y.Value))
                    {
                        x.WriteStartElement("Data");
                        x.WriteAttributeString("key", y.Key);
                        x.WriteAttributeString("value", y.Value);
                        x.WriteEndElement();
                    }
                }

                x.WriteEndElement();
                // Closing the writer flushes its output into the buffer, so the buffer must be
                // read after this call.
                x.Close();
                StyleXml = buffer.ToString();
            }

            // Only the XML, Logo, the ids, LogoNavUrl, IosLogoShortName and the user id reach the
            // provider. The filename and name fields are not passed.
            DbProviderFactory.GetDbProvider(school_id.Value).P3StyleSave(this.StyleXml, this.Logo, LogoId, LogoNavUrl, IosLogoId, IosLogoShortName, FaviconId, loggedInUserId);
        }

        /// <summary>
        /// Key matches a Data element's key attribute, Label is display text set in the
        /// constructor, and Value holds the stored value attribute.
        /// </summary>
        public class Option
        {
            public String Key { get; set; }
            public String Label { get; set; }
            public String Value { get; set; }
        }
    }

}
