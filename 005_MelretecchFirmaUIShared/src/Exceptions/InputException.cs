/*
 * Exception type carrying a message, optionally wrapping the exception that caused it.
 */
namespace Melretec.ch.Firma.UI.Shared.Exceptions;

public class InputException : Exception
{
    public InputException(string message)
        : base(message)
    {
    }

    public InputException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
