/*
 * Unit tests for the base library: the logger and its XML settings, configuration files and their
 * typed readers, date and duration helpers, version and id helpers, and the fixed-size pipeline.
 * Each test that touches the disk works in a TempDirectory that is disposed at its end.
 */
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using System.Xml;

namespace Melretec.ch.Firma.Tests;

public class BaseLibraryTests
{
    /// <summary>
    /// The bool only selects the constructor that opens a writer; instances made for reading keep
    /// Writer null.
    /// </summary>
    private sealed class TestConfigurationFile(string directory) : ConfigurationFile(directory, "Test.xml")
    {
        public XmlWriter Writer { get; } = null!;
        public TestConfigurationFile(string directory, bool forWriting) : this(directory)
        {
            Writer = InitializeWriter();
        }
    }

    [Fact]
    public void LoggerWritesOneCsvFilePerDayAndDropsEntriesBelowItsLevel()
    {
        using TempDirectory temp = new();
        Logger logger = new(Path.Combine(temp.Path, "Log"));
        // Level Warning drops the Info entry and keeps the Error entry.
        logger.Initialize(ILogger.LoggingLevel.Warning);
        logger.WriteLog(ILogger.LoggingLevel.Info, "nicht sichtbar");
        logger.WriteLog(ILogger.LoggingLevel.Error, "sichtbar");

        // The trace file name carries today's ISO date, giving one file per day.
        Assert.EndsWith($"Trace-{DateLibrary.TodayAsIsoDate}.csv", logger.TraceFilePath);
        string[] lines = File.ReadAllLines(logger.TraceFilePath);
        Assert.Single(lines);
        // Each line is separated by semicolons and ends with the level and the message.
        Assert.EndsWith(";Error;sichtbar", lines[0]);
    }

    [Fact]
    public void LoggerSettingsRoundTripThroughXmlAndKeepValuesOnUnknownLevel()
    {
        LoggerSettings written = new() { LoggingLevel = ILogger.LoggingLevel.Critical, LoggingIsEnabled = false };
        StringWriter text = new();
        using (XmlWriter writer = XmlWriter.Create(text))
        {
            writer.WriteStartElement("Root");
            written.WriteSettingsToXml(writer);
            writer.WriteEndElement();
        }
        XmlDocument document = new();
        document.LoadXml(text.ToString());

        LoggerSettings read = new();
        read.ReadSettingsFromXml(document.DocumentElement!);
        Assert.Equal(ILogger.LoggingLevel.Critical, read.LoggingLevel);
        Assert.False(read.LoggingIsEnabled);

        // An unknown level name is ignored, and the level read before stays.
        document.DocumentElement!.SelectSingleNode("LoggingSystem/Level")!.InnerText = "Verbose";
        read.ReadSettingsFromXml(document.DocumentElement);
        Assert.Equal(ILogger.LoggingLevel.Critical, read.LoggingLevel);
    }

    [Fact]
    public void ConfigurationFileWritesOnlyOnWriteToFileAndLibraryReadsTypedValues()
    {
        using TempDirectory temp = new();
        using (TestConfigurationFile file = new(temp.Path, true))
        {
            file.Writer.WriteStartElement("Root");
            file.Writer.WriteElementString("Count", "42");
            file.Writer.WriteElementString("When", "2024-02-29 13:14:15");
            file.Writer.WriteElementString("Flag", "True");
            file.Writer.WriteEndElement();
            file.Writer.Close();
            // Nothing is on disk until WriteToFile.
            Assert.False(file.FileExists);
            file.WriteToFile();
        }

        using TestConfigurationFile reader = new(temp.Path);
        reader.ReadFromFile();
        // SelectBaseSettingsNode returns the root only when its name matches; any other name
        // throws InvalidXmlConfig.
        XmlNode root = reader.SelectBaseSettingsNode("Root")!;
        Assert.Equal(42u, root.GetSingleUintValue("Count"));
        Assert.True(root.GetSingleBoolValue("Flag"));
        // The stored time is read back as UTC.
        Assert.Equal(new DateTime(2024, 2, 29, 13, 14, 15, DateTimeKind.Utc), root.GetSingleUtcDateTimeValue("When"));
        Assert.Throws<InvalidXmlConfig>(() => root.GetSingleStringValue("Missing"));
        Assert.Throws<InvalidXmlConfig>(() => reader.SelectBaseSettingsNode("Other"));

        // Written through FileWriter and not closed: WriteToFile still writes all of it.
        using (TestConfigurationFile unclosed = new(temp.Path))
        {
            unclosed.FileWriter.WriteElementString("Root", "offen");
            unclosed.WriteToFile();
        }
        reader.ReadFromFile();
        Assert.Equal("offen", reader.RootNode.InnerText);
    }

