using Melretec.ch.Firma.Game.Companies;

namespace Melretec.ch.Firma.UI.Shared.Pages;

/// <summary>
/// Base of the pages whose input is sent to the server with "Ausführen".
/// </summary>
public class ConnectedPageWithApply : ConnectedPage
{
    public Company MyCompany => World.ActiveCompany;
    public CompanyData MyCompanyData => MyCompany.Data;
    public string StatusText { get; set; } = string.Empty;

    public void NotifyAboutSentToServer()
    {
        Error = false;
        StatusText = "Die Eingaben wurden an den Server gesendet.";
        RefreshDisplay();
    }
}
