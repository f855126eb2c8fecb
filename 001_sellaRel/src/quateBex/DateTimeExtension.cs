/*
 * Formats a DateTime as four-digit year, month and day joined by hyphens.
 */
using System;
using System.Globalization;

namespace quateBex
{
    public static class DateTimeExtension
    {
        public static string ToSortableDateString( this DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
