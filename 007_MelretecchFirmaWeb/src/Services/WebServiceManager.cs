using Melretec.ch.Firma.UI.Shared.Library;

namespace Melretec.ch.Firma.Web.Services;

/// <summary>
/// Creates the logger and the UI settings in the host's data directory.
/// </summary>
public class WebServiceManager(string dataDirectory, string gameServerAddress) : ServiceManager(dataDirectory)
{
    public override void Initialize()
    {
        base.Initialize();
        UiSettings = InstantiateSettings(gameServerAddress);
    }
}
