using System.Collections.Concurrent;
using Grpc.Core;
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.Game.Worlds;

namespace Melretec.ch.Firma.GameServer.Services;

/// <summary>
/// The access tokens of the logged-on accounts.
/// </summary>
public class AccessTokenManager(World world)
{
    private readonly ConcurrentDictionary<ulong, string> _tokens = new();

    /// <summary>
    /// A wrong account or password hash key is refused.
    /// </summary>
    public ulong Logon(string userId, string passwordHashKey)
    {
        if (!world.GamersManager.Exists(userId) || world.GamersManager.GetGamer(userId).User.Password != passwordHashKey)
            throw new RpcException(new Status(StatusCode.Unauthenticated, $"Anmeldung für '{userId}' abgelehnt."));
        ulong token;
        do token = BaseData.GenerateId(); while (token == 0 || !_tokens.TryAdd(token, userId));
        return token;
    }

    public void Logout(ulong token)
    {
        _tokens.TryRemove(token, out _);
    }

    /// <summary>
    /// The account of a valid token; a token of a removed account is no longer valid.
    /// </summary>
    public Gamer GetGamer(ulong token)
    {
        if (_tokens.TryGetValue(token, out string? userId) && world.GamersManager.Exists(userId))
            return world.GamersManager.GetGamer(userId);
        throw new RpcException(new Status(StatusCode.Unauthenticated, "No active logon."));
    }

    public Gamer GetAdmin(ulong token)
    {
        Gamer gamer = GetGamer(token);
        if (!gamer.IsAdmin)
            throw new RpcException(new Status(StatusCode.PermissionDenied, "No admin access."));
        return gamer;
    }
}
