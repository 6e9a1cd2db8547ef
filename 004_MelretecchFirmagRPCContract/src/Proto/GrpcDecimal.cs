namespace Melretec.ch.Firma.gRPCContract.Proto;

/// <summary>
/// A decimal carried as whole units and billionths; digits below a billionth are cut off.
/// </summary>
public partial class GrpcDecimal
{
    private const decimal NANO_FACTOR = 1_000_000_000m;

    public GrpcDecimal(long units, int nanos) : this()
    {
        Units = units;
        Nanos = nanos;
    }

    public decimal ToDecimal()
    {
        return Units + Nanos / NANO_FACTOR;
    }

    public static implicit operator GrpcDecimal(decimal value)
    {
        long units = decimal.ToInt64(decimal.Truncate(value));
        int nanos = decimal.ToInt32((value - units) * NANO_FACTOR);
        return new GrpcDecimal(units, nanos);
    }

    public static explicit operator decimal(GrpcDecimal value)
    {
        return value.ToDecimal();
    }
}
