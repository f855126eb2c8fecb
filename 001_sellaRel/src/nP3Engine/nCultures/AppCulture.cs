/*
 * Supplies per-culture date text and date format patterns as one flat object of settable
 * properties. The base constructor fills English month and day names, the week header and four
 * month/day patterns. Subclass constructors then overwrite most values for their culture, and Load
 * maps a culture name to one of those subclasses. Base constructors run before derived ones, so
 * any value a subclass does not assign keeps the value set further up the chain. This is how en_CA
 * keeps en_US's names and button texts, and how en_US and en_CA keep the base FullMonthPattern,
 * ShortMonthPattern, ShortDayPattern and ShortDayNamePattern.
 */
using clEnum;

namespace sellaRel.nP3Engine.nCultures
{
    public class AppCulture
    {
        /* display/chart cultures per http://jqueryui.com/datepicker/#localization */
        public string closeText { get; set; }
        public string prevText { get; set; }
        public string nextText { get; set; }
        public string currentText { get; set; }
        public string[] monthNames { get; set; }
        public string[] monthNamesShort { get; set; }
        public string[] dayNames { get; set; }
        public string[] dayNamesShort { get; set; }
        public string[] dayNamesMin { get; set; }
        public string weekHeader { get; set; }
        public string dateFormat { get; set; }
        public string dateErrorFormat { get; set; }
        public int firstDay { get; set; }
        public bool isRTL { get; set; }
        public bool showMonthAfterYear { get; set; }
        public string yearSuffix { get; set; }


        /// <summary>
        /// The pattern properties below are plain strings. Each one is set only by the
        /// constructors, and none is checked or parsed in this class.
        /// </summary>
        public string FullDateTimePattern { get; set; }
        public string LongDatePattern { get; set; }
        public string LongTimePattern { get; set; }
        public string MonthDayPattern { get; set; }
        public string ShortDatePattern { get; set; }
        public string ShortTimePattern { get; set; }
        public string SortableDateTimePattern { get; set; }
        public string UniversalSortableDateTimePattern { get; set; }
        public string YearMonthPattern { get; set; }
        public string FullMonthDayPattern { get; set; }
        public string ShortMonthDayPattern { get; set; }
        public string ShortMonthDayYearPattern { get; set; }
        public string ShortDayDatePattern { get; set; }
        public string ShortDayMonthDatePattern { get; set; }
        public string SmallAMPMTimePattern { get; set; }
        public string ShortMonthDatePattern { get; set; }
        public string ShortMonthDateTimePattern { get; set; }
        public string ShortDateSmallTimePattern { get; set; }
        public string FullMonthPattern { get; set; }
        public string ShortMonthPattern { get; set; }
        public string ShortDayPattern { get; set; }
        public string ShortDayNamePattern { get; set; }
        public string DashboardDatePattern { get; set; }
        public string LongDatePatternAbbr { get; set; }

        /// <summary>
        /// Runs first for every subclass. The four month/day patterns are assigned only here, so
        /// changing them here changes them for en_US and en_CA too.
        /// </summary>
        public AppCulture()
        {
            FullMonthPattern = "MMMM";
            ShortMonthPattern = "MMM";
            ShortDayPattern = "D";
            ShortDayNamePattern = "ddd";

            monthNames = new string[12] {
                    "January", "February", "March", "April", "May", "June", "July", 
                    "August", "September", "October", "November", "December"
                };

            monthNamesShort = new string[12] {
                    "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul",
                    "Aug", "Sep", "Oct", "Nov", "Dec"
                };

            dayNames = new string[7] {
                    "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday",
                    "Friday", "Saturday"
                };

            dayNamesShort = new string[7] { 
                    "Sun", "Mon", "Tue", "Wed", "Thu",
                    "Fri", "Sat"
                };

            dayNamesMin = new string[7] { 
                    "Su","Mo","Tu","We","Th","Fr","Sa"
                };

            weekHeader = "Wk";
        }

        /// <summary>
        /// Matches the exact, case-sensitive name. Any other value, including "en-us", "fr-FR" or
        /// null, falls to the default and yields en_US. Each call builds a new instance, so callers
        /// may change the result without affecting others.
        /// </summary>
        public static AppCulture Load(string culturename)
        {
            switch(culturename)
            {
                case "en-US" : { return new en_US(); }
                case "en-GB"   : { return new en_GB(); }
                case "fr-CH"   : { return new fr_CH(); }
                case "en-CA" : { return new en_CA(); }
                default : return new en_US();
            }
        }
    }

