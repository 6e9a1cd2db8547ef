/*
 * Immutable copy of a GrpcProductType: the constructor takes its five values and ToGrpc builds a
 * fresh message from them, so changing a message afterwards never changes the product.
 */
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.Game.Worlds
{
    /// <summary>
    /// A kind of product and what one unit of it takes to make and to ship.
    /// </summary>
    public class ProductType
    {
        public ProductType(GrpcProductType grpcProductType)
        {
            Name = grpcProductType.Name;
            ManHoursPerUnit = grpcProductType.ManHoursPerUnit;
            EngineHoursPerUnit = grpcProductType.EngineHoursPerUnit;
            RawMaterialPerUnit = grpcProductType.RawMaterialPerUnit;
            TransportCostFactor = grpcProductType.TransportCostFactor;
        }

        public string Name { get; }
        public double ManHoursPerUnit { get; }
        public double EngineHoursPerUnit { get; }
        public double RawMaterialPerUnit { get; }
        public double TransportCostFactor { get; }

        /// <summary>
        /// Each call returns a new message; the world data reply is filled with these.
        /// </summary>
        public GrpcProductType ToGrpc() => new()
        {
            Name = Name,
            ManHoursPerUnit = ManHoursPerUnit,
            EngineHoursPerUnit = EngineHoursPerUnit,
            RawMaterialPerUnit = RawMaterialPerUnit,
            TransportCostFactor = TransportCostFactor
        };
    }
}
