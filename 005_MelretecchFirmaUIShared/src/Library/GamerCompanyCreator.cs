/*
 * Checks a new player and their company against the client-side world, then registers both locally
 * and sends them to the server. CreateNewGamerAndCompany runs the player check, the company check,
 * a log entry and the send in that order. An exception from either check therefore stops the
 * process before anything is added. If a server call throws, the local entries are removed and the
 * same exception propagates to the caller.
 */
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.Game.Exceptions;
using Melretec.ch.Firma.gRPCContract.Proto;
using Melretec.ch.Firma.UI.Shared.Services;

namespace Melretec.ch.Firma.UI.Shared.Library;

public class GamerCompanyCreator
{
    public GamerCompanyCreator(ClientWorld world, IUserInterfaceSettings settings, ILogger logger)
    {
        World = world;
        Logger = logger;
        Settings = settings;
	}

    public ClientWorld World { get; }
    public ILogger Logger { get; set; }
    public IUserInterfaceSettings Settings { get; }

    public void CreateNewGamerAndCompany(IGameProxy proxy, User newUser, Company newCompany)
    {
        CheckNewGamer(newUser);
        // The company is verified against the Id of the player being created, so its owner is the
        // new player.
        CheckNewCompany(newCompany, newUser.Id);
        Logger.WriteLog(ILogger.LoggingLevel.Info, $"Anlegen eines neuen Spielers: {newUser.Id} ({newUser.Name}, {newUser.Email})");
        SendToServer(proxy, newUser, newCompany);
    }

    private void CheckNewGamer(User newUser)
    {
        // Null and "" are both rejected, while a whitespace-only Id passes this check.
        if (string.IsNullOrEmpty(newUser.Id)) throw new InconsistentGameData("Der Kontoname des Spielers darf nicht leer sein.");
        if (World.GamersManager.Exists(newUser.Id)) throw new InconsistentGameData("Ein Spieler mit dem Kontonamen '" + newUser.Id + "' existiert bereits.");
    }

    private void CheckNewCompany(Company newCompany, string newOwnerId)
    {
        if (string.IsNullOrEmpty(newCompany.Name)) throw new InconsistentGameData("Der Firmenname darf nicht leer sein.");
        if (World.CompaniesManager.Exists(newCompany.Id)) throw new InconsistentGameData("Eine Firma mit dem Namen '" + newCompany.Name + "' existiert bereits.");
        // Further company rules are enforced inside VerifyCompanyData, which may throw as well.
        newCompany.VerifyCompanyData(World, newOwnerId);
    }

    private void SendToServer(IGameProxy proxy, User newUser, Company newCompany)
    {
        // Local registration happens before the proxy calls, which is why the catch block has
        // entries to undo.
        World.GamersManager.AddUser(newUser);
        World.CompaniesManager.AddCompany(newCompany);

        try
        {
            proxy.AddUser(newUser);
            proxy.AddCompany(newCompany);
        }
        catch (Exception e)
        {
            Logger.WriteLog(ILogger.LoggingLevel.Error, "Fehler beim Senden an den Server: " + e.Message);
            // Removes the gamer and the company added above. The bare throw then rethrows the
            // original exception with its stack trace.
            World.GamersManager.RemoveGamer(newUser.Id);
            World.CompaniesManager.RemoveCompany(newCompany.Id);
            throw;
        }
    }
}