    public class en_US : AppCulture
    {
        /// <summary>
        /// Reassigns the same English name arrays the base constructor already set. This gives
        /// en_US its own fresh arrays and fills in every field that the base leaves unset.
        /// </summary>
        public en_US()
        {
            closeText = "Done";
                prevText = "Prev";
                nextText = "Next";
                currentText = "Today"; 

                monthNames = new string[12] { 
                        "January", "February", "March", "April", "May", "June", "July", 
                        "August", "September", "October", "November", "December"
                    };

                monthNamesShort = new string[12] { 
                        "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", 
                        "Aug", "Sep", "Oct", "Nov", "Dec"
                    };

                dayNames = new string[7] { 
                        "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday",
                        "Friday", "Saturday"
                    };

                dayNamesShort = new string[7] {
                        "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat"
                    };

                dayNamesMin = new string[7] {
                        "Su", "Mo", "Tu", "We", "Th", "Fr", "Sa"
                    };

                weekHeader = "Wk";
                dateFormat = "mm/dd/yy";
                dateErrorFormat = "mm/dd/yyyy";
                // A firstDay of 0 matches the Sunday-first order of dayNames above.
                firstDay = 0;
                isRTL = false;
                showMonthAfterYear = false;
                yearSuffix = "";

                FullDateTimePattern = "dddd, MMMM DD, YYYY h:mm:ss A";
                LongDatePattern = "dddd, MMMM DD, YYYY";
                LongTimePattern = "h:mm:ss A";
                MonthDayPattern = "MMMM DD";
                ShortDatePattern = "M/D/YYYY";
                ShortTimePattern = "h:mm A";
                SortableDateTimePattern = "YYYY'-'MM'-'DD'T'HH':'mm':'ss";
                UniversalSortableDateTimePattern = "YYYY'-'MM'-'DD HH':'mm':'ss'Z'";
                YearMonthPattern = "MMMM, YYYY";

                ShortMonthDayPattern = "M/D";
                FullMonthDayPattern = "MMMM D, YYYY";

                // Unlike the other patterns, this one uses percent-prefixed tokens, and en_CA
                // follows the same style with "%d/%m/%Y".
                DashboardDatePattern = "%x";
                LongDatePatternAbbr = "ddd, MMM D, YYYY";
                ShortMonthDayYearPattern = "MMM D, YYYY";

                ShortDayDatePattern = "ddd M/D";
                ShortDayMonthDatePattern = "ddd, MMM DD";
                SmallAMPMTimePattern = "h:mma";
                ShortMonthDatePattern = "MMM DD";
                ShortMonthDateTimePattern = "MMM DD, h:mma";
                ShortDateSmallTimePattern = "M/D/YY h:mma";    
        }
    }

    /// <summary>
    /// Declared without an access modifier, so the class is internal, but Load can still return it
    /// typed as AppCulture. It assigns only the properties listed below, and every other value,
    /// such as closeText, the name arrays and firstDay, comes from en_US.
    /// </summary>
    class en_CA : en_US
    {
        public en_CA()
        {
            // Day-first ordering, so a date written "03/04" reads as 3 April here but as March 4
            // under en_US.
            dateFormat = "dd/mm/yy";
            dateErrorFormat = "dd/mm/yyyy";
            FullDateTimePattern = "MMMM-DD-YY h:mm:ss A";
            LongDatePattern = "MMMM-DD-YY";
            LongTimePattern = "h:mm:ss A";
            MonthDayPattern = "MMMM DD";
            ShortDatePattern = "DD/MM/YYYY";
            ShortTimePattern = "h:mm A";
            SortableDateTimePattern = "YYYY'-'MM'-'DD'T'HH':'mm':'ss";
            UniversalSortableDateTimePattern = "YYYY'-'MM'-'DD HH':'mm':'ss'Z'";
            YearMonthPattern = "MMMM, YYYY";
            // Stays month-first ("M/D") even though ShortDatePattern above is day-first.
            ShortMonthDayPattern = "M/D";
            DashboardDatePattern = "%d/%m/%Y";
            FullMonthDayPattern = "MMMM D, YYYY";
            LongDatePatternAbbr = "MMM-D-YYYY";
            ShortMonthDayYearPattern = "MMM D, YYYY";

            ShortDayDatePattern = "ddd M/D";
            ShortDayMonthDatePattern = "ddd, MMM DD";
            SmallAMPMTimePattern = "h:mma";
            ShortMonthDatePattern = "MMM DD";
            ShortMonthDateTimePattern = "MMM DD, h:mma";
            // Day-first, the reverse of en_US's "M/D/YY h:mma". This matches ShortDatePattern but
            // not ShortDayDatePattern above, which is still "ddd M/D".
            ShortDateSmallTimePattern = "D/M/YY h:mma";
        }        
    }
}