    [Fact]
    public void DatesRoundTripInIsoFormAndMonthEndsAreFound()
    {
        DateTime time = new(2024, 3, 5, 10, 20, 30, 45);
        // Milliseconds are written as three digits after a space; two digits fail to parse.
        Assert.Equal("2024-03-05 10:20:30 045", time.ToIsoWithMilliseconds());
        Assert.Equal(time, DateLibrary.IsoYYYYMMDDHHMMSSmmmToDateTime(time.ToIsoWithMilliseconds()));
        Assert.Throws<FormatException>(() => DateLibrary.IsoYYYYMMDDHHMMSSmmmToDateTime("2024-03-05 10:20:30 04"));
        Assert.Equal(new DateTime(2024, 2, 29), DateLibrary.GetLastDayOfMonth(new DateTime(2024, 2, 10)));
        Assert.True(DateLibrary.DateIsLastDayOfMonth(new DateTime(2023, 2, 28)));
        Assert.False(DateLibrary.DayOfMonthIsValid(new DateTime(2023, 2, 1), 29));
        // A day past the month end is clamped to the last day: 31 in February 2023 gives 28.
        Assert.Equal(28, DateLibrary.CreateValidDate(2023, 2, 31).Day);
        // Day 0 runs on a task with a five-second wait, so a hang fails the test with a timeout
        // instead of blocking the run.
        Task<DateTime> zeroDay = Task.Run(() => DateLibrary.CreateValidDate(2023, 2, 0));
        Assert.Throws<ArgumentOutOfRangeException>(() => zeroDay.WaitAsync(TimeSpan.FromSeconds(5)).GetAwaiter().GetResult());
        // 2500 milliseconds are shown as whole seconds, so the half second is dropped.
        Assert.Equal("2 seconds", DateLibrary.DisplayDuration(2500));
    }

    [Fact]
    public void TimeSpansVersionsAndIds()
    {
        Assert.Equal("1500ms", 1500.MillisecondsToString());
        Assert.Equal("2s 500ms", 2500.MillisecondsToString());
        // -90,000,000 ms is 25 hours, shown as one negative day and 01:00.
        Assert.Equal("-1d 01:00", (-90000000).MillisecondsToString());
        Assert.Equal(typeof(BaseData).Assembly.GetName().Version!.ToString(), new VersionLibrary(typeof(BaseData)).GetVersionString());
        Assert.NotEqual(BaseData.GenerateId(), BaseData.GenerateId());
    }

    [Fact]
    public void PipelineMovesValuesToTheOldestSlotAndRoundTripsAsString()
    {
        PipelineUint pipeline = new(3);
        pipeline.NewestValue = 5;
        // The pipeline starts with zeros; a push returns the oldest slot, here 0, and moves 5 one
        // place older.
        Assert.Equal(0u, pipeline.PushAndGetOldest());
        pipeline.NewestValue = 7;
        // ToString lists the newest value first, each followed by a semicolon; the sum is 7 + 5 +
        // 0 = 12.
        Assert.Equal("7;5;0;", pipeline.ToString());
        Assert.Equal(12u, pipeline.GetSum());

        PipelineUint copy = new(pipeline.ToString());
        Assert.Equal(3u, copy.Size);
        // The copy parsed from the string returns 0, 5 and 7 as its oldest values in turn; each
        // push fills the newest slot with 0, so the sum ends at 0.
        Assert.Equal(0u, copy.PushAndGetOldest());
        Assert.Equal(5u, copy.PushAndGetOldest());
        Assert.Equal(7u, copy.PushAndGetOldest());
        Assert.Equal(0u, copy.GetSum());
    }
}
