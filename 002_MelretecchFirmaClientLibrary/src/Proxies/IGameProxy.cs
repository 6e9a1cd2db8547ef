/*
 * Declares logon, logout, user and company creation; GameProxy gets the first three from its Proxy
 * base class.
 */
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.ClientLibrary.Proxies
{
    public interface IGameProxy
    {
        void Logon(string userId, string password);
        void Logout();

        void AddUser(User newUser);
        void AddCompany(Company newCompany);
    }
}
