/*
 * Declares an Exception subclass whose two constructors only pass a message, and optionally the
 * causing exception, to the base.
 */
using System;

namespace Melretec.ch.Firma.Game.Exceptions;

public class GameDataNotFound : Exception {
    public GameDataNotFound(string message) : base(message){
    }
    public GameDataNotFound(string message, Exception innerException) : base(message, innerException){
    }
}
