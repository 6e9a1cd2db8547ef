/*
 * Same shape as GameDataNotFound: a plain Exception subclass that adds no state and forwards
 * everything to base constructors.
 */
using System;

namespace Melretec.ch.Firma.Game.Exceptions;

public class InconsistentGameData : Exception {
    public InconsistentGameData(string message) : base(message){
    }
    public InconsistentGameData(string message, Exception innerException) : base(message, innerException){
    }
}
