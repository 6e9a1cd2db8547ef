/*
 * A third plain Exception subclass, so callers can catch this failure separately from the other
 * two game exception types.
 */
using System;

namespace Melretec.ch.Firma.Game.Exceptions;

public class UnexpectedGameOperation : Exception {
    public UnexpectedGameOperation(string message) : base(message){
    }
    public UnexpectedGameOperation(string message, Exception innerException) : base(message, innerException){
    }
}
