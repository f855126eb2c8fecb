/*
 * SchoolContext gathers every per-school setting a client needs into one serializable object:
 * school parameters, style, app categories, the current school year, culture formats, Brightcove
 * settings and the school URL. SchoolContextGet fills each property by calling that type's own
 * loader with the same school id, one after another in initializer order. SchoolCulture takes the
 * culture name from the school parameters and builds both the .NET format objects and the matching
 * AppCulture from it, so SchoolParamP3.GetSchoolParamP3 is called twice while one context is
 * built.
 */
using System.Collections.Generic;
using System.Web;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Web.Script.Serialization;
using System.Globalization;
using sellaRel.nMedia;
using sellaRel.nSchoolInfo;
using quateBex;

namespace sellaRel.nP3Engine
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(Task))]
    public class SchoolContext
    {
        [DataMember(Name = "SchoolInfo")]
        public SchoolParamP3 SchoolInfo { get; set; }

        [DataMember(Name = "Style")]
        public Style Style { get; set; }

        [DataMember(Name = "AppCategories")]
        public List<AppCategory> AppCategories { get; set; }

        [DataMember(Name = "CurrentSchoolYear")]
        public SchoolYear CurrentSchoolYear { get; set; }


        [DataMember(Name = "Culture")]
        public SchoolCulture Culture { get; set; }

        [DataMember(Name = "Brightcove")]
        public BrightcoveSettings Brightcove { get; set; }

        [DataMember(Name = "SchoolUrl")]
        public SchoolUrl SchoolUrl { get; set; }

        public static SchoolContext SchoolContextGet(int schoolId)
        {

            // Each loader is a separate call keyed by schoolId; a throw from any of them aborts
            // the whole context and returns nothing.
            SchoolContext sc = new SchoolContext
            {
                SchoolInfo = SchoolParamP3.GetSchoolParamP3(schoolId),
                Style = sellaRel.nP3Engine.Style.StyleGet(schoolId),
                AppCategories = AppCategory.AppCategoryGet(schoolId),
                CurrentSchoolYear = SchoolYear.SchoolYearCurrentGet(schoolId, 0), // Always get the full SchoolYear in the context
                Culture = SchoolCulture.GetSchoolCulture(schoolId),
                Brightcove = sellaRel.nMedia.BrightcoveSettings.BrightcoveSettingsGet(schoolId),
                SchoolUrl = sellaRel.nSchoolInfo.SchoolUrl.SchoolUrlGet(schoolId, 0)
            };

            return sc;

        }
    }

    public class SchoolCulture
    {
        [WebApiNotExposed]
        [DataMember]
        public DateTimeFormatInfo DateTimeFormat { get; set; }

        [WebApiNotExposed]
        [DataMember]
        public NumberFormatInfo NumberFormat { get; set; }

        [WebApiNotExposed]
        [DataMember]
        public CultureInfo Culture { get; set; }

        [WebApiNotExposed]
        [DataMember]
        public nP3Engine.nCultures.AppCulture App { get; set; }


        /// <summary>
        /// Builds a CultureInfo from the school's AppCultureName and copies its date and number
        /// formats into separate properties. The CultureInfo constructor throws
        /// CultureNotFoundException if the name is not a known culture, before AppCulture.Load is
        /// ever reached.
        /// </summary>
        public static SchoolCulture GetSchoolCulture(int schoolId)
        {
            var sc = new SchoolCulture();
            var culture = SchoolParamP3.GetSchoolParamP3(schoolId).AppCultureName;
            CultureInfo ci = new CultureInfo(culture);
            sc.DateTimeFormat = ci.DateTimeFormat;
            sc.NumberFormat = ci.NumberFormat;
            sc.Culture = ci;
            // The same name string feeds both the .NET culture and the app culture, so the two
            // stay in step.
            sc.App = nP3Engine.nCultures.AppCulture.Load(culture);
            return sc;
        }
    }
}
