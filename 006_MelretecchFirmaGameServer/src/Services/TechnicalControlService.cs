/*
 * gRPC handlers for connection checks, logon and logout, player accounts and client trace
 * messages. Tokens are issued and checked by AccessTokenManager, and accounts live in the world's
 * GamerManager. Every user returned to a client is a copy with an empty password.
 */
using Grpc.Core;
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.GameServer.Services;

/// <summary>
/// Connection, accounts and trace.
/// </summary>
public class TechnicalControlService(World world, AccessTokenManager tokens, ILogger logger) : TechnicalControl.TechnicalControlBase
{
    private static readonly ReturnStatus OK = new();

    public override Task<PingReply> Ping(PingRequest request, ServerCallContext context)
    {
        logger.WriteLog(ILogger.LoggingLevel.Debug, $"Ping from '{request.Name}'.");
        // The version is read from the assembly that contains GameServerHost.
        return Task.FromResult(new PingReply { ServerVersion = new VersionLibrary(typeof(GameServerHost)).GetVersionString() });
    }

    public override Task<LogonReturn> Logon(LogonInput request, ServerCallContext context)
    {
        // The client sends the password hash key, not the password.
        ulong token = tokens.Logon(request.AccountanceName, request.PasswordHashKey);
        logger.WriteLog(ILogger.LoggingLevel.Info, $"'{request.AccountanceName}' logged on.");
        // The new token is looked up again to return the gamer's access right.
        return Task.FromResult(new LogonReturn { AccessToken = token, AccessRight = tokens.GetGamer(token).User.AccessRight });
    }

    public override Task<ReturnStatus> Logout(AccessTokenInput request, ServerCallContext context)
    {
        tokens.Logout(request.AccessToken);
        return Task.FromResult(OK);
    }

    public override Task<UserReturn> GetUser(GetUserInput request, ServerCallContext context)
    {
        tokens.GetGamer(request.AccessToken);
        // Only the token is checked; an unknown user id throws GameDataNotFound, which the
        // interceptor maps to NotFound.
        return Task.FromResult(new UserReturn { User = WithoutPassword(world.GamersManager.GetGamer(request.UserId).User) });
    }

    public override Task<UserReturn> GetMyUserData(AccessTokenInput request, ServerCallContext context)
    {
        return Task.FromResult(new UserReturn { User = WithoutPassword(tokens.GetGamer(request.AccessToken).User) });
    }

    public override Task<UserListReturn> GetUserList(AccessTokenInput request, ServerCallContext context)
    {
        tokens.GetAdmin(request.AccessToken);
        UserListReturn result = new();
        // This is the same monitor that GamerManager takes with lock(this), so the list cannot
        // change during the copy.
        lock (world.GamersManager)
        {
            result.Users.Add(world.GamersManager.Gamers.Select(g => WithoutPassword(g.User)));
        }
        return Task.FromResult(result);
    }

    /// <summary>
    /// The password is kept only as its hash key.
    /// </summary>
    public override Task<ReturnStatus> AddUser(UserInput request, ServerCallContext context)
    {
        tokens.GetGamer(request.AccessToken);
        // Cloned so the request message stays unchanged; the plain password is then replaced by
        // the hash key of id and password, as CreateDefaultData does for the administrator.
        User user = request.User.Clone();
        user.Password = User.CreatePasswordHashKey(user.Id, user.Password);
        // A duplicate id reaches the client as AlreadyExists.
        world.GamersManager.AddUser(user);
        logger.WriteLog(ILogger.LoggingLevel.Info, $"Account '{user.Id}' added.");
        return Task.FromResult(OK);
    }

    public override Task<ReturnStatus> DeleteUser(GetUserInput request, ServerCallContext context)
    {
        tokens.GetGamer(request.AccessToken);
        world.GamersManager.RemoveGamer(request.UserId);
        logger.WriteLog(ILogger.LoggingLevel.Info, $"Account '{request.UserId}' deleted.");
        return Task.FromResult(OK);
    }

    public override Task<ReturnStatus> WriteTrace(WriteTraceInput request, ServerCallContext context)
    {
        // Levels not listed here, Info among them, are logged as Info.
        ILogger.LoggingLevel level = request.TraceLevel switch
        {
            TraceLevel.Debug => ILogger.LoggingLevel.Debug,
            TraceLevel.Warning => ILogger.LoggingLevel.Warning,
            TraceLevel.Error => ILogger.LoggingLevel.Error,
            _ => ILogger.LoggingLevel.Info
        };
        logger.WriteLog(level, $"Client: {request.TraceMessage}");
        return Task.FromResult(OK);
    }

    private static User WithoutPassword(User user)
    {
        // The stored user is cloned first, so clearing the password never touches the account's
        // hash key.
        User copy = user.Clone();
        copy.Password = string.Empty;
        return copy;
    }
}
