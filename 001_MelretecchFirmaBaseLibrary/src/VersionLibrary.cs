/*
 * Reads the version of the assembly that defines a given type; Version throws
 * NullReferenceException when the assembly name has no version, while GetVersionString returns an
 * empty string.
 */
using System;
using System.Reflection;

namespace Melretec.ch.Firma.BaseLibrary;

public class VersionLibrary
{
    public VersionLibrary(Type type)
    {
        VersionAssembly = type.Assembly;
    }
    public Assembly VersionAssembly { get; private set; }
    public Version Version { get => GetVersion() ?? throw new NullReferenceException("Version not set in 'VersionManager'."); }
    public string GetVersionString()
    {
        var version = VersionAssembly.GetName().Version;
        if (version != null) return version.ToString();

        return "";
    }

    private Version? GetVersion()
    {
        return VersionAssembly.GetName().Version;
    }
}
