/*
 * Models a school's theme as a tree of swatches, elements and values, turns that tree into a
 * stylesheet and stores it. MobileStyleGet and WebAppStyleGet first build the fixed tree with
 * hard-coded defaults. They then lay saved values over it by UniqueId, taken from the mobile
 * DataSet rows or from a webapp_data.json file. Reading Css walks the tree: each element formats a
 * template in which every value appears as a brace-wrapped placeholder, then swaps each
 * placeholder for the value or its default. GenerateNewFile writes that text to the school's
 * folder and sets a new FileTimeStamp, so it must run before MobileStyleSave or WebAppStyleSave if
 * the saved record is to carry the new stamp.
 */
using quateBex;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using System.Xml;
using System.Data;
using System.Security;

namespace sellaRel.nSite.nStyle
{
    /// <summary>
    /// Root of the tree and the unit that is serialized to JSON. It owns the swatch list and the
    /// school-level settings loaded beside it. Its paths and CSS are computed properties that are
    /// rebuilt from SchoolId, StyleType and the current values every time they are read.
    /// </summary>
    [DataContract]
    public class CssBuilder
    {
        #region Enums

        /// <summary>
        /// Kinds of page part that an element styles. Each member's numeric position is written
        /// into every element and value key (Banner is 0, Bar is 2, Body is 3, Button is 4,
        /// ButtonOver is 5, ButtonDown is 6, Favicon is 7). Stored keys therefore depend on this
        /// order: inserting a member in the middle or reordering them would stop saved rows and
        /// JSON values from matching the rebuilt tree.
        /// </summary>
        public enum StyleElementTypes
        {
            Banner,
            Footer,
            Bar,
            Body,
            Button,
            ButtonOver,
            ButtonDown,
            Favicon
        }

        /// <summary>
        /// Chooses the folder, the stylesheet name, the swatch set and the template family. Mobile
        /// writes jqm_custom_theme.css under /ftpimages/{id}/mobile, and WebApp writes
        /// webapp_custom_theme.css and webapp_data.json under /ftpimages/{id}/webapp.
        /// </summary>
        public enum StyleTypes
        {
            Mobile,
            WebApp
        }

        /// <summary>
        /// Kinds of setting that a value holds. Their ordinals also go into the keys: FontFamily 0,
        /// BorderColor 1, BackgroundColor 2, BackgroundGradientColor 3, TextColor 4,
        /// TextShadowColor 5, LinkColor 6, BackgroundImage 7, BannerLogo 8, Height 9, FontSize 10,
        /// FaviconImage 11. So key a-2-1 is swatch a, element Bar, value BorderColor, and these
        /// members must keep their positions too.
        /// </summary>
        public enum StyleValueTypes
        {
            FontFamily,
            BorderColor,
            BackgroundColor,
            BackgroundGradientColor,
            TextColor,
            TextShadowColor,
            LinkColor,
            BackgroundImage,
            BannerLogo,
            Height,
            FontSize,
            FaviconImage
        }

        #endregion

        #region Variables

        /// <summary>
        /// Every computed path and template below reads this. The factories set it in their object
        /// initializers, before the swatch tree is built, because each StyleElement copies it at
        /// construction.
        /// </summary>
        [DataMember]
        public StyleTypes StyleType { get; set; }
        [DataMember]
        public int SchoolId { get; set; }
        /// <summary>
        /// Image name of the banner logo. BannerLogoValueUpdate copies it into the hbnr-0-8 value,
        /// and an empty or null name becomes none there.
        /// </summary>
        [DataMember]
        public string Logo { get; set; }
        [DataMember]
        public string FaviconImg { get; set; }
        /// <summary>
        /// Holds the style_filename column or the value from the JSON file until GenerateNewFile
        /// replaces it with the current Windows file time as a decimal string. The save methods
        /// store whatever it holds at that moment.
        /// </summary>
        [DataMember]
        public string FileTimeStamp { get; set; }
        /// <summary>
        /// In the web app path this starts as the schoolName argument and is not changed by the
        /// file or the database. In the mobile path it comes from table 2 and stays null when that
        /// table has no rows.
        /// </summary>
        [DataMember]
        public string HeaderText { get; set; }
        [DataMember]
        public string FooterText { get; set; }
        /// <summary>
        /// Filled only from table 2 in the mobile path and handed to MobileStyleSave. The web app
        /// path leaves it at zero.
        /// </summary>
        [DataMember]
        public int NavigationType { get; set; }
        [DataMember]
        public bool DisplaySignin { get; set; }

        /// <summary>
        /// Built fresh by MobileSwatchesCreate or WebAppSwatchesCreate before any stored value is
        /// applied. ValueSetById can only update values that already exist here, so the shape of
        /// the tree decides which stored keys take effect.
        /// </summary>
        [DataMember]
        public List<StyleSwatch> StyleSwatches { get; set; }

        /// <summary>
        /// Recomputed from StyleType on every read. The empty private setter gives the data
        /// contract serializer the setter it needs for a data member. The value is written to JSON,
        /// and whatever is read back for it is discarded.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string ImageDirectoryDefault
        {
            get
            {
                var s = ImageDirectoryDefaultGet(StyleType);
                return s;
            }
            private set { }
        }

        /// <summary>
        /// Same computed pattern, keyed on SchoolId as well; school 42 with Mobile gives
        /// /ftpimages/42/mobile/images/.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string ImageDirectory
        {
            get
            {
                var s = ImageDirectoryGet(SchoolId, StyleType);
                return s;
            }
            private set { }
        }

        /// <summary>
        /// Concatenated placeholder template of all swatches, rebuilt on each read. Because it is a
        /// data member, the JSON file holds this text as well as the rendered Css.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string CssTemplate
        {
            get
            {
                var s = CssTemplateGet();
                return s;
            }
            private set { }
        }

        /// <summary>
        /// The finished stylesheet, rebuilt from the current values on each read, so changes to
        /// values show up without any refresh step. GenerateNewFile writes exactly this text.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string Css
        {
            get
            {
                var s = CssGet();
                return s;
            }
            private set { }
        }

        /// <summary>
        /// Virtual folder path, mapped to a physical folder with Server.MapPath by the file
        /// methods.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string CssDirectory
        {
            get
            {
                var s = CssDirectoryGet(SchoolId, StyleType);
                return s;
            }
            private set { }
        }

