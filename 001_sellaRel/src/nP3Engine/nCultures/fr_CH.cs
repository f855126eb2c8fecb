/*
 * fr_CH sets Swiss French values for the AppCulture fields, with dots between date parts and
 * Monday as first day. It assigns no month or day name arrays, so those fields keep whatever
 * AppCulture supplies. The class has no access modifier, so it is internal to its assembly.
 */
using sellaRel.nP3Engine;

namespace sellaRel.nP3Engine.nCultures
{
    class fr_CH : AppCulture
    {
        public fr_CH()
        {
            closeText = "Fermer";
            // &#x3C; and &#x3E; are HTML character references for < and >, so this text renders
            // correctly only where it is read as HTML.
            prevText = "&#x3C;Préc";
            nextText = "Suiv&#x3E;";
            currentText = "Courant";
            dateFormat = "dd.mm.yy";

            dateErrorFormat = "dd.mm.yyyy";
            firstDay = 1;
            isRTL = false;
            showMonthAfterYear = false;
            yearSuffix = "";

            // Unlike en_GB, the long patterns lead with the weekday name (dddd) and use an
            // unpadded day (D).
            FullDateTimePattern = "dddd D MMMM YYYY HH:mm:ss";
            LongDatePattern = "dddd D MMMM YYYY";
            LongTimePattern = "HH:mm:ss";
            MonthDayPattern = "D MMMM";
            ShortDatePattern = "DD.MM.YYYY";
            ShortTimePattern = "HH:mm";
            SortableDateTimePattern = "YYYY'-'MM'-'DD'T'HH':'mm':'ss";
            UniversalSortableDateTimePattern = "YYYY'-'MM'-'DD HH':'mm':'ss'Z'";
            YearMonthPattern = "MMMM YYYY";

            ShortMonthDayPattern = "DD.MM";
            FullMonthDayPattern = "D MMMM YYYY";
            DashboardDatePattern = "%d.%m.%Y";
            LongDatePatternAbbr = "ddd D MMM YYYY";
            ShortMonthDayYearPattern = "D MMM YYYY";
            ShortDayDatePattern = "ddd D.M";
            ShortDayMonthDatePattern = "ddd, DD MMM";
            SmallAMPMTimePattern = "H:mm";
            ShortMonthDatePattern = "DD MMM";
            ShortMonthDateTimePattern = "DD MMM, H:mm";
            // Day and month are unpadded here, so 5 March 2024 at 9:07 appears as 5.3.24 9:07.
            ShortDateSmallTimePattern = "D.M.YY H:mm";
        }
    }
}
