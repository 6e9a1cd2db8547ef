/*
 * Formats a DateTime as "YYYY-MM-DD", as "YYYY-MM-DD HH:MM:SS", or as the latter plus a space and
 * three-digit milliseconds; these are the layouts DateLibrary's parsers read back, and the Kind is
 * not written.
 */
using System;

namespace Melretec.ch.Firma.BaseLibrary;

public static class DateTimeExtension
{
    public static string ToIso(this DateTime dateTime)
    {
        // "000#" pads the year to four digits and "0#" pads the other fields to two.
        const string strFormat = "{0:000#}-{1:0#}-{2:0#} {3:0#}:{4:0#}:{5:0#}";
        return string.Format(strFormat, dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
    }

    public static string ToIsoDate(this DateTime dateTime)
    {
        const string strFormat = "{0:000#}-{1:0#}-{2:0#}";
        return string.Format(strFormat, dateTime.Year, dateTime.Month, dateTime.Day);
    }

    public static string ToIsoWithMilliseconds(this DateTime dateTime)
    {
        const string strFormat = "{0:000#}-{1:0#}-{2:0#} {3:0#}:{4:0#}:{5:0#} {6:00#}";
        return string.Format(strFormat, dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second,
            dateTime.Millisecond);
    }
}
