/*
 * Formats a signed millisecond count by its magnitude, from plain milliseconds below 1800 up to
 * days with hours and minutes, putting a minus sign in front for negative input.
 */
using System;

namespace Melretec.ch.Firma.BaseLibrary;

public static class TimeSpanLibrary
{
    /// <summary>
    /// formating of timespan
    /// </summary>
    public static string MillisecondsToString(this int milliseconds)
    {
        string signString = milliseconds < 0 ? "-" : "";
        TimeSpan ts = TimeSpan.FromMilliseconds(Math.Abs(milliseconds));
        if (ts.TotalMilliseconds < 1800) return $"{signString}{ts.TotalMilliseconds}ms";
        if (ts.TotalSeconds < 60) return $"{signString}{ts.Seconds}s {ts.Milliseconds}ms";
        // For example, 90000 ms fails the first two checks and lands here as "1min 30s".
        if (ts.TotalMinutes < 60) return $"{signString}{ts.Minutes}min {ts.Seconds}s";
        if (ts.TotalHours < 24) return $"{signString}{ts.Hours:0#}:{ts.Minutes:0#}:{ts.Seconds:0#}";
        return $"{signString}{(int)ts.TotalDays}d {ts.Hours:0#}:{ts.Minutes:0#}";
    }
}