        /// <summary>
        /// Not a data member, so it is never written to webapp_data.json. Only MobileStyleGet sets
        /// it, from table 3.
        /// </summary>
        public int PodiumStyleId { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string CssFileName
        {
            get
            {
                var s = CssFilenameGet(StyleType);
                return s;
            }
            private set { }
        }

        /// <summary>
        /// Read while the swatch tree is built, so it must already be set when MobileSwatchesCreate
        /// or WebAppSwatchesCreate runs; the factory initializers set it first. It becomes the
        /// DefaultValue of the BannerLogo value and, in the mobile tree, of the FaviconImage value.
        /// </summary>
        [DataMember]
        public string DefaultLogoValue { get; set; }

        /// <summary>
        /// Default for the mobile banner's BackgroundImage. CssGet turns mobile_back.png into
        /// url('/ftpimages/999/mobile/images/mobile_back.png') when no school image is set, and
        /// writes none bare. The web app tree has no BackgroundImage value, so the WebApp setting
        /// is never read.
        /// </summary>
        [DataMember]
        public string DefaultBannerBackgroundImageValue { get; set; }

        #endregion

        #region Construct for Mobile

        /// <summary>
        /// Builds the mobile tree with defaults, then lays over it what the school's data provider
        /// returns. Table 0 holds key and value rows matched by UniqueId. Table 1 holds file names,
        /// table 2 navigation, header, footer and sign-in settings, and table 3 a style id. Only
        /// the first row of tables 1 to 3 is read.
        /// </summary>
        public static CssBuilder MobileStyleGet(int schoolId)
        {
            // The initializer runs before MobileSwatchesCreate, so SchoolId, StyleType and both
            // defaults are already set when the tree's constructors and default values read them.
            var cssBuilder = new CssBuilder
                                 {
                                     SchoolId = schoolId,
                                     StyleType = StyleTypes.Mobile,
                                     DefaultLogoValue = "none",
                                     DefaultBannerBackgroundImageValue = "mobile_back.png"
                                 };
            // Must come before the rows are applied, because ValueSetById only updates values that
            // are already in the tree.
            cssBuilder.MobileSwatchesCreate();
            // The school's provider is cast to the mobile interface. A null DataSet, or one with
            // no tables, skips every step below and leaves all values at their defaults.
            var ds = ((IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(schoolId)).MobileStyleGet();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Rows are applied in order, so a key that appears twice keeps its last value,
                    // and keys with no matching value are ignored. A row with key c-3-2 and value
                    // #ffffff sets the page content background colour.
                    ValueSetById(cssBuilder, dr["key"].ToString(), dr["value"].ToString());
                }
                if (ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                {
                    var drFiles = ds.Tables[1].Rows[0];
                    // ToString on a database null gives an empty string, so missing columns arrive
                    // as empty strings rather than null, and the IsNullOrEmpty checks below treat
                    // both alike.
                    cssBuilder.FileTimeStamp = drFiles["style_filename"].ToString();
                    cssBuilder.Logo = drFiles["mobile_logo"].ToString();
                    cssBuilder.FaviconImg = drFiles["favicon_image_name"].ToString();
                    // Runs after table 0, so a non-empty logo column overrides any hbnr-0-8 row.
                    // An empty logo column leaves that row's value, or the none default, in place.
                    if (!string.IsNullOrEmpty(cssBuilder.Logo))
                    {
                        cssBuilder.BannerLogoValueUpdate();
                    }
                    // Same override for the favicon: a non-empty column replaces any f-7-11 row
                    // applied above.
                    if (!string.IsNullOrEmpty(cssBuilder.FaviconImg))
                    {
                        cssBuilder.FaviconValueUpdate();
                    }
                }
                if (ds.Tables[2] != null && ds.Tables[2].Rows.Count > 0)
                {
                    var drMisc = ds.Tables[2].Rows[0];
                    // Unboxing needs the column to hold exactly a byte; the bool and int casts
                    // below have the same rule. A database null or another numeric type in any of
                    // these columns throws an InvalidCastException.
                    cssBuilder.NavigationType = (byte)drMisc["mobile_navigation"];
                    cssBuilder.HeaderText = drMisc["header_text"].ToString();
                    cssBuilder.FooterText = drMisc["footer_text"].ToString();
                    cssBuilder.DisplaySignin = (bool)drMisc["display_signin"];
                }
                if (ds.Tables[3] != null && ds.Tables[3].Rows.Count > 0)
                {
                    var drPodium = ds.Tables[3].Rows[0];
                    cssBuilder.PodiumStyleId = (int)drPodium["style_id"];
                }
            }
            return cssBuilder;
        }

        /// <summary>
        /// Sends the current state to the data provider: the stamp, the logo, the value XML from
        /// SchoolValuesXmlGet, the navigation type and the favicon name. Header and footer text,
        /// the sign-in flag and PodiumStyleId are not part of this call. Call GenerateNewFile first
        /// if the saved stamp should match the file just written.
        /// </summary>
        public void MobileStyleSave()
        {
            ((IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolId)).MobileStyleSave(FileTimeStamp,
                 Logo, SchoolValuesXmlGet(), NavigationType, FaviconImg);
        }

        #endregion

        #region Construct for WebApp

        /// <summary>
        /// Builds the web app tree, then lays saved values over it from webapp_data.json when that
        /// file exists, and otherwise from the mobile DataSet. The fallback works because both
        /// trees share the hbnr Banner keys: a mobile hbnr-0-2 background colour seeds the web app
        /// banner. Mobile-only keys such as hbnr-0-7 or a-2-1 find no value and are dropped.
        /// </summary>
        public static CssBuilder WebAppStyleGet(int schoolId, string schoolName)
        {
            var cssBuilder = new CssBuilder
                                 {
                                     SchoolId = schoolId,
                                     StyleType = StyleTypes.WebApp,
                                     DefaultLogoValue = "none",
                                     DefaultBannerBackgroundImageValue = "none",
                                     HeaderText = schoolName
                                 };
            cssBuilder.WebAppSwatchesCreate();
            // Needs a current ASP.NET request: HttpContext.Current is null outside one, and the
            // path mapping goes through it.
            var context = HttpContext.Current;
            var path = context.Server.MapPath(cssBuilder.CssDirectory);
            // For school 42 this is the physical folder mapped from /ftpimages/42/webapp, followed
            // by \webapp_data.json.
            var webAppDataFilePath = path + "\\webapp_data.json";
            if (File.Exists(webAppDataFilePath))
            {
                // The deserialized object is only a source of values. Its own tree is read but not
                // kept, so the structure always comes from WebAppSwatchesCreate and only keys that
                // still exist carry over. The data contract serializer does not run constructors,
                // so that object's lists come entirely from the JSON.
                var cssBldrDeserialized = DeserializeFromJson(File.ReadAllText(webAppDataFilePath));
                cssBuilder.FileTimeStamp = cssBldrDeserialized.FileTimeStamp;
                // Logo is applied before the stored swatch values. A stored hbnr-0-8 in the file
                // is therefore set after BannerLogoValueUpdate and is the value that remains.
                cssBuilder.Logo = cssBldrDeserialized.Logo;
                if (!string.IsNullOrEmpty(cssBuilder.Logo))
                {
                    cssBuilder.BannerLogoValueUpdate();
                }
                foreach (var styleSwatch in cssBldrDeserialized.StyleSwatches)
                {
                    foreach (var styleElement in styleSwatch.StyleElements)
                    {
                        foreach (var styleValue in styleElement.StyleValues)
                        {
                            // The key used is the UniqueId stored in the file, not one recomputed,
                            // so it matches only while swatch ids and enum ordinals have not
                            // changed since the file was written.
                            ValueSetById(cssBuilder, styleValue.UniqueId, styleValue.Value);
                        }
                    }
                }
            }
            else
            {
                // Used when no data file exists yet. It reads the same mobile DataSet as
                // MobileStyleGet but uses only tables 0 and 1, with no favicon, navigation or
                // style id.
                var ds = ((IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(schoolId)).MobileStyleGet();
                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        ValueSetById(cssBuilder, dr["key"].ToString(), dr["value"].ToString());
                    }
                    if (ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                    {
                        var drFiles = ds.Tables[1].Rows[0];
                        cssBuilder.FileTimeStamp = drFiles["style_filename"].ToString();
                        cssBuilder.Logo = drFiles["mobile_logo"].ToString();
                        if (!string.IsNullOrEmpty(cssBuilder.Logo))
                        {
                            cssBuilder.BannerLogoValueUpdate();
                        }
                    }
                }
            }
            return cssBuilder;
        }

        /// <summary>
        /// Writes the whole object to webapp_data.json in the web app CSS folder, including the
        /// computed paths, template and CSS, and creates the folder if needed. WebAppStyleGet
        /// prefers this file, so once it exists the web app no longer reads its values from the
        /// database.
        /// </summary>
        public void WebAppStyleSave()
        {
            var context = HttpContext.Current;
            var path = context.Server.MapPath(CssDirectory);
            var webAppDataFilePath = path + "\\webapp_data.json";

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Any existing file is removed and a new one created, so the file holds only the
            // latest serialization.
            if (File.Exists(webAppDataFilePath))
            {
                File.Delete(webAppDataFilePath);
            }

            using (var fs = new FileStream(webAppDataFilePath, FileMode.Create, FileAccess.Write))
            {
                using (var sw = new StreamWriter(fs))
                {
                    sw.WriteLine(SerializeToJson());
                    sw.Close();
                }
                fs.Close();
            }
        }

        #endregion

        /// <summary>
        /// Serializes with DataContractJsonSerializer over the runtime type, so only DataMember
        /// members are written. PodiumStyleId is left out, while computed members such as Css,
        /// CssTemplate and the directory paths are included through their getters. The stream's
        /// bytes are then decoded into a string.
        /// </summary>
        public string SerializeToJson()
        {
            var json = new DataContractJsonSerializer(GetType());
            using (var ms = new MemoryStream())
            {
                json.WriteObject(ms, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Reverses SerializeToJson from UTF-8 bytes. Computed members in the text go to empty
        /// setters and are dropped, while UniqueId, Placeholder, Value and DefaultValue are
        /// restored through their setters.
        /// </summary>
        public static CssBuilder DeserializeFromJson(String jSon)
        {
            var json = new DataContractJsonSerializer(typeof(CssBuilder));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(jSon)))
            {
                return json.ReadObject(ms) as CssBuilder;
            }
        }

        /// <summary>
        /// Flattens every value in the tree into one XML fragment without a declaration, for
        /// example &lt;Style&gt;&lt;Data key="a-2-1" value="#ff0000" /&gt;&lt;/Style&gt;. Values
        /// whose Value is null or empty are skipped, so defaults are never stored and a tree with
        /// no overrides gives &lt;Style /&gt;. With a null or empty swatch list, the result is an
        /// empty string.
        /// </summary>
        public string SchoolValuesXmlGet()
        {
            var xws = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            // The writer buffers into this builder. The builder is read only after the using block
            // has disposed the writer, which flushes all pending output into it.
            var sb = new StringBuilder(string.Empty);
            if (StyleSwatches != null && StyleSwatches.Count > 0)
            {
                using (var xmlWrtr = XmlWriter.Create(sb, xws))
                {
                    xmlWrtr.WriteStartElement("Style");
                    // The two SelectMany calls yield values swatch by swatch and element by
                    // element, in the order the tree was built.
                    var styleValues = StyleSwatches.SelectMany(styleSwatch => styleSwatch.StyleElements,
                                                               (styleSwatch, styleElement) => styleElement.StyleValues)
                        .SelectMany(styleValues => styleValues);
                    foreach (var value in styleValues)
                    {
                        AddXmlValue(xmlWrtr, value);
                    }
                    xmlWrtr.WriteEndElement();
                    xmlWrtr.Close();
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes one Data element with key and value attributes, and only for values that have
        /// been set. XmlWriter escapes quotes and ampersands in attribute text, and with
        /// CheckCharacters on, a character not allowed in XML makes it throw.
        /// </summary>
        private static void AddXmlValue(XmlWriter xmlWrtr, StyleValue styleValue)
        {
            if (!string.IsNullOrEmpty(styleValue.Value))
            {
                xmlWrtr.WriteStartElement("Data");
                xmlWrtr.WriteAttributeString("key", styleValue.UniqueId);
                xmlWrtr.WriteAttributeString("value", styleValue.Value);
                xmlWrtr.WriteEndElement();
            }
        }

        /// <summary>
        /// Virtual folder for the stylesheet and the web app data file: school 42 with WebApp gives
        /// /ftpimages/42/webapp. A value outside the two enum members gives an empty string, which
        /// callers then pass to MapPath.
        /// </summary>
        public static string CssDirectoryGet(int schoolId, StyleTypes styleType)
        {
            switch (styleType)
            {
                case StyleTypes.Mobile:
                    return $@"/ftpimages/{schoolId}/mobile";

                case StyleTypes.WebApp:
                    return $@"/ftpimages/{schoolId}/webapp";
            }
            return string.Empty;
        }

        /// <summary>
        /// Stylesheet file name inside CssDirectory; unknown types give an empty string.
        /// </summary>
        public static string CssFilenameGet(StyleTypes styleType)
        {
            switch (styleType)
            {
                case StyleTypes.Mobile:
                    return "jqm_custom_theme.css";

                case StyleTypes.WebApp:
                    return "webapp_custom_theme.css";
            }
            return string.Empty;
        }

        /// <summary>
        /// School image folder, ending in a slash so CssGet can append an image name directly.
        /// </summary>
        public static string ImageDirectoryGet(int schoolId, StyleTypes styleType)
        {
            switch (styleType)
            {
                case StyleTypes.Mobile:
                    return $"/ftpimages/{schoolId}/mobile/images/";

                case StyleTypes.WebApp:
                    return $"/ftpimages/{schoolId}/webapp/images/";
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Same layout, but the folder does not depend on the school id. CssGet uses it only for a
        /// BackgroundImage whose Value is empty and whose default is not none.
        /// </summary>
        public static string ImageDirectoryDefaultGet(StyleTypes styleType)
        {
            switch (styleType)
            {
                case StyleTypes.Mobile:
                    return "/ftpimages/999/mobile/images/";

                case StyleTypes.WebApp:
                    return "/ftpimages/999/webapp/images/";
            }
            return string.Empty;
        }

        /// <summary>
        /// Sets Value on every value in the tree whose UniqueId equals the key, using ordinal
        /// string equality. Keys are distinct because no element repeats a swatch, element type and
        /// value type, so normally a single value changes. An unknown key changes nothing and
        /// raises no error. The anonymous objects carry the swatch and element, but only the value
        /// is used.
        /// </summary>
        public static void ValueSetById(CssBuilder cssBuilder, string valueUniqueId, string value)
        {
            var styleValues = cssBuilder.StyleSwatches
                .SelectMany(styleSwatch => styleSwatch.StyleElements, (styleSwatch, styleElement) => new { styleSwatch, styleElement })
                .SelectMany(a => a.styleElement.StyleValues, (a, styleValue) => new { a, styleValue })
                .Where(a => a.styleValue.UniqueId == valueUniqueId)
                .Select(a => a.styleValue);
            // The query yields the tree's own StyleValue objects, so assigning Value here updates
            // the tree in place.
            foreach (var styleValue in styleValues)
            {
                styleValue.Value = value;
            }
        }

        /// <summary>
        /// Copies Logo into the BannerLogo value of every Banner element, using none when Logo is
        /// null or empty. No template references BannerLogo, so this changes the XML, JSON and
        /// editing data but not the generated CSS.
        /// </summary>
        public void BannerLogoValueUpdate()
        {
            var styleValues = StyleSwatches.SelectMany(styleSwatch => styleSwatch.StyleElements,
                                                        (styleSwatch, styleElement) => new {styleSwatch, styleElement})
                .Where(a =>a.styleElement.StyleElementType == StyleElementTypes.Banner)
                .SelectMany(a => a.styleElement.StyleValues, (a, styleValue) => new {a, styleValue})
                .Where(a =>a.styleValue.StyleValueType == StyleValueTypes.BannerLogo)
                .Select(a => a.styleValue);
            foreach (var styleValue in styleValues)
            {
                styleValue.Value = string.IsNullOrEmpty(Logo) ? "none" : Logo;
            }
        }

        /// <summary>
        /// Same as the logo update, for the FaviconImage value of Favicon elements. The web app
        /// tree has no Favicon element, so there it changes nothing.
        /// </summary>
        public void FaviconValueUpdate()
        {
            var styleValues = StyleSwatches.SelectMany(styleSwatch => styleSwatch.StyleElements,
                                                        (styleSwatch, styleElement) => new {styleSwatch, styleElement})
                .Where(a =>a.styleElement.StyleElementType == StyleElementTypes.Favicon)
                .SelectMany(a => a.styleElement.StyleValues, (a, styleValue) => new {a, styleValue})
                .Where(a =>a.styleValue.StyleValueType == StyleValueTypes.FaviconImage)
                .Select(a => a.styleValue);
            foreach (var styleValue in styleValues)
            {
                styleValue.Value = string.IsNullOrEmpty(FaviconImg) ? "none" : FaviconImg;
            }
        }

        /// <summary>
        /// Renders Css and writes it to CssFileName inside CssDirectory, for example the folder
        /// mapped from /ftpimages/42/mobile plus jqm_custom_theme.css. It creates the folder first
        /// and replaces any existing file. FileTimeStamp changes only after the write has finished,
        /// so if writing throws, the old stamp stays.
        /// </summary>
        public void GenerateNewFile()
        {
            var context = HttpContext.Current;
            var path = context.Server.MapPath(CssDirectory);
            var fileName = path + "\\" + CssFileName;

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                using (var sw = new StreamWriter(fs))
                {
                    sw.WriteLine(Css);
                    sw.Close();
                }
                fs.Close();
            }
            // ToFileTime gives a count of 100-nanosecond ticks as a long. Its decimal text becomes
            // the new stamp, which the save methods then store.
            FileTimeStamp = DateTime.Now.ToFileTime().ToString();
        }

        #region Mobile swatches

        /// <summary>
        /// Replaces StyleSwatches with the five fixed mobile swatches. hbnr is the home banner, f
        /// the shortcut icon, a the header bar with its button states, b the list divider, and c
        /// the page content with its button and list item states. Every value gets a hard-coded
        /// default, and the two default properties are read here, so they must be set beforehand.
        /// </summary>
        private void MobileSwatchesCreate()
        {
            StyleSwatches = new List<StyleSwatch>();
            // The swatch id goes into class names such as .ui-bar-a and into every key. Changing
            // an id would leave stored rows with the old id unmatched.
            var swatchId = "hbnr";
            var styleSwatch = new StyleSwatch(SchoolId, swatchId)
                                  {
                                      StyleElements = new List<StyleElement>
                                                          {
                                                              new StyleElement(SchoolId, StyleType, swatchId,
                                                                               StyleElementTypes.Banner)
                                                                  {
                                                                      // The keys for this element run from hbnr-0-0 for
                                                                      // the font to hbnr-0-10 for the size. hbnr-0-7 is
                                                                      // the background image and hbnr-0-9 the height, both
                                                                      // read only by the mobile banner template.
                                                                      Description = "Banner (Home Page)",
                                                                      StyleValues =
                                                                          new List<StyleValue>
                                                                              {
                                                                                  new StyleValue(SchoolId, swatchId,
                                                                                                 StyleElementTypes.
                                                                                                     Banner,
                                                                                                 StyleValueTypes.
                                                                                                     BannerLogo)
                                                                                      {
                                                                                          // Takes DefaultLogoValue, which both factories set
                                                                                          // to none.
                                                                                          DefaultValue = DefaultLogoValue
                                                                                      },
                                                                                  new StyleValue(SchoolId, swatchId,
                                                                                                 StyleElementTypes.
                                                                                                     Banner,
                                                                                                 StyleValueTypes.
                                                                                                     BackgroundImage)
                                                                                      {
                                                                                          DefaultValue =
                                                                                              DefaultBannerBackgroundImageValue
                                                                                      },
                                                                                  new StyleValue(SchoolId, swatchId,
                                                                                                 StyleElementTypes.
                                                                                                     Banner,
                                                                                                 StyleValueTypes.
                                                                                                     BackgroundColor)
                                                                                      {DefaultValue = "#111111"},
                                                                                  new StyleValue(SchoolId, swatchId,
                                                                                                 StyleElementTypes.
                                                                                                     Banner,
                                                                                                 StyleValueTypes.
                                                                                                     BackgroundGradientColor)
                                                                                      {DefaultValue = "#3c3c3c"},
                                                                                  new StyleValue(SchoolId, swatchId,
                                                                                                 StyleElementTypes.
                                                                                                     Banner,
                                                                                                 StyleValueTypes.TextColor)
                                                                                      {DefaultValue = "#FFFFFF"},
                                                                                  new StyleValue(SchoolId, swatchId,
                                                                                                 StyleElementTypes.
                                                                                                     Banner,
                                                                                                 StyleValueTypes.
                                                                                                     TextShadowColor)
                                                                                      {DefaultValue = "#000000"},
                                                                                  new StyleValue(SchoolId, swatchId,
                                                                                                 StyleElementTypes.
                                                                                                     Banner,
                                                                                                 StyleValueTypes.
                                                                                                     FontFamily)
                                                                                      {
                                                                                          DefaultValue =
                                                                                              "Helvetica, Arial, sans-serif"
                                                                                      },
                                                                                  new StyleValue(SchoolId, swatchId,
                                                                                                 StyleElementTypes.
                                                                                                     Banner,
                                                                                                 StyleValueTypes.FontSize)
                                                                                      {DefaultValue = "28px"},
                                                                                  new StyleValue(SchoolId, swatchId,
                                                                                                 StyleElementTypes.
                                                                                                     Banner,
                                                                                                 StyleValueTypes.Height)
                                                                                      {DefaultValue = "100px"}
                                                                              }
                                                                  }
                                                          }
                                  };
            StyleSwatches.Add(styleSwatch);

            // Swatch f exists to carry the favicon name under key f-7-11. The Favicon element type
            // has no case in either template, so this swatch adds nothing to the CSS.
            swatchId = "f";
            styleSwatch = new StyleSwatch(SchoolId, swatchId)
            {
                StyleElements = new List<StyleElement>
                {
                    new StyleElement(SchoolId, StyleType, swatchId, StyleElementTypes.Favicon)
                    {
                        Description = "Shortcut Icon",
                        StyleValues = new List<StyleValue>
                        {
                            new StyleValue(SchoolId, swatchId, StyleElementTypes.Favicon,
                                StyleValueTypes.FaviconImage)
                            {
                                DefaultValue = DefaultLogoValue
                            }
                        }
                    }
                }
            };
            StyleSwatches.Add(styleSwatch);

            // Swatch a holds one Bar element and three button states, keyed a-2, a-4, a-5 and a-6.
            // The Button element's FontFamily feeds a single font rule for the up, hover and down
            // classes, and the ButtonOver and ButtonDown templates read no font.
            swatchId = "a";
            styleSwatch = new StyleSwatch(SchoolId, swatchId)
                              {
                                  StyleElements = new List<StyleElement>
                                                      {
                                                          new StyleElement(SchoolId, StyleType, swatchId,
                                                                           StyleElementTypes.Bar)
                                                              {
                                                                  Description = "Header Bar",
                                                                  StyleValues =
                                                                      new List<StyleValue>
                                                                          {
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.BorderColor)
                                                                                  {
                                                                                      // Keys in this element: a-2-1 border, a-2-2
                                                                                      // background, a-2-3 gradient, a-2-4 text, a-2-5
                                                                                      // shadow, a-2-6 link and a-2-0 font. With these
                                                                                      // defaults the bar fades from #3c3c3c at the top to
                                                                                      // #111111 at the bottom.
                                                                                      DefaultValue = "#2A2A2A"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.BackgroundColor)
                                                                                  {
                                                                                      DefaultValue = "#111111"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundGradientColor)
                                                                                  {
                                                                                      DefaultValue = "#3c3c3c"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.TextColor)
                                                                                  {
                                                                                      DefaultValue = "#FFFFFF"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.
                                                                                                 TextShadowColor)
                                                                                  {
                                                                                      DefaultValue = "#000000"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.LinkColor)
                                                                                  {
                                                                                      DefaultValue = "#7cc4e7"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.FontFamily)
                                                                                  {
                                                                                      DefaultValue =
                                                                                          "Helvetica, Arial, sans-serif"
                                                                                  }
                                                                          }
                                                              },
                                                          new StyleElement(SchoolId, StyleType, swatchId,
                                                                           StyleElementTypes.Button)
                                                              {
                                                                  Description = "Header Bar Button",
                                                                  StyleValues =
                                                                      new List<StyleValue>
                                                                          {
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.BorderColor)
                                                                                  {
                                                                                      // Button keys use element ordinal 4, so this border
                                                                                      // is a-4-1. The hover and pressed states below use 5
                                                                                      // and 6, for example a-5-2 and a-6-2 for their
                                                                                      // backgrounds.
                                                                                      DefaultValue = "#222222"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.BackgroundColor)
                                                                                  {
                                                                                      DefaultValue = "#333333"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundGradientColor)
                                                                                  {
                                                                                      DefaultValue = "#555555"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.TextColor)
                                                                                  {
                                                                                      DefaultValue = "#FFFFFF"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.
                                                                                                 TextShadowColor)
                                                                                  {
                                                                                      DefaultValue = "#000000"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.FontFamily)
                                                                                  {
                                                                                      DefaultValue =
                                                                                          "Helvetica, Arial, sans-serif"
                                                                                  }
                                                                          }
                                                              },
                                                          new StyleElement(SchoolId, StyleType, swatchId,
                                                                           StyleElementTypes.ButtonOver)
                                                              {
                                                                  Description = "Header Bar Button Over",
                                                                  StyleValues =
                                                                      new List<StyleValue>
                                                                          {
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonOver,
                                                                                             StyleValueTypes.
                                                                                                 BorderColor)
                                                                                  {DefaultValue = "#000000"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonOver,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundColor)
                                                                                  {DefaultValue = "#444444"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonOver,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundGradientColor)
                                                                                  {DefaultValue = "#666666"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonOver,
                                                                                             StyleValueTypes.TextColor)
                                                                                  {DefaultValue = "#FFFFFF"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonOver,
                                                                                             StyleValueTypes.
                                                                                                 TextShadowColor)
                                                                                  {DefaultValue = "#000000"}
                                                                          }
                                                              },
                                                          new StyleElement(SchoolId, StyleType, swatchId,
                                                                           StyleElementTypes.ButtonDown)
                                                              {
                                                                  Description = "Header Bar Button Down",
                                                                  StyleValues =
                                                                      new List<StyleValue>
                                                                          {
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonDown,
                                                                                             StyleValueTypes.
                                                                                                 BorderColor)
                                                                                  {DefaultValue = "#000000"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonDown,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundColor)
                                                                                  {DefaultValue = "#5a5a5a"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonDown,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundGradientColor)
                                                                                  {DefaultValue = "#333333"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonDown,
                                                                                             StyleValueTypes.TextColor)
                                                                                  {DefaultValue = "#FFFFFF"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonDown,
                                                                                             StyleValueTypes.
                                                                                                 TextShadowColor)
                                                                                  {DefaultValue = "#000000"}
                                                                          }
                                                              }
                                                      }
                              };
            StyleSwatches.Add(styleSwatch);

            // Swatch b reuses the Bar element type, so its keys start with b-2 and its rules
            // target .ui-bar-b. It has no LinkColor, so the template skips the .ui-bar-b .ui-link
            // rule.
            swatchId = "b";
            styleSwatch = new StyleSwatch(SchoolId, swatchId)
                              {
                                  StyleElements = new List<StyleElement>
                                                      {
                                                          new StyleElement(SchoolId, StyleType, swatchId,
                                                                           StyleElementTypes.Bar)
                                                              {
                                                                  Description = "List Divider",
                                                                  StyleValues =
                                                                      new List<StyleValue>
                                                                          {
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.BorderColor)
                                                                                  {
                                                                                      // Rendered as a gradient from #81a8ce at the top to
                                                                                      // #5e87b0 at the bottom, because the templates pass
                                                                                      // the gradient colour first and the background
                                                                                      // colour second.
                                                                                      DefaultValue = "#456f9a"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.BackgroundColor)
                                                                                  {
                                                                                      DefaultValue = "#5e87b0"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundGradientColor)
                                                                                  {
                                                                                      DefaultValue = "#81a8ce"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.TextColor)
                                                                                  {
                                                                                      DefaultValue = "#FFFFFF"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.
                                                                                                 TextShadowColor)
                                                                                  {
                                                                                      DefaultValue = "#254f7a"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Bar,
                                                                                             StyleValueTypes.FontFamily)
                                                                                  {
                                                                                      DefaultValue =
                                                                                          "Helvetica, Arial, sans-serif"
                                                                                  }
                                                                          }
                                                              }
                                                      }
                              };
            StyleSwatches.Add(styleSwatch);

            // Swatch c holds the Body element and the button and list item states, keyed c-3, c-4,
            // c-5 and c-6. It is the only swatch that produces .ui-body rules.
            swatchId = "c";
            styleSwatch = new StyleSwatch(SchoolId, swatchId)
                              {
                                  StyleElements = new List<StyleElement>
                                                      {
                                                          new StyleElement(SchoolId, StyleType, swatchId,
                                                                           StyleElementTypes.Body)
                                                              {
                                                                  Description = "Page Content",
                                                                  StyleValues =
                                                                      new List<StyleValue>
                                                                          {
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Body,
                                                                                             StyleValueTypes.BorderColor)
                                                                                  {
                                                                                      // Body keys: c-3-1 border through c-3-6 link and
                                                                                      // c-3-0 font. Both LinkColor and FontFamily are
                                                                                      // present, so both guarded Body rules are emitted.
                                                                                      DefaultValue = "#B3B3B3"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Body,
                                                                                             StyleValueTypes.BackgroundColor)
                                                                                  {
                                                                                      DefaultValue = "#dddddd"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Body,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundGradientColor)
                                                                                  {
                                                                                      DefaultValue = "#eeeeee"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Body,
                                                                                             StyleValueTypes.TextColor)
                                                                                  {
                                                                                      DefaultValue = "#333333"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Body,
                                                                                             StyleValueTypes.
                                                                                                 TextShadowColor)
                                                                                  {
                                                                                      DefaultValue = "#ffffff"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Body,
                                                                                             StyleValueTypes.LinkColor)
                                                                                  {
                                                                                      DefaultValue = "#2489CE"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Body,
                                                                                             StyleValueTypes.FontFamily)
                                                                                  {
                                                                                      DefaultValue =
                                                                                          "Helvetica, Arial, sans-serif"
                                                                                  }
                                                                          }
                                                              },
                                                          new StyleElement(SchoolId, StyleType, swatchId,
                                                                           StyleElementTypes.Button)
                                                              {
                                                                  Description = "Button/List Item",
                                                                  StyleValues =
                                                                      new List<StyleValue>
                                                                          {
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.BorderColor)
                                                                                  {
                                                                                      // This is c-4-1. The Button template also uses c-4-0
                                                                                      // for the font rule that covers .ui-btn-up-c,
                                                                                      // .ui-btn-hover-c and .ui-btn-down-c.
                                                                                      DefaultValue = "#cccccc"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.BackgroundColor)
                                                                                  {
                                                                                      DefaultValue = "#eeeeee"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundGradientColor)
                                                                                  {
                                                                                      DefaultValue = "#fefefe"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.TextColor)
                                                                                  {
                                                                                      DefaultValue = "#444444"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.
                                                                                                 TextShadowColor)
                                                                                  {
                                                                                      DefaultValue = "#f6f6f6"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.LinkColor)
                                                                                  {
                                                                                      DefaultValue = "#2F3E46"
                                                                                  },
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.Button,
                                                                                             StyleValueTypes.FontFamily)
                                                                                  {
                                                                                      DefaultValue =
                                                                                          "Helvetica, Arial, sans-serif"
                                                                                  }
                                                                          }
                                                              },
                                                          new StyleElement(SchoolId, StyleType, swatchId,
                                                                           StyleElementTypes.ButtonOver)
                                                              {
                                                                  Description = "Button/List Item Over",
                                                                  StyleValues =
                                                                      new List<StyleValue>
                                                                          {
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonOver,
                                                                                             StyleValueTypes.
                                                                                                 BorderColor)
                                                                                  {DefaultValue = "#bbbbbb"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonOver,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundColor)
                                                                                  {DefaultValue = "#dadada"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonOver,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundGradientColor)
                                                                                  {DefaultValue = "#ededed"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonOver,
                                                                                             StyleValueTypes.TextColor)
                                                                                  {DefaultValue = "#101010"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonOver,
                                                                                             StyleValueTypes.
                                                                                                 TextShadowColor)
                                                                                  {DefaultValue = "#FFFFFF"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonOver,
                                                                                             StyleValueTypes.LinkColor)
                                                                                  {DefaultValue = "#2F3E46"}
                                                                          }
                                                              },
                                                          new StyleElement(SchoolId, StyleType, swatchId,
                                                                           StyleElementTypes.ButtonDown)
                                                              {
                                                                  Description = "Button/List Item Down",
                                                                  StyleValues =
                                                                      new List<StyleValue>
                                                                          {
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonDown,
                                                                                             StyleValueTypes.
                                                                                                 BorderColor)
                                                                                  {DefaultValue = "#808080"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonDown,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundColor)
                                                                                  {DefaultValue = "#fdfdfd"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonDown,
                                                                                             StyleValueTypes.
                                                                                                 BackgroundGradientColor)
                                                                                  {DefaultValue = "#eeeeee"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonDown,
                                                                                             StyleValueTypes.TextColor)
                                                                                  {DefaultValue = "#111111"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonDown,
                                                                                             StyleValueTypes.
                                                                                                 TextShadowColor)
                                                                                  {DefaultValue = "#ffffff"},
                                                                              new StyleValue(SchoolId, swatchId,
                                                                                             StyleElementTypes.
                                                                                                 ButtonDown,
                                                                                             StyleValueTypes.LinkColor)
                                                                                  {DefaultValue = "#2F3E46"}
                                                                          }
                                                              }
                                                      }
                              };
            StyleSwatches.Add(styleSwatch);
        }

        #endregion

        #region WebApp swatches

        /// <summary>
        /// Replaces StyleSwatches with a single hbnr Banner swatch. Its keys match the mobile
        /// banner's, except that it has no BackgroundImage or Height, and its values feed the
        /// #site-header rules of WebAppCssTemplateGet.
        /// </summary>
        private void WebAppSwatchesCreate()
        {
            StyleSwatches = new List<StyleSwatch>();
            var swatchId = "hbnr";
            var styleSwatch = new StyleSwatch(SchoolId, swatchId)
            {
                StyleElements = new List<StyleElement>
                {
                    new StyleElement(SchoolId, StyleType, swatchId, StyleElementTypes.Banner)
                    {
                        Description = "Banner",
                        StyleValues = new List<StyleValue>
                        {
                            new StyleValue(SchoolId, swatchId, StyleElementTypes.Banner,
                                StyleValueTypes.BannerLogo)
                            {
                                // Starts as none from DefaultLogoValue. BannerLogoValueUpdate
                                // overwrites it once a non-empty Logo is known.
                                DefaultValue = DefaultLogoValue
                            },
                            new StyleValue(SchoolId, swatchId, StyleElementTypes.Banner,
                                StyleValueTypes.BackgroundColor)
                            {DefaultValue = "#111111"},
                            new StyleValue(SchoolId, swatchId, StyleElementTypes.Banner,
                                StyleValueTypes.BackgroundGradientColor)
                            {DefaultValue = "#3c3c3c"},
                            new StyleValue(SchoolId, swatchId, StyleElementTypes.Banner,
                                StyleValueTypes.TextColor)
                            {DefaultValue = "#FFFFFF"},
                            new StyleValue(SchoolId, swatchId, StyleElementTypes.Banner,
                                StyleValueTypes.TextShadowColor)
                            {DefaultValue = "#000000"},
                            new StyleValue(SchoolId, swatchId, StyleElementTypes.Banner,
                                StyleValueTypes.FontFamily)
                            {
                                DefaultValue = "Helvetica, Arial, sans-serif"
                            },
                            new StyleValue(SchoolId, swatchId, StyleElementTypes.Banner,
                                StyleValueTypes.FontSize)
                            {DefaultValue = "28px"}
                        }
                    }
                }
            };
            StyleSwatches.Add(styleSwatch);
        }

        #endregion

        #region CSS

        /// <summary>
        /// Joins the swatch templates in list order with no separator, so rule order in the output
        /// follows the order in which the swatches were built.
        /// </summary>
        private string CssTemplateGet()
        {
            var sb = new StringBuilder(string.Empty);
            foreach (var styleSwatch in StyleSwatches)
            {
                sb.Append(styleSwatch.CssTemplate);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same walk over the swatches, but each returns text whose placeholders are already
        /// replaced. Each element resolves only its own values, which is enough because every
        /// template references only the values of its own element.
        /// </summary>
        private string CssGet()
        {
            var sb = new StringBuilder(string.Empty);
            foreach (var styleSwatch in StyleSwatches)
            {
                sb.Append(styleSwatch.Css);
            }
            return sb.ToString();
        }
        #endregion

        #region StyleSwatch

        /// <summary>
        /// Groups the elements that share a swatch id. It adds no CSS of its own and only
        /// concatenates what its elements produce. When read from JSON this constructor is not run,
        /// so StyleElements then comes only from the file.
        /// </summary>
        [DataContract]
        public class StyleSwatch
        {
            /// <summary>
            /// Starts with an empty element list; the swatch builders replace it through their
            /// object initializers.
            /// </summary>
            public StyleSwatch(int schoolId, string swatchId)
            {
                SchoolId = schoolId;
                SwatchId = swatchId;
                StyleElements = new List<StyleElement>();
            }

            [DataMember]
            public int SchoolId { get; set; }

            /// <summary>
            /// The private setter lets the serializer restore the id, while other code can set it
            /// only through the constructor.
            /// </summary>
            [DataMember]
            public string SwatchId { get; private set; }

            [DataMember]
            public List<StyleElement> StyleElements { get; set; }

            /// <summary>
            /// Recomputed on every read, like the builder's CssTemplate; any copy loaded from JSON
            /// goes into the empty setter and is lost.
            /// </summary>
            [DataMember]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public string CssTemplate
            {
                get
                {
                    var s = CssTemplateGet();
                    return s;
                }
                private set { }
            }

            [DataMember]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public string Css
            {
                get
                {
                    var s = CssGet();
                    return s;
                }
                private set { }
            }

            /// <summary>
            /// Joins the elements' templates in list order.
            /// </summary>
            private string CssTemplateGet()
            {
                var sb = new StringBuilder(string.Empty);
                foreach (var styleElement in StyleElements)
                {
                    sb.Append(styleElement.CssTemplate);
                }
                return sb.ToString();
            }

            /// <summary>
            /// Joins the rendered CSS of the elements in list order.
            /// </summary>
            private string CssGet()
            {
                var sb = new StringBuilder(string.Empty);
                foreach (var styleElement in StyleElements)
                {
                    sb.Append(styleElement.Css);
                }
                return sb.ToString();
            }
        }

        #endregion

        #region StyleElement

        /// <summary>
        /// One styled part within a swatch. It picks a template by StyleType and StyleElementType,
        /// looks up its values by type and replaces their placeholders. SchoolId and StyleType are
        /// copied in from the builder, so CssGet can resolve image folders without a reference back
        /// to the builder.
        /// </summary>
        [DataContract]
        public class StyleElement
        {
            /// <summary>
            /// StyleValues starts empty and is replaced by the builders' object initializers.
            /// </summary>
            public StyleElement(int schoolId, StyleTypes styleType, string swatchId, StyleElementTypes styleElementType)
            {
                SchoolId = schoolId;
                StyleType = styleType;
                StyleElementType = styleElementType;
                SwatchId = swatchId;
                StyleValues = new List<StyleValue>();
            }

            [DataMember]
            public int SchoolId { get; set; }

            [DataMember]
            public StyleTypes StyleType { get; set; }

            [DataMember]
            public StyleElementTypes StyleElementType { get; private set; }

            [DataMember]
            public string SwatchId { get; private set; }

            /// <summary>
            /// Swatch id plus element ordinal: a-4 for the header bar button. Values under this
            /// element extend it with their own type, as in a-4-1.
            /// </summary>
            [DataMember]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public string UniqueId
            {
                get
                {
                    var s = string.Format("{0}-{1}", SwatchId, ((int) StyleElementType).ToString("d"));
                    return s;
                }
                private set { }
            }

            [DataMember]
            public string Description { get; set; }

            [DataMember]
            public List<StyleValue> StyleValues { get; set; }

            [DataMember]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public string CssTemplate
            {
                get
                {
                    var s = CssTemplateGet();
                    return s;
                }
                private set { }
            }
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            [DataMember]
            public string Css
            {
                get
                {
                    var s = CssGet();
                    return s;
                }
                private set { }
            }

            /// <summary>
            /// Returns the last value of the given type, or null when the element has none. Every
            /// match overwrites result, so if a type appeared twice the later one would be used.
            /// </summary>
            private StyleValue StyleValueFind(StyleValueTypes styleValueType)
            {
                StyleValue result = null;
                foreach (var styleValue in StyleValues.Where(styleValue => styleValue.StyleValueType == styleValueType))
                {
                    result = styleValue;
                }
                return result;
            }

            /// <summary>
            /// Picks the template family by StyleType; an unknown type gives an empty template and
            /// so empty CSS.
            /// </summary>
            private string CssTemplateGet()
            {
                switch (StyleType)
                {
                    case StyleTypes.WebApp:
                        return WebAppCssTemplateGet();

                    case StyleTypes.Mobile:
                        return MobileCssTemplateGet();
                }
                return string.Empty;
            }

            /// <summary>
            /// Looks up every value type it might use, and the ones the element lacks stay null.
            /// Each rule is built with string.Format: doubled braces give literal CSS braces, and
            /// the arguments insert placeholders such as {a-2-1} that CssGet later swaps for real
            /// values. Element types with no case, such as Footer and Favicon, give an empty
            /// string.
            /// </summary>
            private string MobileCssTemplateGet()
            {
                var sb = new StringBuilder(string.Empty);
                var borderColorValue = StyleValueFind(StyleValueTypes.BorderColor);
                var backgroundColorValue = StyleValueFind(StyleValueTypes.BackgroundColor);
                var backgroundGradientColorValue = StyleValueFind(StyleValueTypes.BackgroundGradientColor);
                var textColorValue = StyleValueFind(StyleValueTypes.TextColor);
                var textShadowColorValue = StyleValueFind(StyleValueTypes.TextShadowColor);
                var linkColorValue = StyleValueFind(StyleValueTypes.LinkColor);
                var fontFamilyValue = StyleValueFind(StyleValueTypes.FontFamily);
                var imageValue = StyleValueFind(StyleValueTypes.BackgroundImage);
                var fontSizeValue = StyleValueFind(StyleValueTypes.FontSize);
                var heightValue = StyleValueFind(StyleValueTypes.Height);
                switch (StyleElementType)
                {
                    case StyleElementTypes.Banner:
                        // Argument 3 is the gradient colour and argument 4 the background colour,
                        // so with defaults the banner fades from #3c3c3c to #111111. The plain
                        // background line comes first and gives a solid colour, which the later
                        // background-image lines override where a browser supports them.
                        sb.Append(string.Format(".home-header {{" +
                                                "background: {0};" +
                                                "color: {1};" +
                                                "text-shadow: 0 1px 1px {2};" +
                                                "background-image: -webkit-gradient(linear, left top, left bottom, from({3}), to({4}));" +
                                                "background-image: -webkit-linear-gradient(top, {3}, {4});" +
                                                "background-image: -moz-linear-gradient(top, {3}, {4});" +
                                                "background-image: -ms-linear-gradient(top, {3}, {4});" +
                                                "background-image: -o-linear-gradient(top, {3}, {4});" +
                                                "background-image: linear-gradient(top, {3}, {4});" +
                                                "}}",
                                                backgroundColorValue.Placeholder, textColorValue.Placeholder,
                                                textShadowColorValue.Placeholder, backgroundGradientColorValue.Placeholder,
                                                backgroundColorValue.Placeholder));
                        // The inner rule takes the background image placeholder, which CssGet
                        // turns into a url('...') expression or none, plus the font, size and
                        // height. None of the four is checked for null, so the Banner element must
                        // have all of them.
                        sb.Append(string.Format(".home-header-inner {{" +
                                                "background-image: {0};" +
                                                "font-family: {1};" +
                                                "font-size: {2};" +
                                                "height: {3};" +
                                                "}}",
                                                imageValue.Placeholder, fontFamilyValue.Placeholder, fontSizeValue.Placeholder, heightValue.Placeholder));
                        break;

                    case StyleElementTypes.Bar:
                        // Argument 0 is the swatch id, so swatch a yields .ui-bar-a. The border,
                        // background, text, shadow and gradient values are all read without a null
                        // check, so every Bar element needs them.
                        sb.Append(string.Format(".ui-bar-{0} {{" +
                                                "border: 1px solid {1};" +
                                                "background: {2};" +
                                                "color: {3};" +
                                                "text-shadow: 0 -1px 1px {4};" +
                                                "background-image: -webkit-gradient(linear, left top, left bottom, from({5}), to({6}));" +
                                                "background-image: -webkit-linear-gradient(top, {5}, {6});" +
                                                "background-image: -moz-linear-gradient(top, {5}, {6});" +
                                                "background-image: -ms-linear-gradient(top, {5}, {6});" +
                                                "background-image: -o-linear-gradient(top, {5}, {6});" +
                                                "background-image: linear-gradient(top, {5}, {6});" +
                                                "}}",
                                                SwatchId, borderColorValue.Placeholder, backgroundColorValue.Placeholder,
                                                textColorValue.Placeholder, textShadowColorValue.Placeholder,
                                                backgroundGradientColorValue.Placeholder, backgroundColorValue.Placeholder));
                        // Links inside the bar that inherit their colour take the bar's text
                        // colour.
                        sb.Append(string.Format(".ui-bar-{0} .ui-link-inherit {{" +
                                                "color: {1};" +
                                                "}}",
                                                SwatchId, textColorValue.Placeholder));
                        // Emitted only when the element has a LinkColor; swatch a has one and
                        // swatch b does not.
                        if (linkColorValue != null)
                        {
                            sb.Append(string.Format(".ui-bar-{0} .ui-link {{" +
                                                "color: {1};" +
                                                "}}",
                                                SwatchId, linkColorValue.Placeholder));
                        }
                        // Applies the font to the bar and to the form controls inside it. This
                        // call has no null check, so every Bar element needs a FontFamily value.
                        sb.Append(string.Format(".ui-bar-{0}, .ui-bar-{0} input, .ui-bar-{0} select, .ui-bar-{0} textarea, .ui-bar-{0} button {{" +
                                                "font-family: {1};" +
                                                "}}",
                                                SwatchId, fontFamilyValue.Placeholder));
                        break;

                    case StyleElementTypes.Body:
                        // Same shape as the bar rule but with a 0 1px 0 text shadow. With c
                        // defaults the body fades from #eeeeee to #dddddd under a #B3B3B3 border.
                        sb.Append(string.Format(".ui-body-{0} {{" +
                                                "border: 1px solid {1};" +
                                                "background: {2};" +
                                                "color: {3};" +
                                                "text-shadow: 0 1px 0 {4};" +
                                                "background-image: -webkit-gradient(linear, left top, left bottom, from({5}), to({6}));" +
                                                "background-image: -webkit-linear-gradient(top, {5}, {6});" +
                                                "background-image: -moz-linear-gradient(top, {5}, {6});" +
                                                "background-image: -ms-linear-gradient(top, {5}, {6});" +
                                                "background-image: -o-linear-gradient(top, {5}, {6});" +
                                                "background-image: linear-gradient(top, {5}, {6});" +
                                                "}}",
                                                SwatchId, borderColorValue.Placeholder, backgroundColorValue.Placeholder,
                                                textColorValue.Placeholder, textShadowColorValue.Placeholder,
                                                backgroundGradientColorValue.Placeholder, backgroundColorValue.Placeholder));
                        sb.Append(string.Format(".ui-body-{0} .ui-link-inherit {{" +
                                                "color: {1};" +
                                                "}}",
                                                SwatchId, textColorValue.Placeholder));
                        if (linkColorValue != null)
                        {
                            sb.Append(string.Format(".ui-body-{0} .ui-link {{" +
                                                    "color: {1};" +
                                                    "}}",
                                                    SwatchId, linkColorValue.Placeholder));
                        }
                        // Guarded, so a Body element without FontFamily simply gets no font rule.
                        if (fontFamilyValue != null)
                        {
                            sb.Append(string.Format(".ui-body-{0}, .ui-body-{0} input, .ui-body-{0} select, .ui-body-{0} textarea, .ui-body-{0} button {{" +
                                                    "font-family: {1};" +
                                                    "}}",
                                                    SwatchId, fontFamilyValue.Placeholder));
                        }
                        break;

                    case StyleElementTypes.Button:
                        // Normal button state. With c defaults, .ui-btn-up-c gets border #cccccc,
                        // text #444444 and a gradient from #fefefe to #eeeeee.
                        sb.Append(string.Format(".ui-btn-up-{0} {{" +
                                                "border: 1px solid {1};" +
                                                "background: {2};" +
                                                "color: {3};" +
                                                "text-shadow: 0 -1px 1px {4};" +
                                                "background-image: -webkit-gradient(linear, left top, left bottom, from({5}), to({6}));" +
                                                "background-image: -webkit-linear-gradient(top, {5}, {6});" +
                                                "background-image: -moz-linear-gradient(top, {5}, {6});" +
                                                "background-image: -ms-linear-gradient(top, {5}, {6});" +
                                                "background-image: -o-linear-gradient(top, {5}, {6});" +
                                                "background-image: linear-gradient(top, {5}, {6});" +
                                                "}}",
                                                SwatchId, borderColorValue.Placeholder, backgroundColorValue.Placeholder,
                                                textColorValue.Placeholder, textShadowColorValue.Placeholder,
                                                backgroundGradientColorValue.Placeholder, backgroundColorValue.Placeholder));
                        sb.Append(string.Format(".ui-btn-up-{0} a.ui-link-inherit {{" +
                                                "color: {1};" +
                                                "}}",
                                                SwatchId, textColorValue.Placeholder));
                        if (fontFamilyValue != null)
                        {
                            // One font rule covers the up, hover and down classes, so ButtonOver
                            // and ButtonDown need no FontFamily of their own.
                            sb.Append(string.Format(".ui-btn-up-{0}, .ui-btn-hover-{0}, .ui-btn-down-{0} {{" +
                                                    "font-family: {1};" +
                                                    "}}",
                                                    SwatchId, fontFamilyValue.Placeholder));
                        }
                        break;

                    case StyleElementTypes.ButtonOver:
                        // Hover state, built from the ButtonOver element's own five colours; with
                        // a defaults, .ui-btn-hover-a fades from #666666 to #444444.
                        sb.Append(string.Format(".ui-btn-hover-{0} {{" +
                                                "border: 1px solid {1};" +
                                                "background: {2};" +
                                                "color: {3};" +
                                                "text-shadow: 0 -1px 1px {4};" +
                                                "background-image: -webkit-gradient(linear, left top, left bottom, from({5}), to({6}));" +
                                                "background-image: -webkit-linear-gradient(top, {5}, {6});" +
                                                "background-image: -moz-linear-gradient(top, {5}, {6});" +
                                                "background-image: -ms-linear-gradient(top, {5}, {6});" +
                                                "background-image: -o-linear-gradient(top, {5}, {6});" +
                                                "background-image: linear-gradient(top, {5}, {6});" +
                                                "}}",
                                                SwatchId, borderColorValue.Placeholder, backgroundColorValue.Placeholder,
                                                textColorValue.Placeholder, textShadowColorValue.Placeholder,
                                                backgroundGradientColorValue.Placeholder, backgroundColorValue.Placeholder));
                        sb.Append(string.Format(".ui-btn-hover-{0} a.ui-link-inherit {{" +
                                                "color: {1};" +
                                                "}}",
                                                SwatchId, textColorValue.Placeholder));
                        break;

                    case StyleElementTypes.ButtonDown:
                        // Pressed state, built from the ButtonDown element's colours; with c
                        // defaults, .ui-btn-down-c fades from #eeeeee to #fdfdfd.
                        sb.Append(string.Format(".ui-btn-down-{0} {{" +
                                                "border: 1px solid {1};" +
                                                "background: {2};" +
                                                "color: {3};" +
                                                "text-shadow: 0 -1px 1px {4};" +
                                                "background-image: -webkit-gradient(linear, left top, left bottom, from({5}), to({6}));" +
                                                "background-image: -webkit-linear-gradient(top, {5}, {6});" +
                                                "background-image: -moz-linear-gradient(top, {5}, {6});" +
                                                "background-image: -ms-linear-gradient(top, {5}, {6});" +
                                                "background-image: -o-linear-gradient(top, {5}, {6});" +
                                                "background-image: linear-gradient(top, {5}, {6});" +
                                                "}}",
                                                SwatchId, borderColorValue.Placeholder, backgroundColorValue.Placeholder,
                                                textColorValue.Placeholder, textShadowColorValue.Placeholder,
                                                backgroundGradientColorValue.Placeholder, backgroundColorValue.Placeholder));
                        sb.Append(string.Format(".ui-btn-down-{0} a.ui-link-inherit {{" +
                                                "color: {1};" +
                                                "}}",
                                                SwatchId, textColorValue.Placeholder));
                        break;
                }
                return sb.ToString();
            }

            /// <summary>
            /// Only the Banner element type produces rules here. The header container gets a
            /// gradient from the gradient colour to the background colour, the header text and
            /// links take the font and text colour, the logo takes the size and shadow, and the
            /// navigation border reuses the background colour.
            /// </summary>
            private string WebAppCssTemplateGet()
            {
                var sb = new StringBuilder(string.Empty);
                var backgroundColorValue = StyleValueFind(StyleValueTypes.BackgroundColor);
                var backgroundGradientColorValue = StyleValueFind(StyleValueTypes.BackgroundGradientColor);
                var textColorValue = StyleValueFind(StyleValueTypes.TextColor);
                var textShadowColorValue = StyleValueFind(StyleValueTypes.TextShadowColor);
                var fontFamilyValue = StyleValueFind(StyleValueTypes.FontFamily);
                var fontSizeValue = StyleValueFind(StyleValueTypes.FontSize);
                switch (StyleElementType)
                {
                    case StyleElementTypes.Banner:
                        // The escaped double quotes place a quoted filter string in the CSS. The
                        // single quotes around the colours pass through string.Format unchanged,
                        // and arguments 1 and 2 appear twice each.
                        sb.Append(string.Format("#site-header-container " +
                                                "{{" +
                                                "background: {0};" +
                                                "background-image: -moz-linear-gradient(top,{1},{2});" +
                                                "background-image: -webkit-gradient(linear,left top,left bottom,color-stop(0, {1}),color-stop(1, {2}));" +
                                                "-msfilter: \"progid:DXImageTransform.Microsoft.gradient(startColorStr='{1}', EndColorStr='{2}')\";" +
                                                "}}" , backgroundColorValue.Placeholder
                                                , backgroundGradientColorValue.Placeholder, backgroundColorValue.Placeholder));
                        // With defaults this renders #site-header, #site-header A {font-family:
                        // Helvetica, Arial, sans-serif;color: #FFFFFF;}.
                        sb.Append(string.Format("#site-header, #site-header A {{font-family: {0};color: {1};}}", fontFamilyValue.Placeholder, textColorValue.Placeholder));
                        sb.Append(string.Format("#site-header-logo {{font-size: {0};text-shadow: 0 1px 1px {1};}}", fontSizeValue.Placeholder, textShadowColorValue.Placeholder));
                        // The navigation border takes the banner background colour, #111111 by
                        // default, so changing that one value recolours both.
                        sb.Append(string.Format("#site-main-nav UL.topnav.site-main-nav-mp {{border-color: {0};}}", backgroundColorValue.Placeholder));
                        break;
                }
                return sb.ToString();
            }

            /// <summary>
            /// Formats the template, then replaces each of this element's placeholders in turn. A
            /// placeholder ends with a closing brace, so {a-2-1} cannot match inside {a-2-10}. A
            /// null Value falls back to DefaultValue, while an empty string is substituted as it
            /// is. BackgroundImage is handled apart: the name is wrapped in url('...') with an
            /// image folder, and none is passed through bare.
            /// </summary>
            private string CssGet()
            {
                var css = CssTemplateGet();
                foreach (var styleValue in StyleValues)
                {
                    if (styleValue.StyleValueType == StyleValueTypes.BackgroundImage)
                    {
                        string imageName;
                        if (string.IsNullOrEmpty(styleValue.Value))
                        {
                            imageName = styleValue.DefaultValue;
                            // An empty Value uses the default from the shared folder:
                            // mobile_back.png becomes
                            // url('/ftpimages/999/mobile/images/mobile_back.png').
                            if (imageName != "none")
                            {
                                imageName = "url('" + ImageDirectoryDefaultGet(StyleType) + imageName + "')";
                            }
                        }
                        else
                        {
                            imageName = styleValue.Value;
                            // A set Value uses the school folder: banner.png for school 42 on
                            // mobile becomes url('/ftpimages/42/mobile/images/banner.png'), and
                            // the value none turns the image off.
                            if (imageName != "none")
                            {
                                imageName = "url('" + ImageDirectoryGet(SchoolId, StyleType) + imageName + "')";
                            }
                        }
                        css = css.Replace(styleValue.Placeholder, imageName);
                    }
                    else
                    {
                        // Values whose placeholder does not appear in the template, such as
                        // BannerLogo and FaviconImage, leave the text unchanged.
                        css = css.Replace(styleValue.Placeholder, styleValue.Value ?? styleValue.DefaultValue);
                    }
                }
                return css;
            }
        }
        #endregion

        #region StyleValue

        /// <summary>
        /// One setting: its type, a key, the placeholder that stands for it in templates, a default
        /// and an optional override in Value. The key and placeholder are fixed at construction
        /// from the swatch id and the two enum ordinals, and are restored from JSON through their
        /// private setters.
        /// </summary>
        [DataContract]
        public class StyleValue
        {
            public StyleValue(int schoolId, string swatchId, StyleElementTypes styleElementType,
                              StyleValueTypes styleValueType)
            {
                SchoolId = schoolId;
                StyleValueType = styleValueType;
                // Swatch hbnr, Banner (0) and FontSize (10) give UniqueId hbnr-0-10 and
                // Placeholder {hbnr-0-10}. This key is what database rows, the value XML and
                // ValueSetById all match on.
                UniqueId = string.Format("{0}-{1}-{2}", swatchId, ((int) styleElementType).ToString("d"),
                                         ((int) styleValueType).ToString("d"));
                // The braces bound the placeholder on both sides. It is passed into string.Format
                // as an argument, not as part of the format string, so its braces are not parsed
                // there and reach the template literally.
                Placeholder = "{" + UniqueId + "}";
            }

            [DataMember]
            public int SchoolId { get; set; }

            [DataMember]
            public StyleValueTypes StyleValueType { get; private set; }

            [DataMember]
            public string Placeholder { get; private set; }

            [DataMember]
            public string UniqueId { get; private set; }

            /// <summary>
            /// Label for the value type, recomputed on read; like the other computed members, it is
            /// written to JSON and dropped on load.
            /// </summary>
            [DataMember]
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            public string Description
            {
                get
                {
                    var s = DescriptionGet();
                    return s;
                }
                private set { }
            }

            /// <summary>
            /// Used by CssGet when Value is null, and for BackgroundImage also when Value is empty.
            /// It is never written to the value XML.
            /// </summary>
            [DataMember]
            public string DefaultValue { get; set; }

            /// <summary>
            /// Null until a stored row, the data file or a logo or favicon update sets it.
            /// SchoolValuesXmlGet writes only non-empty values, so setting it to empty leaves it
            /// out of the next XML.
            /// </summary>
            [DataMember]
            public string Value { get; set; }

            /// <summary>
            /// Display label for each value type. Height has no case and falls to the default
            /// branch, which returns the enum name, Height.
            /// </summary>
            private string DescriptionGet()
            {
                switch (StyleValueType)
                {
                    case StyleValueTypes.BorderColor:
                        return "Border Color";

                    case StyleValueTypes.BackgroundColor:
                        return "Background Color";

                    case StyleValueTypes.BackgroundGradientColor:
                        return "Background Gradient Color";

                    case StyleValueTypes.TextColor:
                        return "Text Color";

                    case StyleValueTypes.TextShadowColor:
                        return "Text Shadow Color";

                    case StyleValueTypes.LinkColor:
                        return "Link Color";

                    case StyleValueTypes.FontFamily:
                        return "Font Family";

                    case StyleValueTypes.BackgroundImage:
                        return "Background Image";

                    case StyleValueTypes.BannerLogo:
                        return "Logo";

                    case StyleValueTypes.FontSize:
                        return "Font Size";

                    case StyleValueTypes.FaviconImage:
                        return "Icon";

                    default:
                        return StyleValueType.ToString();
                }
            }
        }

        #endregion
    }
}
