/*
 * Exposes world data, regions, companies and logger; ProductInSubsidiary resolves products through
 * Data.
 */
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Companies;

namespace Melretec.ch.Firma.Game.Worlds
{
    public interface IWorld
    {
        WorldData Data { get; }
        RegionManager RegionsManager { get; }
        CompanyManager CompaniesManager { get; }
        ILogger Logger { get; }
    }
}
