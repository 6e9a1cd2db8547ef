using AngleSharp.Dom;
using Bunit;
using Melretec.ch.Firma.Web;
using Microsoft.AspNetCore.Components;

namespace Melretec.ch.Firma.Tests;

/// <summary>
/// A browser session of the web front end, with the host's own service registrations.
/// </summary>
public sealed class FirmaUi : BunitContext
{
    public FirmaUi(string gameServerAddress)
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        WebFrontEndHost.AddFirmaServices(Services, Data.Path, gameServerAddress);
    }

    public TempDirectory Data { get; } = new();

    /// <summary>
    /// Renders the page and logs on through its ConnectionControl, as a player does.
    /// </summary>
    public IRenderedComponent<TPage> RenderLoggedOn<TPage>(string account, string password) where TPage : IComponent
    {
        IRenderedComponent<TPage> page = Render<TPage>();
        page.Find("input[placeholder=Benutzername]").Change(account);
        page.Find("input[placeholder=Passwort]").Change(password);
        Button(page, "Anmelden").Click();
        return page;
    }

    public static IElement Button<TPage>(IRenderedComponent<TPage> page, string text) where TPage : IComponent
    {
        return page.FindAll("button").First(b => b.TextContent.Contains(text));
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        Data.Dispose();
    }
}
