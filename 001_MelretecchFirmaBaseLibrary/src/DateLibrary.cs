/*
 * Formats dates as ISO-like strings and parses such strings back by fixed character offsets,
 * without checking the separator characters. It also validates and clamps days of a month, names
 * months in the current culture and renders durations in coarse units. ToIso output is what
 * IsoYYYYMMDDHHMMSSToDateTime reads, and ToIsoWithMilliseconds output is what
 * IsoYYYYMMDDHHMMSSmmmToDateTime reads.
 */
using System;
using System.Globalization;

namespace Melretec.ch.Firma.BaseLibrary;

public static class DateLibrary
{
    /// <summary>
    /// Uses the UTC clock, so around midnight this date can differ from the local date.
    /// </summary>
    public static string TodayAsIsoDate
    {
        get { return DateTimeToIsoDate(DateTime.UtcNow); }
    }

    public static string UtcNowAsIsoDateTime
    {
        get { return DateTime.UtcNow.ToIso(); }
    }

    public static string NowAsIsoDateTime
    {
        get { return DateTime.Now.ToIso(); }
    }

    /// <summary>
    /// Erstellt eine Datumsangabe im Format "yyyy-MM-dd"
    /// </summary>
    public static string DateTimeToIsoDate(DateTime dateTime)
    {
        return dateTime.ToString("yyyy-MM-dd");
    }

    public static string DateTimeToIsoDateWithoutDay(DateTime dtDatum)
    {
        return DateTimeToIsoDateWithoutDay((uint)dtDatum.Year, (uint)dtDatum.Month);
    }

    public static string DateTimeToIsoDateWithoutDay(uint year, uint month)
    {
        // The "0#" format pads the month to two digits, so month 3 becomes "03"; the year is
        // padded to four.
        return $"{year:0000}-{month:0#}";
    }

    public static string ShortDateWithoutYear(DateTime dtDatum)
    {
        return $"{dtDatum.Day:0#}.{dtDatum.Month:0#}.";
    }

    /// <summary>
    /// Reads year, month, day, hour, minute and second at offsets 0, 5, 8, 11, 14 and 17;
    /// characters in between and anything after offset 18 are ignored. Non-digit fields throw
    /// FormatException, impossible values throw from the DateTime constructor, and the result has
    /// Kind Utc.
    /// </summary>
    public static DateTime IsoYYYYMMDDHHMMSSToDateTime(string strIsoDatum)
    {
        if (strIsoDatum.Length < 19)
            throw new FormatException("Angegbenes Datum/Zeit ist zu kurz: '" + strIsoDatum + "' (Erwartet: YYYY-MM-DD HH:MM:SS)");
        return new DateTime(
            Convert.ToInt16(strIsoDatum.Substring(0, 4)), Convert.ToInt16(strIsoDatum.Substring(5, 2)), Convert.ToInt16(strIsoDatum.Substring(8, 2)),
            Convert.ToInt16(strIsoDatum.Substring(11, 2)), Convert.ToInt16(strIsoDatum.Substring(14, 2)), Convert.ToInt16(strIsoDatum.Substring(17, 2)), DateTimeKind.Utc);
    }

    /// <summary>
    /// A string of exactly 19 characters has no milliseconds. Longer ones need at least 23
    /// characters: the separator at offset 19 is skipped and the three digits at offsets 20 to 22
    /// are added, so a 21-character string throws.
    /// </summary>
    public static DateTime IsoYYYYMMDDHHMMSSmmmToDateTime(string strIsoDatum)
    {
        var dt = IsoYYYYMMDDHHMMSSToDateTime(strIsoDatum);
        if (strIsoDatum.Length > 19)
        {
            if (strIsoDatum.Length < 23)
                throw new FormatException("Angegbenes Datum/Zeit ist zu kurz: '" + strIsoDatum + "' (Erwartet: YYYY-MM-DD HH:MM:SS fff)");
            var strMilliseconds = strIsoDatum[20..23];
            return dt.AddMilliseconds(
                Convert.ToInt16(strMilliseconds));
        }
        return dt;
    }

    public static string GetNameOfMonth(uint iMonat)
    {
        if ((iMonat < 1) || (iMonat > 12))
            throw new ArgumentOutOfRangeException($"Ungültiger Monatsindex {iMonat}.");
        return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName((int)iMonat);
    }

