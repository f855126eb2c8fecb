/*
 * Builds a school's custom CSS theme, for a mobile or a web-app style, from a three-level tree:
 * swatches hold elements, and elements hold individual style values such as colors, fonts and
 * images. Each element renders a CSS template whose placeholders are its values' unique ids, then
 * replaces each placeholder with the value's stored setting or its default; swatches and the root
 * concatenate their children's output in list order. The static factories build the default tree
 * first and then overlay saved settings matched by unique id, from the mobile data provider or,
 * for the web app, from a JSON file with the mobile data as fallback. Results are saved as XML
 * through the data provider, as a JSON file, or as a generated CSS file, and the file paths are
 * resolved through the current HTTP request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Web.UI;
using System.IO;
using System.Xml;
using System.Linq;

using quateBex.nDalInterfaces;

namespace sellaRel.nSite.nStyle
{
    #region Types

    /// <summary>
    /// Root of the tree and the object written to and read from webapp_data.json; only members
    /// marked DataMember take part in that JSON, so PodiumStyleId is never serialized.
    /// </summary>
    [DataContract]
    public class CssBuilder
    {
        #region Enums

        /// <summary>
        /// Chooses the template set, directories and CSS file name; a value outside these two makes
        /// the directory and file-name helpers return empty strings and the element templates
        /// return empty CSS.
        /// </summary>
        public enum StyleTypes
        {
            Mobile,
            WebApp
        }

        /// <summary>
        /// The numeric value of each member is embedded in every element and value unique id
        /// (Banner is 0, Bar 2, Body 3, Button 4), so reordering or inserting members changes the
        /// keys already saved in the database and in JSON files. Footer and Favicon have no
        /// template case in either style, so elements of those types render no CSS.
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
        /// As with element types, the numeric values are part of saved keys: FontFamily is 0,
        /// BorderColor 1, BackgroundColor 2, BackgroundGradientColor 3, and so on up to
        /// FaviconImage at 11.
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

        #endregion Enums

        #region StyleValue

        /// <summary>
        /// One themeable setting of one element; CssGet uses Value when it is set and falls back to
        /// DefaultValue, with background images treated separately.
        /// </summary>
        [DataContract]
        public class StyleValue
        {
            #region Properties

            [DataMember]
            public int SchoolId { get; set; }

            [DataMember]
            public StyleValueTypes StyleValueType { get; private set; }

            /// <summary>
            /// The token that templates embed and CssGet replaces; it is the unique id wrapped in
            /// braces, for example "{a-2-1}".
            /// </summary>
            [DataMember]
            public string Placeholder { get; private set; }

            /// <summary>
            /// Key used to match saved settings to this value, both for database rows and for
            /// values copied from the JSON file.
            /// </summary>
            [DataMember]
            public string UniqueId { get; private set; }

            /// <summary>
            /// Computed from StyleValueType on every read; the setter discards its input, so a
            /// description in deserialized JSON never overrides the label from DescriptionGet.
            /// </summary>
            [DataMember]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            public string Description
            {
                get { return DescriptionGet(); }
                private set { string s = value; }
            }

            /// <summary>
            /// Code-supplied fallback; it is not written by SchoolValuesXmlGet, so changing a
            /// default here changes every school that has not overridden the value.
            /// </summary>
            [DataMember]
            public string DefaultValue { get; set; }

            /// <summary>
            /// The school's override; null or empty means no override, and AddXmlValue skips such
            /// values when saving.
            /// </summary>
            [DataMember]
            public string Value { get; set; }

            #endregion Properties

            #region Constructor(s)

            /// <summary>
            /// The unique id is fixed here from the swatch, element type and value type, so a value
            /// must be built with the same element type as the element that owns it or its key will
            /// not match saved rows.
            /// </summary>
            public StyleValue(int schoolId, string swatchId, StyleElementTypes styleElementType, StyleValueTypes styleValueType)
            {
                this.SchoolId = schoolId;
                this.StyleValueType = styleValueType;
                // ToString("d") gives the enum's number, not its name: swatch "c", Body (3) and
                // LinkColor (6) give "c-3-6" and the placeholder "{c-3-6}".
                this.UniqueId = string.Format("{0}-{1}-{2}", swatchId, styleElementType.ToString("d"), styleValueType.ToString("d"));
                this.Placeholder = "{" + this.UniqueId + "}";
            }

            #endregion Constructor(s)

            #region Get(s)

            /// <summary>
            /// Maps the value type to a display label; types without a case fall to the default
            /// branch.
            /// </summary>
            private string DescriptionGet()
            {
                switch (this.StyleValueType)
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

                    // Only Height reaches this branch among the current members, so its label is
                    // the enum name "Height".
                    default:
                        return this.StyleValueType.ToString();
                }
            }

            #endregion Get(s)
        }

        #endregion StyleValue

        #region StyleElement

        /// <summary>
        /// One themed part of a swatch; its templates look up the values it owns by type, and its
        /// CSS is the template with those values substituted.
        /// </summary>
        [DataContract]
        public class StyleElement
        {
            #region Properties

            /// <summary>
            /// Used by CssGet to build the school's image directory for background images.
            /// </summary>
            [DataMember]
            public int SchoolId { get; set; }

            /// <summary>
            /// Selects the mobile or web-app template in CssTemplateGet.
            /// </summary>
            [DataMember]
            public StyleTypes StyleType { get; set; }

            [DataMember]
            public StyleElementTypes StyleElementType { get; private set; }

            [DataMember]
            public string SwatchId { get; private set; }

            /// <summary>
            /// Computed on each read from the swatch id and the element type number, for example
            /// "a-2" for the Bar element of swatch "a"; the setter discards incoming values.
            /// </summary>
            [DataMember]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            public string UniqueId
            {
                get { return this.SwatchId + "-" + this.StyleElementType.ToString("d"); }
                private set { string s = value; }
            }

            [DataMember]
            public string Description { get; set; }

            /// <summary>
            /// Templates find values here by type, and several template lines use a value without a
            /// null check, so an element must include every value type its template reads
            /// unconditionally.
            /// </summary>
            [DataMember]
            public List<StyleValue> StyleValues { get; set; }

            /// <summary>
            /// The raw CSS with placeholders still in it, rebuilt on every read; the setter
            /// discards incoming values.
            /// </summary>
            [DataMember]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            public string CssTemplate
            {
                get { return CssTemplateGet(); }
                private set { string s = value; }
            }

            /// <summary>
            /// The final CSS with every placeholder replaced, rebuilt on every read from the
            /// current values.
            /// </summary>
            [DataMember]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            public string Css
            {
                get { return CssGet(); }
                private set { string s = value; }
            }

            #endregion Properties

            #region Constructor(s)

            /// <summary>
            /// StyleValues starts empty; the swatch-creation methods replace it through object
            /// initializers with the element's full list.
            /// </summary>
            public StyleElement(int schoolId, StyleTypes styleType, string swatchId, StyleElementTypes styleElementType)
            {
                this.SchoolId = schoolId;
                this.StyleType = styleType;
                this.StyleElementType = styleElementType;
                this.SwatchId = swatchId;
                this.StyleValues = new List<StyleValue>();
            }

            #endregion Constructor(s)

            #region Get(s)

            /// <summary>
            /// Returns the last value of the requested type, or null when the element has none;
            /// callers check null only for the types that are optional in a template.
            /// </summary>
            private StyleValue StyleValueFind(StyleValueTypes styleValueType)
            {
                StyleValue output = null;

                // The loop keeps overwriting output, so if a type appears twice the later entry
                // wins.
                foreach (StyleValue styleValue in this.StyleValues.Where(styleValue => styleValue.StyleValueType == styleValueType))
                {
                    output = styleValue;
                }

                return output;
            }

            /// <summary>
            /// Any style type other than the two known ones produces an empty template, and
            /// therefore empty CSS.
            /// </summary>
            private string CssTemplateGet()
            {
                switch (this.StyleType)
                {
                    case StyleTypes.WebApp:
                        return WebAppCssTemplateGet();

                    case StyleTypes.Mobile:
                        return MobileCssTemplateGet();

                    default:
                        return string.Empty;
                }
            }

            /// <summary>
            /// Builds the mobile template for this element type; each selector is suffixed with the
            /// swatch id, and each property value is a placeholder that CssGet fills in later.
            /// </summary>
            private string MobileCssTemplateGet()
            {
                StringBuilder sBldr = new StringBuilder(string.Empty);

                // A lookup that finds nothing yields null; the switch below dereferences most of
                // these without a check, so they must exist for the element types that use them.
                StyleValue borderColor = StyleValueFind(StyleValueTypes.BorderColor);
                StyleValue backgroundColor = StyleValueFind(StyleValueTypes.BackgroundColor);
                StyleValue backgroundGradientColor = StyleValueFind(StyleValueTypes.BackgroundGradientColor);
                StyleValue textColor = StyleValueFind(StyleValueTypes.TextColor);
                StyleValue textShadowColor = StyleValueFind(StyleValueTypes.TextShadowColor);
                StyleValue linkColor = StyleValueFind(StyleValueTypes.LinkColor);
                StyleValue fontFamily = StyleValueFind(StyleValueTypes.FontFamily);
                StyleValue backgroundImage = StyleValueFind(StyleValueTypes.BackgroundImage);
                StyleValue fontSize = StyleValueFind(StyleValueTypes.FontSize);
                StyleValue height = StyleValueFind(StyleValueTypes.Height);

                // Favicon and Footer elements have no case here and render an empty string.
                switch (this.StyleElementType)
                {
                    case StyleElementTypes.Banner:
                        // The gradient runs from the BackgroundGradientColor at the top to the
                        // BackgroundColor at the bottom, repeated once per vendor-prefixed syntax,
                        // with the plain background color as a fallback; doubled braces are
                        // literal braces in string.Format.
                        sBldr.Append(string.Format(".home-header {{background: {0};color: {1};text-shadow: 0 1px 1px {2};background-image: -webkit-gradient(linear, left top, left bottom, from({3}), to({4}));background-image: -webkit-linear-gradient(top, {3}, {4});background-image: -moz-linear-gradient(top, {3}, {4});background-image: -ms-linear-gradient(top, {3}, {4});background-image: -o-linear-gradient(top, {3}, {4});background-image: linear-gradient(top, {3}, {4});}}", backgroundColor.Placeholder, textColor.Placeholder, textShadowColor.Placeholder, backgroundGradientColor.Placeholder, backgroundColor.Placeholder));
                        // The BackgroundImage placeholder later becomes either "none" or a
                        // url('...') built by CssGet; all four values read here must be present in
                        // a Banner element.
                        sBldr.Append(string.Format(".home-header-inner {{background-image: {0};font-family: {1};font-size: {2};height: {3};}}", backgroundImage.Placeholder, fontFamily.Placeholder, fontSize.Placeholder, height.Placeholder));
                        break;

                    case StyleElementTypes.Bar:
                        // The swatch id is inserted directly, not as a placeholder, so swatch "b"
                        // produces ".ui-bar-b"; the color arguments are placeholders resolved in
                        // CssGet.
                        sBldr.Append(string.Format(".ui-bar-{0} {{border: 1px solid {1};background: {2};color: {3};text-shadow: 0 -1px 1px {4};background-image: -webkit-gradient(linear, left top, left bottom, from({5}), to({6}));background-image: -webkit-linear-gradient(top, {5}, {6});background-image: -moz-linear-gradient(top, {5}, {6});background-image: -ms-linear-gradient(top, {5}, {6});background-image: -o-linear-gradient(top, {5}, {6});background-image: linear-gradient(top, {5}, {6});}}", this.SwatchId, borderColor.Placeholder, backgroundColor.Placeholder, textColor.Placeholder, textShadowColor.Placeholder, backgroundGradientColor.Placeholder, backgroundColor.Placeholder));
                        sBldr.Append(string.Format(".ui-bar-{0} .ui-link-inherit {{color: {1};}}", this.SwatchId, textColor.Placeholder));
                        // LinkColor is optional: swatch "a" has one in its bar and gets the link
                        // rule, while swatch "b" has none and gets no link rule.
                        if (linkColor != null) sBldr.Append(string.Format(".ui-bar-{0} .ui-link {{color: {1};}}", this.SwatchId, linkColor.Placeholder));
                        // This font-family rule has no null check, so every Bar element needs a
                        // FontFamily value.
                        sBldr.Append(string.Format(".ui-bar-{0}, .ui-bar-{0} input, .ui-bar-{0} select, .ui-bar-{0} textarea, .ui-bar-{0} button {{font-family: {1};}}", this.SwatchId, fontFamily.Placeholder));
                        break;

                    case StyleElementTypes.Body:
                        // Same structure as the bar rule, but with a downward text shadow offset
                        // and the body class prefix.
                        sBldr.Append(string.Format(".ui-body-{0} {{border: 1px solid {1};background: {2};color: {3};text-shadow: 0 1px 0 {4};background-image: -webkit-gradient(linear, left top, left bottom, from({5}), to({6}));background-image: -webkit-linear-gradient(top, {5}, {6});background-image: -moz-linear-gradient(top, {5}, {6});background-image: -ms-linear-gradient(top, {5}, {6});background-image: -o-linear-gradient(top, {5}, {6});background-image: linear-gradient(top, {5}, {6});}}", this.SwatchId, borderColor.Placeholder, backgroundColor.Placeholder, textColor.Placeholder, textShadowColor.Placeholder, backgroundGradientColor.Placeholder, backgroundColor.Placeholder));
                        sBldr.Append(string.Format(".ui-body-{0} .ui-link-inherit {{color: {1};}}", this.SwatchId, textColor.Placeholder));
                        // LinkColor and FontFamily are both optional for Body, so each of the two
                        // rules is added only when its value exists.
                        if (linkColor != null) sBldr.Append(string.Format(".ui-body-{0} .ui-link {{color: {1};}}", this.SwatchId, linkColor.Placeholder));
                        if (fontFamily != null) sBldr.Append(string.Format(".ui-body-{0}, .ui-body-{0} input, .ui-body-{0} select, .ui-body-{0} textarea, .ui-body-{0} button {{font-family: {1};}}", this.SwatchId, fontFamily.Placeholder));
                        break;

                    case StyleElementTypes.Button:
                        // Styles the resting state of the swatch's buttons; the hover and down
                        // states come from the ButtonOver and ButtonDown elements.
                        sBldr.Append(string.Format(".ui-btn-up-{0} {{border: 1px solid {1};background: {2};color: {3};text-shadow: 0 -1px 1px {4};background-image: -webkit-gradient(linear, left top, left bottom, from({5}), to({6}));background-image: -webkit-linear-gradient(top, {5}, {6});background-image: -moz-linear-gradient(top, {5}, {6});background-image: -ms-linear-gradient(top, {5}, {6});background-image: -o-linear-gradient(top, {5}, {6});background-image: linear-gradient(top, {5}, {6});}}", this.SwatchId, borderColor.Placeholder, backgroundColor.Placeholder, textColor.Placeholder, textShadowColor.Placeholder, backgroundGradientColor.Placeholder, backgroundColor.Placeholder));
                        sBldr.Append(string.Format(".ui-btn-up-{0} a.ui-link-inherit {{color: {1};}}", this.SwatchId, textColor.Placeholder));
                        // One font-family rule covers the up, hover and down classes together, so
                        // the ButtonOver and ButtonDown elements need no FontFamily of their own.
                        if (fontFamily != null) sBldr.Append(string.Format(".ui-btn-up-{0}, .ui-btn-hover-{0}, .ui-btn-down-{0} {{font-family: {1};}}", this.SwatchId, fontFamily.Placeholder));
                        break;

                    case StyleElementTypes.ButtonOver:
                        // The hover state uses the same property layout as the resting button,
                        // with its own colors.
                        sBldr.Append(string.Format(".ui-btn-hover-{0} {{border: 1px solid {1};background: {2};color: {3};text-shadow: 0 -1px 1px {4};background-image: -webkit-gradient(linear, left top, left bottom, from({5}), to({6}));background-image: -webkit-linear-gradient(top, {5}, {6});background-image: -moz-linear-gradient(top, {5}, {6});background-image: -ms-linear-gradient(top, {5}, {6});background-image: -o-linear-gradient(top, {5}, {6});background-image: linear-gradient(top, {5}, {6});}}", this.SwatchId, borderColor.Placeholder, backgroundColor.Placeholder, textColor.Placeholder, textShadowColor.Placeholder, backgroundGradientColor.Placeholder, backgroundColor.Placeholder));
                        sBldr.Append(string.Format(".ui-btn-hover-{0} a.ui-link-inherit {{color: {1};}}", this.SwatchId, textColor.Placeholder));
                        break;

                    case StyleElementTypes.ButtonDown:
                        // The pressed state also uses that layout, with its own colors.
                        sBldr.Append(string.Format(".ui-btn-down-{0} {{border: 1px solid {1};background: {2};color: {3};text-shadow: 0 -1px 1px {4};background-image: -webkit-gradient(linear, left top, left bottom, from({5}), to({6}));background-image: -webkit-linear-gradient(top, {5}, {6});background-image: -moz-linear-gradient(top, {5}, {6});background-image: -ms-linear-gradient(top, {5}, {6});background-image: -o-linear-gradient(top, {5}, {6});background-image: linear-gradient(top, {5}, {6});}}", this.SwatchId, borderColor.Placeholder, backgroundColor.Placeholder, textColor.Placeholder, textShadowColor.Placeholder, backgroundGradientColor.Placeholder, backgroundColor.Placeholder));
                        sBldr.Append(string.Format(".ui-btn-down-{0} a.ui-link-inherit {{color: {1};}}", this.SwatchId, textColor.Placeholder));
                        break;
                }

                return sBldr.ToString();
            }

            /// <summary>
            /// The web-app template has a case only for Banner, so every other element type yields
            /// empty CSS here.
            /// </summary>
            private string WebAppCssTemplateGet()
            {
                StringBuilder sBldr = new StringBuilder(string.Empty);

                // All values read here are used without a null check, so a web-app Banner element
                // must have all six.
                StyleValue backgroundColor = StyleValueFind(StyleValueTypes.BackgroundColor);
                StyleValue backgroundGradientColor = StyleValueFind(StyleValueTypes.BackgroundGradientColor);
                StyleValue textColor = StyleValueFind(StyleValueTypes.TextColor);
                StyleValue textShadowColor = StyleValueFind(StyleValueTypes.TextShadowColor);
                StyleValue fontFamily = StyleValueFind(StyleValueTypes.FontFamily);
                StyleValue fontSize = StyleValueFind(StyleValueTypes.FontSize);

                switch (this.StyleElementType)
                {
                    case StyleElementTypes.Banner:
                        // The gradient runs from BackgroundGradientColor to BackgroundColor
                        // through the -moz and -webkit syntaxes and an -ms filter; the filter text
                        // keeps its double quotes through the escaped \" sequences.
                        sBldr.Append(string.Format("#site-header-container {{background: {0};background-image: -moz-linear-gradient(top,{1},{2});background-image: -webkit-gradient(linear,left top,left bottom,color-stop(0, {1}),color-stop(1, {2}));-msfilter: \"progid:DXImageTransform.Microsoft.gradient(startColorStr='{1}', EndColorStr='{2}')\";}}", backgroundColor.Placeholder, backgroundGradientColor.Placeholder, backgroundColor.Placeholder));
                        sBldr.Append(string.Format("#site-header, #site-header A {{font-family: {0};color: {1};}}", fontFamily.Placeholder, textColor.Placeholder));
                        sBldr.Append(string.Format("#site-header-logo {{font-size: {0};text-shadow: 0 1px 1px {1};}}", fontSize.Placeholder, textShadowColor.Placeholder));
                        // The navigation border reuses the banner BackgroundColor, so changing
                        // that one value recolors both.
                        sBldr.Append(string.Format("#site-main-nav UL.topnav.site-main-nav-mp {{border-color: {0};}}", backgroundColor.Placeholder));
                        break;
                }

                return sBldr.ToString();
            }

            /// <summary>
            /// Starts from a fresh template and replaces each owned value's placeholder in list
            /// order. For example the mobile banner with no overrides turns "{hbnr-0-2}" into
            /// "#111111" wherever it appears.
            /// </summary>
            private string CssGet()
            {
                string tmplt = CssTemplateGet();
                string value;

                foreach (StyleValue styleValue in this.StyleValues)
                {
                    if (styleValue.StyleValueType != StyleValueTypes.BannerLogo || styleValue.StyleValueType != StyleValueTypes.FaviconImage)
                    {
                        // Background images need a full url('...') around the file name instead of
                        // the bare setting.
                        if (styleValue.StyleValueType == StyleValueTypes.BackgroundImage)
                        {
                            // With no override the default file is taken from the fixed default
                            // image directory, not the school's: the mobile default
                            // "mobile_back.png" becomes url('<default mobile image
                            // directory>mobile_back.png').
                            if (string.IsNullOrEmpty(styleValue.Value))
                            {
                                value = styleValue.DefaultValue;

                                // The literal "none" is passed through so the CSS property reads
                                // "background-image: none".
                                if (value != "none") value = "url('" + CssBuilder.ImageDirectoryDefaultGet(this.StyleType) + value + "')";
                            }
                            else
                            {
                                value = styleValue.Value;

                                // An override is taken from the school's directory: school 42 with
                                // "x.png" in mobile gives
                                // url('/ftpimages/42/mobile/images/x.png').
                                if (value != "none") value = "url('" + CssBuilder.ImageDirectoryGet(this.SchoolId, this.StyleType) + value + "')";
                            }

                            // Replace changes every occurrence, which matters because placeholders
                            // such as the background color appear several times in one template.
                            tmplt = tmplt.Replace(styleValue.Placeholder, value);
                        }
                        else
                        {
                            // The ?? operator falls back only on null, so an empty-string Value is
                            // written into the CSS as an empty property value rather than the
                            // default.
                            tmplt = tmplt.Replace(styleValue.Placeholder, styleValue.Value ?? styleValue.DefaultValue);
                        }
                    }
                }

                return tmplt;
            }

            #endregion Get(s)
        }

        #endregion StyleElement

        #region StyleSwatch

        /// <summary>
        /// Groups the elements that share one swatch id; its CSS is its elements' CSS joined in
        /// list order.
        /// </summary>
        [DataContract]
        public class StyleSwatch
        {
            #region Properties

            [DataMember]
            public int SchoolId { get; set; }

            [DataMember]
            public string SwatchId { get; private set; }

            /// <summary>
            /// Output order follows this list, and the object initializers in the swatch-creation
            /// methods replace the list made by the constructor.
            /// </summary>
            [DataMember]
            public List<StyleElement> StyleElements { get; set; }

            [DataMember]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            public string CssTemplate
            {
                get { return CssTemplateGet(); }
                private set { string s = value; }
            }

            [DataMember]
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
            public string Css
            {
                get { return CssGet(); }
                private set { string s = value; }
            }

            #endregion Properties

            #region Constructor(s)

            public StyleSwatch(int schoolId, string swatchId)
            {
                this.SchoolId = schoolId;
                this.SwatchId = swatchId;
                this.StyleElements = new List<StyleElement>();
            }

            #endregion Constructor(s)

            #region Get(s)

            /// <summary>
            /// Joins the element templates with no separator; an empty list gives an empty string.
            /// </summary>
            private string CssTemplateGet()
            {
                StringBuilder sBldr = new StringBuilder(string.Empty);

                foreach (StyleElement styleElement in this.StyleElements)
                {
                    sBldr.Append(styleElement.CssTemplate);
                }

                return sBldr.ToString();
            }

            /// <summary>
            /// Joins the elements' final CSS in list order with no separator.
            /// </summary>
            private string CssGet()
            {
                StringBuilder sBldr = new StringBuilder(string.Empty);

                foreach (StyleElement styleElement in this.StyleElements)
                {
                    sBldr.Append(styleElement.Css);
                }

                return sBldr.ToString();
            }

            #endregion Get(s)
        }

        #endregion StyleSwatch

        #region Properties

        /// <summary>
        /// Chosen by the factory methods and passed into every element they create, so changing it
        /// afterwards does not change the existing elements.
        /// </summary>
        [DataMember]
        public StyleTypes StyleType { get; set; }

        [DataMember]
        public int SchoolId { get; set; }

        /// <summary>
        /// The logo file name, loaded from the mobile_logo column or the JSON file;
        /// BannerLogoValueUpdate copies it into the banner's BannerLogo value.
        /// </summary>
        [DataMember]
        public string Logo { get; set; }

        /// <summary>
        /// The icon file name, loaded from the favicon_image_name column; FaviconValueUpdate copies
        /// it into the Favicon element's value.
        /// </summary>
        [DataMember]
        public string FaviconImg { get; set; }

        /// <summary>
        /// Loaded from the style_filename column or the JSON file, set to a file-time string by
        /// GenerateNewFile, and sent back by MobileStyleSave.
        /// </summary>
        [DataMember]
        public string FileTimeStamp { get; set; }

        [DataMember]
        public string HeaderText { get; set; }

        [DataMember]
        public string FooterText { get; set; }

        /// <summary>
        /// Filled from the byte column mobile_navigation, widened to int.
        /// </summary>
        [DataMember]
        public int NavigationType { get; set; }

        [DataMember]
        public bool DisplaySignin { get; set; }

        /// <summary>
        /// Null until a swatch-creation method runs; the template, CSS, XML and JSON members all
        /// walk this list, and all except the XML method need it to be non-null.
        /// </summary>
        [DataMember]
        public List<StyleSwatch> StyleSwatches { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string ImageDirectoryDefault
        {
            get { return ImageDirectoryDefaultGet(this.StyleType); }
            private set { string s = value; }
        }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string ImageDirectory
        {
            get { return ImageDirectoryGet(this.SchoolId, this.StyleType); }
            private set { string s = value; }
        }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string CssTemplate
        {
            get { return CssTemplateGet(); }
            private set { string s = value; }
        }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string Css
        {
            get { return CssGet(); }
            private set { string s = value; }
        }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string CssDirectory
        {
            get { return CssDirectoryGet(this.SchoolId, this.StyleType); }
            private set { string s = value; }
        }

        /// <summary>
        /// Not a DataMember, so it is absent from the JSON file; it is set only from the fourth
        /// table in MobileStyleGet.
        /// </summary>
        public int PodiumStyleId { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "s")]
        public string CssFileName
        {
            get { return CssFilenameGet(this.StyleType); }
            private set { string s = value; }
        }

        /// <summary>
        /// Copied into the BannerLogo and FaviconImage defaults while the swatches are created, so
        /// it must be set before MobileSwatchesCreate or WebAppSwatchesCreate runs.
        /// </summary>
        [DataMember]
        public string DefaultLogoValue { get; set; }

        /// <summary>
        /// Read only by MobileSwatchesCreate as the banner background image default; the web-app
        /// banner has no BackgroundImage value.
        /// </summary>
        [DataMember]
        public string DefaultBannerBackgroundImageValue { get; set; }

        #endregion Properties

        #region Get(s)

        /// <summary>
        /// Joins the swatch templates with no separator, in list order.
        /// </summary>
        private string CssTemplateGet()
        {
            StringBuilder sBldr = new StringBuilder(string.Empty);

            foreach (StyleSwatch styleSwatch in this.StyleSwatches)
            {
                sBldr.Append(styleSwatch.CssTemplate);
            }

            return sBldr.ToString();
        }

        /// <summary>
        /// Joins the swatches' final CSS in list order; each level recomputes its text, so the
        /// result always reflects the current values.
        /// </summary>
        private string CssGet()
        {
            StringBuilder sBldr = new StringBuilder(string.Empty);

            foreach (StyleSwatch styleSwatch in this.StyleSwatches)
            {
                sBldr.Append(styleSwatch.Css);
            }

            return sBldr.ToString();
        }

        /// <summary>
        /// Flattens swatches into elements and elements into values, then sets Value on every value
        /// whose unique id matches. An unknown id changes nothing: "a-2-1" with "#ff0000" sets the
        /// border color of swatch a's Bar, while a key for a swatch that is not in the tree is
        /// ignored.
        /// </summary>
        public static void ValueSetById(CssBuilder cssBuilder, string valueUniqueId, string value)
        {
            foreach (StyleValue styleValue in cssBuilder.StyleSwatches.SelectMany(styleSwatch => styleSwatch.StyleElements, (styleSwatch, styleElement) => new { styleSwatch, styleElement }).SelectMany(a => a.styleElement.StyleValues, (a, styleValue) => new { a, styleValue }).Where(a => a.styleValue.UniqueId == valueUniqueId).Select(a => a.styleValue))
            {
                styleValue.Value = value;
            }
        }

        /// <summary>
        /// Targets only BannerLogo values inside Banner elements; neither template has a BannerLogo
        /// placeholder, so this changes the saved value but not the generated CSS.
        /// </summary>
        public void BannerLogoValueUpdate()
        {
            foreach (StyleValue styleValue in this.StyleSwatches.SelectMany(styleSwatch => styleSwatch.StyleElements, (styleSwatch, styleElement) => new { styleSwatch, styleElement }).Where(a => a.styleElement.StyleElementType == StyleElementTypes.Banner).SelectMany(a => a.styleElement.StyleValues, (a, styleValue) => new { a, styleValue }).Where(a => a.styleValue.StyleValueType == StyleValueTypes.BannerLogo).Select(a => a.styleValue))
            {
                // An empty or null Logo is stored as the literal "none".
                styleValue.Value = string.IsNullOrEmpty(this.Logo) ? "none" : this.Logo;
            }
        }

        /// <summary>
        /// Targets only FaviconImage values inside Favicon elements; Favicon elements render no
        /// CSS, so this affects only the stored value.
        /// </summary>
        public void FaviconValueUpdate()
        {
            foreach (StyleValue styleValue in this.StyleSwatches.SelectMany(styleSwatch => styleSwatch.StyleElements, (styleSwatch, styleElement) => new { styleSwatch, styleElement }).Where(a => a.styleElement.StyleElementType == StyleElementTypes.Favicon).SelectMany(a => a.styleElement.StyleValues, (a, styleValue) => new { a, styleValue }).Where(a => a.styleValue.StyleValueType == StyleValueTypes.FaviconImage).Select(a => a.styleValue))
            {
                // An empty or null FaviconImg is stored as the literal "none".
                styleValue.Value = string.IsNullOrEmpty(this.FaviconImg) ? "none" : this.FaviconImg;
            }
        }

        /// <summary>
        /// Writes the current CSS to CssFileName inside the mapped CssDirectory, creating the
        /// directory when needed and replacing any earlier file, then records a new timestamp.
        /// </summary>
        public void GenerateNewFile()
        {
            // HttpContext.Current is null outside a request, so this method only works while a
            // request is being served.
            HttpContext context = HttpContext.Current;

            string saveDir = context.Server.MapPath(this.CssDirectory);
            // The file name is appended with a backslash, for example
            // MapPath("/ftpimages/42/mobile") + "\jqm_custom_theme.css".
            string fn = saveDir + "\\" + this.CssFileName;

            if (!Directory.Exists(saveDir)) Directory.CreateDirectory(saveDir);

            if (File.Exists(fn)) File.Delete(fn);

            using (FileStream fs = new FileStream(fn, FileMode.Create, FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    // Reading Css here rebuilds the whole theme from the values at this moment;
                    // WriteLine adds a trailing newline.
                    sw.WriteLine(this.Css);
                    sw.Close();
                }
                fs.Close();
            }

            // ToFileTime gives a long count of 100-nanosecond intervals since 1601 UTC; the stamp
            // is only kept in memory here, so MobileStyleSave must be called after this for it to
            // be stored.
            this.FileTimeStamp = DateTime.Now.ToFileTime().ToString();
        }

        #endregion Get(s)

        #region Mobile

        /// <summary>
        /// Replaces any existing tree with five swatches: hbnr for the banner, f for the icon, a
        /// for the header bar and its buttons, b for list dividers and c for page content and list
        /// items. It reads the two default-value properties, so the caller sets them first.
        /// </summary>
        private void MobileSwatchesCreate()
        {
            this.StyleSwatches = new List<StyleSwatch>();

            #region hbnr

            // The same swatchId variable is reassigned per swatch; each element and value copies
            // the current string when it is constructed, so later reassignments do not affect
            // earlier objects.
            string swatchId = "hbnr";

            // Ids here follow the "swatch-element-value" pattern, for example "hbnr-0-7" for the
            // banner background image, and must match the keys stored by the data provider.
            StyleSwatch styleSwatch = new StyleSwatch(this.SchoolId, swatchId){StyleElements = new List<StyleElement>()
            {
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.Banner)
                {
                    Description = "Banner (Home Page)", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.BannerLogo){DefaultValue = DefaultLogoValue},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.BackgroundImage){DefaultValue = DefaultBannerBackgroundImageValue},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.BackgroundColor){DefaultValue = "#111111"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.BackgroundGradientColor){DefaultValue = "#3c3c3c"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.TextColor){DefaultValue = "#FFFFFF"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.TextShadowColor){DefaultValue = "#000000"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.FontFamily){DefaultValue = "Helvetica, Arial, sans-serif"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.FontSize){DefaultValue = "28px"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.Height){DefaultValue = "100px"},
                    }
                },
            }};

            // List order sets CSS order, so the banner rules come first in the generated file.
            this.StyleSwatches.Add(styleSwatch);

            #endregion hbnr

            #region f

            // The icon swatch: its Favicon element produces no CSS and exists to carry the
            // FaviconImage value.
            swatchId = "f";

            styleSwatch = new StyleSwatch(this.SchoolId, swatchId){StyleElements = new List<StyleElement>()
            {
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.Favicon)
                {
                    Description = "Shortcut Icon", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Favicon, StyleValueTypes.FaviconImage){DefaultValue = DefaultLogoValue},
                    }
                },
            }};

            this.StyleSwatches.Add(styleSwatch);

            #endregion f

            #region a

            // Header bar swatch: the Bar element plus three button states, whose CSS classes all
            // end in "-a".
            swatchId = "a";

            styleSwatch = new StyleSwatch(this.SchoolId, swatchId){StyleElements = new List<StyleElement>()
            {
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.Bar)
                {
                    Description = "Header Bar", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.BorderColor){DefaultValue = "#2A2A2A"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.BackgroundColor){DefaultValue = "#111111"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.BackgroundGradientColor){DefaultValue = "#3c3c3c"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.TextColor){DefaultValue = "#FFFFFF"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.TextShadowColor){DefaultValue = "#000000"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.LinkColor){DefaultValue = "#7cc4e7"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.FontFamily){DefaultValue = "Helvetica, Arial, sans-serif"},
                    }
                },
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.Button)
                {
                    Description = "Header Bar Button", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.BorderColor){DefaultValue = "#222222"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.BackgroundColor){DefaultValue = "#333333"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.BackgroundGradientColor){DefaultValue = "#555555"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.TextColor){DefaultValue = "#FFFFFF"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.TextShadowColor){DefaultValue = "#000000"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.FontFamily){DefaultValue = "Helvetica, Arial, sans-serif"},
                    }
                },
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.ButtonOver)
                {
                    Description = "Header Bar Button Over", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonOver, StyleValueTypes.BorderColor){DefaultValue = "#000000"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonOver, StyleValueTypes.BackgroundColor){DefaultValue = "#444444"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonOver, StyleValueTypes.BackgroundGradientColor){DefaultValue = "#666666"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonOver, StyleValueTypes.TextColor){DefaultValue = "#FFFFFF"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonOver, StyleValueTypes.TextShadowColor){DefaultValue = "#000000"},
                    }
                },
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.ButtonDown)
                {
                    Description = "Header Bar Button Down", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonDown, StyleValueTypes.BorderColor){DefaultValue = "#000000"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonDown, StyleValueTypes.BackgroundColor){DefaultValue = "#5a5a5a"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonDown, StyleValueTypes.BackgroundGradientColor){DefaultValue = "#333333"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonDown, StyleValueTypes.TextColor){DefaultValue = "#FFFFFF"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonDown, StyleValueTypes.TextShadowColor){DefaultValue = "#000000"},
                    }
                },
            }};

            this.StyleSwatches.Add(styleSwatch);

            #endregion a

            #region b

            // List divider swatch; its Bar has no LinkColor, so its CSS has no link rule.
            swatchId = "b";

            styleSwatch = new StyleSwatch(this.SchoolId, swatchId){StyleElements = new List<StyleElement>()
            {
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.Bar)
                {
                    Description = "List Divider", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.BorderColor){DefaultValue = "#456f9a"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.BackgroundColor){DefaultValue = "#5e87b0"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.BackgroundGradientColor){DefaultValue = "#81a8ce"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.TextColor){DefaultValue = "#FFFFFF"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.TextShadowColor){DefaultValue = "#254f7a"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Bar, StyleValueTypes.FontFamily){DefaultValue = "Helvetica, Arial, sans-serif"},
                    }
                },
            }};

            this.StyleSwatches.Add(styleSwatch);

            #endregion b

            #region c

            // Page content swatch: a Body element plus three button states with the "-c" suffix.
            swatchId = "c";

            styleSwatch = new StyleSwatch(this.SchoolId, swatchId){StyleElements = new List<StyleElement>()
            {
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.Body)
                {
                    Description = "Page Content", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Body, StyleValueTypes.BorderColor){DefaultValue = "#B3B3B3"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Body, StyleValueTypes.BackgroundColor){DefaultValue = "#dddddd"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Body, StyleValueTypes.BackgroundGradientColor){DefaultValue = "#eeeeee"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Body, StyleValueTypes.TextColor){DefaultValue = "#333333"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Body, StyleValueTypes.TextShadowColor){DefaultValue = "#ffffff"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Body, StyleValueTypes.LinkColor){DefaultValue = "#2489CE"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Body, StyleValueTypes.FontFamily){DefaultValue = "Helvetica, Arial, sans-serif"},
                    }
                },
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.Button)
                {
                    Description = "Button/List Item", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.BorderColor){DefaultValue = "#cccccc"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.BackgroundColor){DefaultValue = "#eeeeee"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.BackgroundGradientColor){DefaultValue = "#fefefe"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.TextColor){DefaultValue = "#444444"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.TextShadowColor){DefaultValue = "#f6f6f6"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.LinkColor){DefaultValue = "#2F3E46"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Button, StyleValueTypes.FontFamily){DefaultValue = "Helvetica, Arial, sans-serif"},
                    }
                },
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.ButtonOver)
                {
                    Description = "Button/List Item Over", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonOver, StyleValueTypes.BorderColor){DefaultValue = "#bbbbbb"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonOver, StyleValueTypes.BackgroundColor){DefaultValue = "#dadada"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonOver, StyleValueTypes.BackgroundGradientColor){DefaultValue = "#ededed"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonOver, StyleValueTypes.TextColor){DefaultValue = "#101010"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonOver, StyleValueTypes.TextShadowColor){DefaultValue = "#FFFFFF"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonOver, StyleValueTypes.LinkColor){DefaultValue = "#2F3E46"},
                    }
                },
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.ButtonDown)
                {
                    Description = "Button/List Item Down", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonDown, StyleValueTypes.BorderColor){DefaultValue = "#808080"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonDown, StyleValueTypes.BackgroundColor){DefaultValue = "#fdfdfd"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonDown, StyleValueTypes.BackgroundGradientColor){DefaultValue = "#eeeeee"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonDown, StyleValueTypes.TextColor){DefaultValue = "#111111"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonDown, StyleValueTypes.TextShadowColor){DefaultValue = "#ffffff"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.ButtonDown, StyleValueTypes.LinkColor){DefaultValue = "#2F3E46"},
                    }
                },
            }};

            this.StyleSwatches.Add(styleSwatch);

            #endregion c
        }

        /// <summary>
        /// Order matters here: the defaults must be set before the tree is built, and the tree must
        /// exist before the saved rows are overlaid by unique id.
        /// </summary>
        public static CssBuilder MobileStyleGet(int schoolId)
        {
            CssBuilder cssBuilder = new CssBuilder();
            cssBuilder.SchoolId = schoolId;
            cssBuilder.StyleType = StyleTypes.Mobile;
            cssBuilder.DefaultLogoValue = "none";
            cssBuilder.DefaultBannerBackgroundImageValue = "mobile_back.png";

            cssBuilder.MobileSwatchesCreate();

            // The provider for the school must implement the mobile interface, or this cast throws
            // InvalidCastException.
            IDbDataProviderForMobile dataProv = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(schoolId);

            System.Data.DataSet ds = dataProv.MobileStyleGet();

            // With a null or table-less dataset the builder keeps every code default.
            if (ds != null && ds.Tables.Count > 0)
            {
                // Each row of the first table is a key/value pair applied through ValueSetById; a
                // DBNull value becomes an empty string, which CssGet writes as-is except for
                // background images.
                foreach (System.Data.DataRow styleDataRow in ds.Tables[0].Rows)
                {
                    ValueSetById(cssBuilder, styleDataRow["key"].ToString(), styleDataRow["value"].ToString());
                }

                // The second to fourth tables are read by position, so the provider's result must
                // keep this table order; only the first row of each is used.
                if (ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                {
                    System.Data.DataRow row = ds.Tables[1].Rows[0];

                    cssBuilder.FileTimeStamp = row["style_filename"].ToString();
                    cssBuilder.Logo = row["mobile_logo"].ToString();
                    cssBuilder.FaviconImg = row["favicon_image_name"].ToString();

                    // The updates run only for non-empty names, so a blank database column leaves
                    // the BannerLogo and FaviconImage values at their defaults.
                    if (!string.IsNullOrEmpty(cssBuilder.Logo)) cssBuilder.BannerLogoValueUpdate();
                    if (!string.IsNullOrEmpty(cssBuilder.FaviconImg)) cssBuilder.FaviconValueUpdate();
                }

                if (ds.Tables[2] != null && ds.Tables[2].Rows.Count > 0)
                {
                    System.Data.DataRow row = ds.Tables[2].Rows[0];

                    // Unboxing with (byte) requires the column to hold a byte value; any other
                    // type, including DBNull, throws InvalidCastException.
                    cssBuilder.NavigationType = (byte)row["mobile_navigation"];
                    cssBuilder.HeaderText = row["header_text"].ToString();
                    cssBuilder.FooterText = row["footer_text"].ToString();
                    // The column must hold a non-null boolean for this unboxing to succeed.
                    cssBuilder.DisplaySignin = (bool)row["display_signin"];
                }

                if (ds.Tables[3] != null && ds.Tables[3].Rows.Count > 0)
                {
                    System.Data.DataRow row = ds.Tables[3].Rows[0];

                    cssBuilder.PodiumStyleId = (int)row["style_id"];
                }
            }

            return cssBuilder;
        }

        /// <summary>
        /// Stores the timestamp, logo, icon, navigation type and the XML of overridden values;
        /// HeaderText, FooterText and DisplaySignin are not passed, so changes to them are not
        /// saved here.
        /// </summary>
        public void MobileStyleSave()
        {
            IDbDataProviderForMobile dataProv = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(this.SchoolId);

            dataProv.MobileStyleSave(
                FileTimeStamp,
                Logo,
                SchoolValuesXmlGet(),
                NavigationType,
                FaviconImg);
        }

        #endregion Mobile

        #region Web App

        /// <summary>
        /// Replaces any existing tree with one hbnr swatch holding a Banner element; its ids such
        /// as "hbnr-0-2" match the mobile banner's, which lets WebAppStyleGet inherit mobile
        /// settings.
        /// </summary>
        private void WebAppSwatchesCreate()
        {
            this.StyleSwatches = new List<StyleSwatch>();

            #region hbnr

            string swatchId = "hbnr";

            StyleSwatch styleSwatch = new StyleSwatch(this.SchoolId, swatchId){StyleElements = new List<StyleElement>()
            {
                new StyleElement(this.SchoolId, this.StyleType, swatchId, StyleElementTypes.Banner)
                {
                    Description = "Banner", 
                    StyleValues = new List<StyleValue>()
                    {
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.BannerLogo){DefaultValue = DefaultLogoValue},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.BackgroundColor){DefaultValue = "#111111"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.BackgroundGradientColor){DefaultValue = "#3c3c3c"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.TextColor){DefaultValue = "#FFFFFF"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.TextShadowColor){DefaultValue = "#000000"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.FontFamily){DefaultValue = "Helvetica, Arial, sans-serif"},
                        new StyleValue(this.SchoolId, swatchId, StyleElementTypes.Banner, StyleValueTypes.FontSize){DefaultValue = "28px"},
                    }
                },
            }};

            this.StyleSwatches.Add(styleSwatch);

            #endregion hbnr
        }

        /// <summary>
        /// Builds the default web-app tree, then overlays values from webapp_data.json when it
        /// exists, otherwise from the school's mobile style data.
        /// </summary>
        public static CssBuilder WebAppStyleGet(int schoolId, string schoolName)
        {
            CssBuilder cssBuilder = new CssBuilder();
            cssBuilder.SchoolId = schoolId;
            cssBuilder.StyleType = StyleTypes.WebApp;
            cssBuilder.DefaultLogoValue = "none";
            cssBuilder.DefaultBannerBackgroundImageValue = "none";
            // Header text comes from the argument, not from stored data.
            cssBuilder.HeaderText = schoolName;

            cssBuilder.WebAppSwatchesCreate();

            HttpContext context = HttpContext.Current;

            string saveDir = context.Server.MapPath(cssBuilder.CssDirectory);
            // The data file sits beside the generated CSS, for example under
            // MapPath("/ftpimages/42/webapp").
            string fn = saveDir + "\\" + "webapp_data.json";

            if (File.Exists(fn))
            {
                // Get CSS data from JSON file.
                string jSon = File.ReadAllText(fn);

                // A malformed file makes DeserializeFromJson throw, so this factory fails rather
                // than falling back to the mobile data.
                CssBuilder fromJson = DeserializeFromJson(jSon);

                // Only the timestamp and logo are copied from the root of the stored object; its
                // other root fields are ignored.
                cssBuilder.FileTimeStamp = fromJson.FileTimeStamp;
                cssBuilder.Logo = fromJson.Logo;

                // This runs before the loop below, so a BannerLogo value stored in the JSON
                // replaces the one set here.
                if (!string.IsNullOrEmpty(cssBuilder.Logo)) cssBuilder.BannerLogoValueUpdate();

                // Values are copied by unique id onto the freshly built tree, so defaults always
                // come from code and stored ids that no longer exist in the tree are dropped.
                foreach (CssBuilder.StyleSwatch styleSwatch in fromJson.StyleSwatches)
                {
                    foreach (CssBuilder.StyleElement styleElement in styleSwatch.StyleElements)
                    {
                        foreach (CssBuilder.StyleValue styleValue in styleElement.StyleValues)
                        {
                            // A stored null Value copies as null, which leaves CssGet using the
                            // default.
                            ValueSetById(cssBuilder, styleValue.UniqueId, styleValue.Value);
                        }
                    }
                }
            }
            else
            {
                // If JSON file does not yet exist, inherit from Mobile CSS.

                IDbDataProviderForMobile dataProv = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(schoolId);

                // Only mobile keys that also exist in the web-app tree apply: "hbnr-0-2" sets the
                // banner background color, while "a-2-1" matches nothing here.
                System.Data.DataSet ds = dataProv.MobileStyleGet();

                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow styleDataRow in ds.Tables[0].Rows)
                    {
                        ValueSetById(cssBuilder, styleDataRow["key"].ToString(), styleDataRow["value"].ToString());
                    }

                    // As in MobileStyleGet, the second table is read by position and only its
                    // first row is used.
                    if (ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                    {
                        System.Data.DataRow row = ds.Tables[1].Rows[0];

                        cssBuilder.FileTimeStamp = row["style_filename"].ToString();
                        cssBuilder.Logo = row["mobile_logo"].ToString();

                        if (!string.IsNullOrEmpty(cssBuilder.Logo)) cssBuilder.BannerLogoValueUpdate();
                    }
                }
            }

            return cssBuilder;
        }

        /// <summary>
        /// Overwrites webapp_data.json with the whole builder serialized as JSON; it does not write
        /// the CSS file, which GenerateNewFile does.
        /// </summary>
        public void WebAppStyleSave()
        {
            // HttpContext.Current is null outside a request, so this method only works while a
            // request is being served.
            HttpContext context = HttpContext.Current;

            string saveDir = context.Server.MapPath(this.CssDirectory);
            string fn = saveDir + "\\" + "webapp_data.json";

            if (!Directory.Exists(saveDir)) Directory.CreateDirectory(saveDir);

            if (File.Exists(fn)) File.Delete(fn);

            using (FileStream fs = new FileStream(fn, FileMode.Create, FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    // Serializing reads every computed DataMember, so the directories, template
                    // and CSS are rebuilt and stored in the file alongside the values.
                    sw.WriteLine(SerializeToJson());
                    sw.Close();
                }
                fs.Close();
            }
        }

        #endregion Web App

        #region JSON

        /// <summary>
        /// Serializes the runtime type; the computed members' getters run during serialization, so
        /// StyleSwatches must be non-null.
        /// </summary>
        public string SerializeToJson()
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(GetType());

            using (MemoryStream ms = new MemoryStream())
            {
                ser.WriteObject(ms, this);
                // The stream bytes are decoded as UTF-8 to produce the returned string.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Malformed JSON throws a SerializationException, and a result that is not a CssBuilder
        /// becomes null through the as cast. The computed members' setters discard the stored text,
        /// so they are rebuilt from the deserialized tree.
        /// </summary>
        public static CssBuilder DeserializeFromJson(string jSon)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(CssBuilder));

            return ser.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(jSon))) as CssBuilder;
        }

        #endregion JSON

        #region XML

        /// <summary>
        /// Produces the overrides as XML, for example &lt;Style&gt;&lt;Data key="a-2-1"
        /// value="#ff0000" /&gt;&lt;/Style&gt;, with no XML declaration; with no swatches it
        /// returns an empty string, and with no overrides it returns an empty Style element.
        /// </summary>
        public string SchoolValuesXmlGet()
        {
            XmlWriterSettings wrtrStngs = new XmlWriterSettings();
            // With CheckCharacters set, a value containing a character not allowed in XML makes
            // the writer throw.
            wrtrStngs.CheckCharacters = true;
            wrtrStngs.CloseOutput = true;
            wrtrStngs.OmitXmlDeclaration = true;

            StringBuilder sBldr = new StringBuilder(string.Empty);

            if (this.StyleSwatches != null && this.StyleSwatches.Count > 0)
            {
                XmlWriter xmlWrtr = XmlWriter.Create(sBldr, wrtrStngs);
                xmlWrtr.WriteStartElement("Style");

                foreach (StyleValue styleValue in this.StyleSwatches.SelectMany(styleSwatch => styleSwatch.StyleElements).SelectMany(styleElement => styleElement.StyleValues))
                {
                    // Logo and icon names are left out because MobileStyleSave passes them as
                    // separate arguments.
                    if (styleValue.StyleValueType != StyleValueTypes.BannerLogo && styleValue.StyleValueType != StyleValueTypes.FaviconImage)
                        AddXmlValue(xmlWrtr, styleValue);
                }

                xmlWrtr.WriteEndElement();

                // Closing flushes the writer's buffer into the StringBuilder; reading sBldr before
                // this could return incomplete XML.
                xmlWrtr.Close();
            }

            string xml = sBldr.ToString();

            return xml;
        }

        /// <summary>
        /// Only values with a non-empty override are written, so values left at their defaults are
        /// not stored and pick up the code defaults again when reloaded.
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

        #endregion XML

        #region Static Method(s)

        /// <summary>
        /// School 42 gives "/ftpimages/42/mobile" for Mobile and "/ftpimages/42/webapp" for WebApp;
        /// any other style gives an empty string.
        /// </summary>
        public static string CssDirectoryGet(int schoolId, StyleTypes styleType)
        {
            switch (styleType)
            {
                case StyleTypes.Mobile:
                    return string.Format("/ftpimages/{0}/mobile", schoolId);

                case StyleTypes.WebApp:
                    return string.Format("/ftpimages/{0}/webapp", schoolId);

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Fixed per style, so every school's generated CSS file has the same name inside its own
        /// directory.
        /// </summary>
        public static string CssFilenameGet(StyleTypes styleType)
        {
            switch (styleType)
            {
                case StyleTypes.Mobile:
                    return "jqm_custom_theme.css";

                case StyleTypes.WebApp:
                    return "webapp_custom_theme.css";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The trailing slash is required because CssGet appends the file name directly, for
        /// example "/ftpimages/42/mobile/images/" + "x.png".
        /// </summary>
        public static string ImageDirectoryGet(int schoolId, StyleTypes styleType)
        {
            switch (styleType)
            {
                case StyleTypes.Mobile:
                    return string.Format("/ftpimages/{0}/mobile/images/", schoolId);

                case StyleTypes.WebApp:
                    return string.Format("/ftpimages/{0}/webapp/images/", schoolId); ;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// One shared directory per style for default images, independent of the school; it also
        /// ends in a slash for the same concatenation in CssGet.
        /// </summary>
        public static string ImageDirectoryDefaultGet(StyleTypes styleType)
        {
            switch (styleType)
            {
                case StyleTypes.Mobile:
                    return "/ftpimages/999/mobile/images/";

                case StyleTypes.WebApp:
                    return "/ftpimages/999/webapp/images/";

                default:
                    return string.Empty;
            }
        }
        #endregion Static Method(s)
    }

    #endregion Types
}
