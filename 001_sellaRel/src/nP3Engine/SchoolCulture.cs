/*
 * Builds a school's formatting context from the school's application culture name, which it reads
 * from the school's parameter row. It creates a .NET CultureInfo from that name and exposes the
 * culture's date and number formats alongside an AppCulture loaded under the same name. Dates and
 * numbers therefore follow the app culture, not the separate CultureName column.
 */
using System;
using System.Globalization;
using sellaRel.nP3Engine.nCultures;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nP3Engine
{
    [Serializable]
    public class SchoolCulture
    {
        [DataMember]
        [WebApiNotExposed]
        public DateTimeFormatInfo DateTimeFormat { get; set; }
        [DataMember]
        [WebApiNotExposed]
        public NumberFormatInfo NumberFormat { get; set; }
        [DataMember]
        [WebApiNotExposed]
        public CultureInfo Culture { get; set; }
        [DataMember]
        [WebApiNotExposed]
        public AppCulture App { get; set; }

        public static SchoolCulture GetSchoolCulture(int schoolId)
        {
            SchoolCulture cmsc = new SchoolCulture();
            // This loads the whole parameter row through GetSchoolParamP3, including its mailbox
            // lookup, only to read AppCultureName.
            string cultureName = SchoolParamP3.GetSchoolParamP3(schoolId).AppCultureName;
            // An unknown culture name makes the CultureInfo constructor throw, and so does a null
            // name, so a school without an app culture fails here.
            CultureInfo cmc = new CultureInfo(cultureName);
            cmsc.DateTimeFormat = cmc.DateTimeFormat;
            cmsc.NumberFormat   = cmc.NumberFormat;
            cmsc.Culture        = cmc;
            cmsc.App            = AppCulture.Load(cultureName);
            return cmsc;
        }
    }
}
