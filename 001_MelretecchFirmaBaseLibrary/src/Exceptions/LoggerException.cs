using System;

namespace Melretec.ch.Firma.BaseLibrary.Exceptions;

/// <summary>
/// The logger could not create its directory or write its trace file.
/// </summary>
public class LoggerException : Exception
{
    public LoggerException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
