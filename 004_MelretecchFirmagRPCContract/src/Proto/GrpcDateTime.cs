namespace Melretec.ch.Firma.gRPCContract.Proto;

/// <summary>
/// A point in time carried as ticks; the game's dates are UTC, so it is read back as UTC.
/// </summary>
public partial class GrpcDateTime
{
    public GrpcDateTime(DateTime dateTime) : this()
    {
        Ticks = dateTime.Ticks;
    }

    public DateTime ToDateTime()
    {
        return new DateTime(Ticks, DateTimeKind.Utc);
    }
}
