using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.UI.Shared.Library;
using Melretec.ch.Firma.UI.Shared.Pages;
using Melretec.ch.Firma.UI.Shared.Services;
using Melretec.ch.Firma.Web.Components;
using Melretec.ch.Firma.Web.Services;

namespace Melretec.ch.Firma.Web;

/// <summary>
/// The web front end: the pages of the shared UI, served with interactive server rendering.
/// Settings: --urls, --DataDirectory (UI settings and trace) and --GameServerAddress (the default
/// game server).
/// </summary>
public static class WebFrontEndHost
{
    public const string DEFAULT_URL = "http://127.0.0.1:5200";
    public const string DEFAULT_DATA_DIRECTORY = "WebData";
    public const string DEFAULT_GAME_SERVER_ADDRESS = "http://127.0.0.1:5100";

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            builder.WebHost.UseUrls(DEFAULT_URL);
        // Serves the framework's script also when the host runs unpublished outside Development.
        builder.WebHost.UseStaticWebAssets();
        builder.Services.AddRazorComponents().AddInteractiveServerComponents();
        AddFirmaServices(builder.Services,
            Path.GetFullPath(builder.Configuration["DataDirectory"] ?? DEFAULT_DATA_DIRECTORY),
            builder.Configuration["GameServerAddress"] ?? DEFAULT_GAME_SERVER_ADDRESS);

        var app = builder.Build();
        app.UseAntiforgery();
        app.MapStaticAssets();
        app.MapGet("/", () => Results.Redirect("/profile"));
        app.MapRazorComponents<App>()
            .AddInteractiveServerRenderMode()
            .AddAdditionalAssemblies(typeof(ConnectedPage).Assembly);
        return app;
    }

    /// <summary>
    /// Logger and settings are one for the host; UI data, session and client world are one per
    /// browser session.
    /// </summary>
    public static void AddFirmaServices(IServiceCollection services, string dataDirectory, string gameServerAddress)
    {
        WebServiceManager serviceManager = new(dataDirectory, gameServerAddress);
        serviceManager.Initialize();
        services.AddSingleton<ServiceManager>(serviceManager);
        services.AddSingleton(serviceManager.Logger);
        services.AddSingleton<IUserInterfaceSettings>(serviceManager.UiSettings);
        services.AddScoped<IUserInterfaceData>(provider =>
        {
            UserInterfaceData data = new() { DataDirectory = dataDirectory };
            data.Initialize(provider.GetRequiredService<IUserInterfaceSettings>());
            return data;
        });
        services.AddScoped<ISessionService, SessionService>();
        services.AddScoped(provider => new ClientWorld(provider.GetRequiredService<ILogger>()));
    }
}
