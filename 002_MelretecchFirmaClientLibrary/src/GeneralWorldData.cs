/*
 * Holds one snapshot of world-wide game values, product types and regions, which
 * GameProxy.GetWorldData fills from a single server reply.
 */
using Melretec.ch.Firma.Game.Worlds;

namespace Melretec.ch.Firma.ClientLibrary
{
    public class GeneralWorldData
    {
        public DateTime Date { get; set; }
        public decimal PriceOfRawMaterial { get; set; }
        public decimal BaseSalary { get; set; }
        public decimal BaseTransportationCosts { get; set; }

        public List<ProductType> Products { get; set; } = [];
        public List<Region> Regions { get; set; } = [];
    }
}
