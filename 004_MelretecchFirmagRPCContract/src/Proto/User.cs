using System.Security.Cryptography;
using System.Text;

namespace Melretec.ch.Firma.gRPCContract.Proto;

public partial class User
{
    /// <summary>
    /// The key that stands for a password: SHA-256 over account and password, as hex, so equal
    /// passwords of different accounts give different keys.
    /// </summary>
    public static string CreatePasswordHashKey(string userId, string password)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes($"{userId}:{password}"));
        return Convert.ToHexString(hash);
    }
}
