/*
 * en_GB fills the AppCulture fields with British English text and formats. The lowercase fields
 * set calendar widget text, month and day names and a date format written with lowercase tokens.
 * The Pascal-case patterns use uppercase tokens such as DD and YYYY with quoted literals, except
 * DashboardDatePattern, which uses percent tokens. No logic runs; the constructor only assigns
 * values.
 */
using System.Web;
using sellaRel.nP3Engine;
namespace sellaRel.nP3Engine.nCultures
{
    public class en_GB:AppCulture
    {
        public en_GB()
        {
            closeText = "Done";
            prevText = "Prev";
            nextText = "Next";
            currentText = "Today";
            monthNames = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
            monthNamesShort = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
            // Every day-name array starts with Sunday and holds seven entries, which is the order
            // firstDay indexes into.
            dayNames = new string[] { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
            dayNamesShort = new string[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
            dayNamesMin = new string[] { "Su", "Mo", "Tu", "We", "Th", "Fr", "Sa" };
            weekHeader = "Wk";
            // Here yy and yyyy stand in for the year, unlike the uppercase YYYY patterns below, so
            // the two groups cannot be swapped.
            dateFormat = "dd/mm/yy";
            dateErrorFormat = "dd/mm/yyyy";
            // Indexes the Sunday-first day arrays, so 1 picks dayNames[1], Monday, as the first
            // day of the week.
            firstDay = 1;
            isRTL = false;
            showMonthAfterYear = false;
            yearSuffix = "";

            FullDateTimePattern = "DD MMMM YYYY HH:mm:ss";
            LongDatePattern = "DD MMMM YYYY";
            LongTimePattern = "HH:mm:ss";
            MonthDayPattern = "DD MMMM";
            ShortDatePattern = "DD/MM/YYYY";
            ShortTimePattern = "HH:mm";
            SortableDateTimePattern = "YYYY'-'MM'-'DD'T'HH':'mm':'ss";
            UniversalSortableDateTimePattern = "YYYY'-'MM'-'DD HH':'mm':'ss'Z'";
            YearMonthPattern = "MMMM, YYYY";

            ShortMonthDayPattern = "DD/MM";
            FullMonthDayPattern = "D MMMM YYYY";
            // Written with percent tokens (%d, %m, %Y), a different notation from every other
            // pattern here.
            DashboardDatePattern = "%d/%m/%Y";
            LongDatePatternAbbr = "D MMM YYYY";
            ShortMonthDayYearPattern = "DD MMM YYYY";
            ShortDayDatePattern = "ddd DD/MM";
            ShortDayMonthDatePattern = "ddd, DD MMM";
            SmallAMPMTimePattern = "H:mm";
            ShortMonthDatePattern = "DD MMM";
            ShortMonthDateTimePattern = "DD MMM, h:mma";
            ShortDateSmallTimePattern = "DD/MM/YY H:mm";

        }
    }
}