    /// <summary>
    /// Only year and month are read, at offsets 0 and 5; the day is always 1 and the Kind is
    /// Unspecified.
    /// </summary>
    public static DateTime IsoYYYYMMToDateTime(string strIsoDatum)
    {
        if (strIsoDatum.Length < 7)
            throw new FormatException(
                $"Angegbenes Datum/Zeit ist zu kurz: '{strIsoDatum}' (Erwartet: YYYY-MM-DD HH:MM:SS)");
        return new DateTime(
            Convert.ToInt32(strIsoDatum.Substring(0, 4)),
            Convert.ToInt32(strIsoDatum.Substring(5, 2)),
            1);
    }

    public static DateTime IsoYYYYMMDDToDateTime(string strIsoDatum)
    {
        // The day at offsets 8-9 needs at least 10 characters.
        if (strIsoDatum.Length < 10)
            throw new FormatException(
                $"Angegbenes Datum/Zeit ist zu kurz: '{strIsoDatum}' (Erwartet: YYYY-MM-DD HH:MM:SS)");
        return new DateTime(
            Convert.ToInt32(strIsoDatum[..4]),
            Convert.ToInt32(strIsoDatum.Substring(5, 2)),
            Convert.ToInt32(strIsoDatum.Substring(8, 2)));
    }

    /// <summary>
    /// Prüft ob der angegebene Tag in diesem Monat vorkommt.
    /// </summary>
    /// <param name="iTag">Datum zwischen 1 und 31 (könnte z.B. 30. Februar sein).</param>
    public static bool DayOfMonthIsValid(uint iTag)
    {
        return DayOfMonthIsValid(DateTime.Today, iTag);
    }

    /// <summary>
    /// Prüft ob der angegebene Tag im gewählten Monat vorkommt.
    /// </summary>
    /// <param name="dtMonat">Datum an dem der "Tag" überprüft werden soll.</param>
    /// <param name="iTag">Datum zwischen 0 und 31 (könnte z.B. 30. Februar sein).</param>
    public static bool DayOfMonthIsValid(DateTime dtMonat, uint iTag)
    {
        if (iTag < 1) return false;
        try
        {
            _ = new DateTime(dtMonat.Year, dtMonat.Month, (int)iTag);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Steps the day down until it exists in the month, so day 31 in a 30-day month becomes 30. The
    /// time of day is copied from the local clock even when dateKind is Utc, and an invalid year or
    /// month throws from the DateTime constructor.
    /// </summary>
    public static DateTime CreateValidDate(uint iJahr, uint iMonat, uint iTag, DateTimeKind dateKind = DateTimeKind.Local)
    {
        var dt = DateTime.Now;
        // Day 0 is left to the DateTime constructor below, which refuses it.
        while (iTag > 0 && DayOfMonthIsValid(new DateTime((int)iJahr, (int)iMonat, 1), iTag) == false) --iTag;
        return new DateTime((int)iJahr, (int)iMonat, (int)iTag, dt.Hour, dt.Minute, dt.Second, dateKind);
    }

    public static DateTime CreateValidUtcDate(uint iJahr, uint iMonat, uint iTag)
    {
        return CreateValidDate(iJahr, iMonat, iTag, DateTimeKind.Utc);
    }

    /// <summary>
    /// Each threshold is strict and division truncates. For example, 90000 ms gives "1 minute(s)",
    /// and exactly two days (172800000 ms) is not above the first threshold, so it shows "48
    /// hour(s)".
    /// </summary>
    public static string DisplayDuration(int durationInMs)
    {
        if (durationInMs > 2 * 24 * 60 * 60 * 1000) return $"{durationInMs / (24 * 60 * 60 * 1000)} days";
        if (durationInMs > 1 * 60 * 60 * 1000) return $"{durationInMs / (60 * 60 * 1000)} hour(s)";
        if (durationInMs > 1 * 60 * 1000) return $"{durationInMs / (60 * 1000)} minute(s)";
        if (durationInMs > 2 * 1000) return $"{durationInMs / 1000} seconds";

        return $"{durationInMs}ms";
    }

    /// <summary>
    /// Adds one month to the first of the month and steps back one day; the time of day is dropped.
    /// </summary>
    public static DateTime GetLastDayOfMonth(DateTime date)
    {
        var firstOfMonth = new DateTime(date.Year, date.Month, 1);
        firstOfMonth = firstOfMonth.AddMonths(1);
        return firstOfMonth.AddDays(-1);
    }

    public static bool DateIsLastDayOfMonth(DateTime date)
    {
        var lastOfMonth = GetLastDayOfMonth(date);
        return date.Day == lastOfMonth.Day;
    }
}
