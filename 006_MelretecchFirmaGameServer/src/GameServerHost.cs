/*
 * Builds the gRPC game server: it sets the address and protocol, loads the World from the data
 * directory, registers the logger, the world and the token manager as singletons, and maps the two
 * services.
 */
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.GameServer.Services;
using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace Melretec.ch.Firma.GameServer;

/// <summary>
/// The game server: one World in server storage behind the TechnicalControl and GameControl
/// services. Settings: --urls (plain HTTP/2) and --DataDirectory.
/// </summary>
public static class GameServerHost
{
    public const string DEFAULT_URL = "http://127.0.0.1:5100";
    public const string DEFAULT_DATA_DIRECTORY = "GameData";

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        // The default address is used only when no urls setting is given.
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            builder.WebHost.UseUrls(DEFAULT_URL);
        // Without TLS there is no protocol negotiation, so endpoints must be HTTP/2 only for gRPC
        // clients to connect.
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureEndpointDefaults(endpoint => endpoint.Protocols = HttpProtocols.Http2));

        // A relative directory is resolved against the current working directory.
        string dataDirectory = Path.GetFullPath(builder.Configuration["DataDirectory"] ?? DEFAULT_DATA_DIRECTORY);
        Logger logger = new(Path.Combine(dataDirectory, Logger.DEFAULT_LOG_DIRECTORY));
        logger.Initialize();
        World world = new(dataDirectory, logger);
        // The world is loaded before the services are registered, so the first call already sees
        // its data.
        world.Initialize();

        builder.Services.AddSingleton<ILogger>(logger);
        builder.Services.AddSingleton(world);
        builder.Services.AddSingleton<AccessTokenManager>();
        builder.Services.AddGrpc(options => options.Interceptors.Add<GameErrorInterceptor>());

        var app = builder.Build();
        app.MapGrpcService<TechnicalControlService>();
        app.MapGrpcService<GameControlService>();
        // Shutdown runs when the host begins to stop.
        app.Lifetime.ApplicationStopping.Register(world.Shutdown);
        logger.WriteLog(ILogger.LoggingLevel.Info, $"Game server started with data directory '{dataDirectory}'.");
        return app;
    }
}
