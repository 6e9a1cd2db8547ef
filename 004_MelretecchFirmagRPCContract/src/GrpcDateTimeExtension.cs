/*
 * Extension that lets a DateTime be turned into a GrpcDateTime for messages.
 */
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.gRPCContract;

public static class GrpcDateTimeExtension
{
    public static GrpcDateTime ToGrpcDateTime(this DateTime dateTime)
    {
        return new GrpcDateTime(dateTime);
    }
}
