using System;

namespace Melretec.ch.Firma.BaseLibrary.Exceptions;

/// <summary>
/// A configuration file lacks a node or value that the reader needs.
/// </summary>
public class InvalidXmlConfig : Exception
{
    public InvalidXmlConfig(string message) : base(message)
    {
    }
}
