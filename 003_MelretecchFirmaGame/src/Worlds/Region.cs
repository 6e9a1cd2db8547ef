using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.Game.Worlds
{
    /// <summary>
    /// A region of the world where companies are located and subsidiaries are founded.
    /// </summary>
    public class Region
    {
        /// <summary>
        /// The directory is not used: regions are kept in the world's own file.
        /// </summary>
        public Region(GrpcRegion grpcRegion, string directory, World world)
        {
            Name = grpcRegion.Name;
            World = world;
            Data = new RegionData(new Dictionary<string, uint>(grpcRegion.RegionDistances));
        }

        public string Name { get; }
        public World World { get; }
        public RegionData Data { get; }

        public GrpcRegion ToGrpc()
        {
            GrpcRegion grpcRegion = new() { Name = Name };
            grpcRegion.RegionDistances.Add(Data.RegionDistances);
            return grpcRegion;
        }
    }

    /// <summary>
    /// Distances in kilometers from the region to the other regions, by their names.
    /// </summary>
    public class RegionData(Dictionary<string, uint> regionDistances)
    {
        public Dictionary<string, uint> RegionDistances { get; } = regionDistances;
    }
}
