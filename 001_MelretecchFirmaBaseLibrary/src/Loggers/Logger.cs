/*
 * Writes accepted log messages to the OnLogging callback, the console and a per-day CSV file in
 * DirectoryName, under a lock on the instance. The file name carries the UTC date, while each line
 * starts with the local time, then the level and the message, separated by semicolons. A failed
 * file write is retried a few times before a LoggerException is raised.
 */
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace Melretec.ch.Firma.BaseLibrary.Loggers;

public class Logger : ILogger
{
    public const string DEFAULT_LOG_DIRECTORY = "Trace";
    private const int RETRY_WAIT_TIME_IN_MS = 200;
    private const int RETRY_COUNT = 5;
    private const char CSV_SEPARATOR = ';';

    public const string DEFAULT_TRACE_FILE_NAME = "Trace";
    private const string TRACE_FILE_EXTENSION = "csv";

    public Logger(string directoryName)
    {
        DirectoryName = directoryName;
        Settings = new LoggerSettings();
    }
    public string DirectoryName { get; }
    public ILogger.DelegateLogging? OnLogging { get; set; }
    public string TraceFilePath { get { return Path.Combine(DirectoryName, TodaysFileName); } }
    public LoggerSettings Settings { get; set; }
    public static string TodaysFileName { get { return $"{DEFAULT_TRACE_FILE_NAME}-{DateLibrary.TodayAsIsoDate}.{TRACE_FILE_EXTENSION}"; } }

    /// <summary>
    /// Applies the level and enabled flag before logging its own Info line, so that line appears
    /// only when the new level is Info or Debug and logging is on.
    /// </summary>
    public void Initialize(ILogger.LoggingLevel loggingLevel = ILogger.LoggingLevel.Info, bool LoggingEnabled = true)
    {
        Settings.LoggingLevel = loggingLevel;
        Settings.LoggingIsEnabled = LoggingEnabled;
        CreateLogDirectory();
        if (!Directory.Exists(DirectoryName))
        {
            Console.WriteLine("Creating directory \"" + DirectoryName + "\".");
            Directory.CreateDirectory(DirectoryName);
        }
        WriteLog(ILogger.LoggingLevel.Info, "Logger initialized in directory \"" + DirectoryName + "\".");
    }

    public void WriteLog(ILogger.LoggingLevel loggingLevel, string message)
    {
        lock (this)
        {
            if (!Settings.LoggingIsEnabled) return;
            // For example, with level Warning an Info message (1 < 2) is dropped here before any
            // output.
            if (loggingLevel < Settings.LoggingLevel) return;

            OnLogging?.Invoke(loggingLevel, message);
            Console.WriteLine($"{loggingLevel}: {message}");
            // The directory is checked again on every write, so it is recreated if it was removed
            // after Initialize.
            CreateLogDirectory();
            WriteLogToFile(loggingLevel, message);
        }
    }

    /// <summary>
    /// Schreibt Log in Datei im Log-Verzeichnis.
    /// </summary>
    private void WriteLogToFile(ILogger.LoggingLevel loggingLevel, string message)
    {
        // RETRY_COUNT counts attempts, not retries: five failed attempts with 200 ms pauses
        // between them, about 800 ms of waiting, end in a LoggerException wrapping the last error.
        int remainingTrys = RETRY_COUNT;
        while (true)
        {
            try
            {
                // Opening with append set to true adds to the day's existing file and creates the
                // file otherwise.
                using (StreamWriter fs = new(TraceFilePath, true, Encoding.Default))
                {
                    fs.WriteLine($"{DateLibrary.NowAsIsoDateTime}{CSV_SEPARATOR}{loggingLevel}{CSV_SEPARATOR}{message}");
                    fs.Close();
                    break;
                }
            }
            catch (Exception ex)
            {
                remainingTrys--;
                if (remainingTrys == 0) throw new LoggerException($"Log-Eintrag in '{TraceFilePath}' nicht möglich. Grund='{ex.Message}'", ex);
                Thread.Sleep(RETRY_WAIT_TIME_IN_MS);
            }
        }

    }

    private void CreateLogDirectory()
    {
        if (!Directory.Exists(DirectoryName))
        {
            Console.WriteLine("Creating directory \"" + DirectoryName + "\"...");
            try
            {
                Directory.CreateDirectory(DirectoryName);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error while creating directory:  \"" + ex.Message + "\".");
                throw new LoggerException($"Could not create Log directory '{DirectoryName}'. Reason='{ex.Message}'", ex);
            }
        }
    }
}
