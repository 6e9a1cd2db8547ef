using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Worlds;
using System.Xml.Linq;

namespace Melretec.ch.Firma.Tests;

/// <summary>
/// A temporary directory with a logger in it; removed when the test ends.
/// </summary>
public sealed class TempDirectory : IDisposable
{
    public TempDirectory()
    {
        Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "firma-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path);
        Logger = new Logger(System.IO.Path.Combine(Path, Logger.DEFAULT_LOG_DIRECTORY));
        Logger.Initialize(ILogger.LoggingLevel.Warning);
    }

    public string Path { get; }
    public Logger Logger { get; }

    /// <summary>
    /// A world with default data that is not started, so no timer runs.
    /// </summary>
    public World CreateWorld()
    {
        World world = new(Path, Logger);
        world.CreateDefaultData();
        return world;
    }

    /// <summary>
    /// Sets the timer values in WorldData.xml, as an admin does by hand.
    /// </summary>
    public void SetTimer(int speedFactor, string? currentTime = null)
    {
        string file = System.IO.Path.Combine(Path, WorldDataConfigurationFile.XML_FILE_NAME);
        XDocument document = XDocument.Load(file);
        XElement timer = document.Root!.Element("Timer")!;
        timer.Element("SpeedFactor")!.Value = speedFactor.ToString();
        if (currentTime != null) timer.Element("CurrentTime")!.Value = currentTime;
        File.WriteAllText(file, document.Declaration + Environment.NewLine + document);
    }

    public void Dispose()
    {
        try { Directory.Delete(Path, true); } catch (IOException) { }
    }
}
