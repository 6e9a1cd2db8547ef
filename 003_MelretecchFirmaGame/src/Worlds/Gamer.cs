using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.Game.Worlds
{
    /// <summary>
    /// A player's account; the password of a stored account is its hash key.
    /// </summary>
    public class Gamer
    {
        public Gamer(User user)
        {
            User = user;
        }

        public User User { get; }
        public string Id => User.Id;
        public bool IsAdmin => User.AccessRight == AccessRight.Admin;
    }
}
