/*
 * Exception type whose two constructors pass a message, and optionally an inner exception,
 * straight to Exception.
 */
using System;

namespace Melretec.ch.Firma.gRPCContract.Exceptions
{
    public class UnknownAccessRight: Exception
    {
        public UnknownAccessRight(string message): base(message){}

        public UnknownAccessRight(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
