/*
 * Contract for a leveled logger with settings, a log directory and an optional callback that
 * receives each message it accepts.
 */
namespace Melretec.ch.Firma.BaseLibrary.Loggers;

public interface ILogger
{
    public void WriteLog(LoggingLevel loggingLevel, string message);
    public void Initialize(LoggingLevel loggingLevel = LoggingLevel.Info, bool LoggingEnabled = true);
    public LoggerSettings Settings { get; }

    public string DirectoryName { get; }
    /// <summary>
    /// Logger compares these numbers to drop messages below its configured level.
    /// </summary>
    public enum LoggingLevel
    {
        Debug = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        Critical = 4
    }
    public delegate void DelegateLogging(ILogger.LoggingLevel loggingLevel, string message);
    public ILogger.DelegateLogging? OnLogging { get; set; }
}
