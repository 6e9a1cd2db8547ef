/*
 * Wraps every unary gRPC call. It logs any exception other than RpcException as a warning and
 * rethrows it as an RpcException whose code depends on the exception type and whose text is the
 * exception's message.
 */
using Grpc.Core;
using Grpc.Core.Interceptors;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Exceptions;

namespace Melretec.ch.Firma.GameServer.Services;

/// <summary>
/// Turns the game's exceptions into gRPC status codes, so the client reads their message.
/// </summary>
public class GameErrorInterceptor(ILogger logger) : Interceptor
{
    public override async Task<TResponse> UnaryServerHandler<TRequest, TResponse>(TRequest request, ServerCallContext context, UnaryServerMethod<TRequest, TResponse> continuation)
    {
        try
        {
            return await continuation(request, context);
        }
        catch (Exception e) when (e is not RpcException)
        {
            logger.WriteLog(ILogger.LoggingLevel.Warning, $"{context.Method}: {e.Message}");
            StatusCode code = e switch
            {
                GameDataNotFound => StatusCode.NotFound,
                InvalidOperationException => StatusCode.AlreadyExists,
                InconsistentGameData or UnexpectedGameOperation => StatusCode.InvalidArgument,
                _ => StatusCode.Internal
            };
            throw new RpcException(new Status(code, e.Message));
        }
    }
}
