#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Melretec.ch.Firma.gRPCContract.Proto {
  /// <summary>
  /// The service definition.
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
  public static partial class GameControl
  {
    static readonly string __ServiceName = "Firma.GameControl";

    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput> __Marshaller_Firma_AccessTokenInput = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput.Parser));
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Melretec.ch.Firma.gRPCContract.Proto.GetWorldDataReturn> __Marshaller_Firma_GetWorldDataReturn = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Melretec.ch.Firma.gRPCContract.Proto.GetWorldDataReturn.Parser));
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Melretec.ch.Firma.gRPCContract.Proto.AddCompanyInput> __Marshaller_Firma_AddCompanyInput = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Melretec.ch.Firma.gRPCContract.Proto.AddCompanyInput.Parser));
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> __Marshaller_Firma_ReturnStatus = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus.Parser));
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Melretec.ch.Firma.gRPCContract.Proto.RemoveCompanyInput> __Marshaller_Firma_RemoveCompanyInput = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Melretec.ch.Firma.gRPCContract.Proto.RemoveCompanyInput.Parser));
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyInput> __Marshaller_Firma_GetCompanyInput = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyInput.Parser));
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyReturn> __Marshaller_Firma_GetCompanyReturn = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyReturn.Parser));
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn> __Marshaller_Firma_CompanyListReturn = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn.Parser));
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Melretec.ch.Firma.gRPCContract.Proto.RegionListReturn> __Marshaller_Firma_RegionListReturn = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Melretec.ch.Firma.gRPCContract.Proto.RegionListReturn.Parser));
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Melretec.ch.Firma.gRPCContract.Proto.SetCompanyInput> __Marshaller_Firma_SetCompanyInput = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Melretec.ch.Firma.gRPCContract.Proto.SetCompanyInput.Parser));

    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.GetWorldDataReturn> __Method_GetWorldData = new grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.GetWorldDataReturn>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetWorldData",
        __Marshaller_Firma_AccessTokenInput,
        __Marshaller_Firma_GetWorldDataReturn);

    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.AddCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> __Method_AddCompany = new grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.AddCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddCompany",
        __Marshaller_Firma_AddCompanyInput,
        __Marshaller_Firma_ReturnStatus);

    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.RemoveCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> __Method_RemoveCompany = new grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.RemoveCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveCompany",
        __Marshaller_Firma_RemoveCompanyInput,
        __Marshaller_Firma_ReturnStatus);

    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyReturn> __Method_GetCompany = new grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyReturn>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCompany",
        __Marshaller_Firma_GetCompanyInput,
        __Marshaller_Firma_GetCompanyReturn);

    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn> __Method_GetCompaniesList = new grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCompaniesList",
        __Marshaller_Firma_AccessTokenInput,
        __Marshaller_Firma_CompanyListReturn);

    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.RegionListReturn> __Method_GetRegionsList = new grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.RegionListReturn>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetRegionsList",
        __Marshaller_Firma_AccessTokenInput,
        __Marshaller_Firma_RegionListReturn);

    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn> __Method_GetMyCompanies = new grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetMyCompanies",
        __Marshaller_Firma_AccessTokenInput,
        __Marshaller_Firma_CompanyListReturn);

    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.SetCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> __Method_SetCompanyData = new grpc::Method<global::Melretec.ch.Firma.gRPCContract.Proto.SetCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SetCompanyData",
        __Marshaller_Firma_SetCompanyInput,
        __Marshaller_Firma_ReturnStatus);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      get { return global::Melretec.ch.Firma.gRPCContract.Proto.GameControlReflection.Descriptor.Services[0]; }
    }

    /// <summary>Base class for server-side implementations of GameControl</summary>
    [grpc::BindServiceMethod(typeof(GameControl), "BindService")]
    public abstract partial class GameControlBase
    {
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::Melretec.ch.Firma.gRPCContract.Proto.GetWorldDataReturn> GetWorldData(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> AddCompany(global::Melretec.ch.Firma.gRPCContract.Proto.AddCompanyInput request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> RemoveCompany(global::Melretec.ch.Firma.gRPCContract.Proto.RemoveCompanyInput request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyReturn> GetCompany(global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyInput request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn> GetCompaniesList(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::Melretec.ch.Firma.gRPCContract.Proto.RegionListReturn> GetRegionsList(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn> GetMyCompanies(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> SetCompanyData(global::Melretec.ch.Firma.gRPCContract.Proto.SetCompanyInput request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
    }

    /// <summary>Client for GameControl</summary>
    public partial class GameControlClient : grpc::ClientBase<GameControlClient>
    {
      /// <summary>Creates a new client for GameControl</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public GameControlClient(grpc::ChannelBase channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for GameControl that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public GameControlClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      protected GameControlClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      protected GameControlClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.GetWorldDataReturn GetWorldData(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetWorldData(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.GetWorldDataReturn GetWorldData(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetWorldData, null, options, request);
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.GetWorldDataReturn> GetWorldDataAsync(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetWorldDataAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.GetWorldDataReturn> GetWorldDataAsync(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetWorldData, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus AddCompany(global::Melretec.ch.Firma.gRPCContract.Proto.AddCompanyInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddCompany(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus AddCompany(global::Melretec.ch.Firma.gRPCContract.Proto.AddCompanyInput request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AddCompany, null, options, request);
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> AddCompanyAsync(global::Melretec.ch.Firma.gRPCContract.Proto.AddCompanyInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddCompanyAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> AddCompanyAsync(global::Melretec.ch.Firma.gRPCContract.Proto.AddCompanyInput request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AddCompany, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus RemoveCompany(global::Melretec.ch.Firma.gRPCContract.Proto.RemoveCompanyInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveCompany(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus RemoveCompany(global::Melretec.ch.Firma.gRPCContract.Proto.RemoveCompanyInput request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_RemoveCompany, null, options, request);
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> RemoveCompanyAsync(global::Melretec.ch.Firma.gRPCContract.Proto.RemoveCompanyInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveCompanyAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> RemoveCompanyAsync(global::Melretec.ch.Firma.gRPCContract.Proto.RemoveCompanyInput request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_RemoveCompany, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyReturn GetCompany(global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetCompany(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyReturn GetCompany(global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyInput request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetCompany, null, options, request);
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyReturn> GetCompanyAsync(global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetCompanyAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyReturn> GetCompanyAsync(global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyInput request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetCompany, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn GetCompaniesList(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetCompaniesList(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn GetCompaniesList(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetCompaniesList, null, options, request);
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn> GetCompaniesListAsync(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetCompaniesListAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn> GetCompaniesListAsync(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetCompaniesList, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.RegionListReturn GetRegionsList(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetRegionsList(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.RegionListReturn GetRegionsList(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetRegionsList, null, options, request);
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.RegionListReturn> GetRegionsListAsync(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetRegionsListAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.RegionListReturn> GetRegionsListAsync(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetRegionsList, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn GetMyCompanies(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetMyCompanies(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn GetMyCompanies(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetMyCompanies, null, options, request);
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn> GetMyCompaniesAsync(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetMyCompaniesAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn> GetMyCompaniesAsync(global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetMyCompanies, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus SetCompanyData(global::Melretec.ch.Firma.gRPCContract.Proto.SetCompanyInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SetCompanyData(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus SetCompanyData(global::Melretec.ch.Firma.gRPCContract.Proto.SetCompanyInput request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_SetCompanyData, null, options, request);
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> SetCompanyDataAsync(global::Melretec.ch.Firma.gRPCContract.Proto.SetCompanyInput request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SetCompanyDataAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus> SetCompanyDataAsync(global::Melretec.ch.Firma.gRPCContract.Proto.SetCompanyInput request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_SetCompanyData, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      protected override GameControlClient NewInstance(ClientBaseConfiguration configuration)
      {
        return new GameControlClient(configuration);
      }
    }

      /// <summary>Creates service definition that can be registered with a server</summary>
      /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static grpc::ServerServiceDefinition BindService(GameControlBase serviceImpl)
    {
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_GetWorldData, serviceImpl.GetWorldData)
          .AddMethod(__Method_AddCompany, serviceImpl.AddCompany)
          .AddMethod(__Method_RemoveCompany, serviceImpl.RemoveCompany)
          .AddMethod(__Method_GetCompany, serviceImpl.GetCompany)
          .AddMethod(__Method_GetCompaniesList, serviceImpl.GetCompaniesList)
          .AddMethod(__Method_GetRegionsList, serviceImpl.GetRegionsList)
          .AddMethod(__Method_GetMyCompanies, serviceImpl.GetMyCompanies)
          .AddMethod(__Method_SetCompanyData, serviceImpl.SetCompanyData).Build();
    }

      /// <summary>Register service method with specified service binder</summary>
      /// <param name="serviceBinder">Service methods will be bound by calling <c>AddMethod</c> on this object.</param>
      /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static void BindService(grpc::ServiceBinderBase serviceBinder, GameControlBase serviceImpl)
    {
      serviceBinder.AddMethod(__Method_GetWorldData, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.GetWorldDataReturn>(serviceImpl.GetWorldData));
      serviceBinder.AddMethod(__Method_AddCompany, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Melretec.ch.Firma.gRPCContract.Proto.AddCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus>(serviceImpl.AddCompany));
      serviceBinder.AddMethod(__Method_RemoveCompany, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Melretec.ch.Firma.gRPCContract.Proto.RemoveCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus>(serviceImpl.RemoveCompany));
      serviceBinder.AddMethod(__Method_GetCompany, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.GetCompanyReturn>(serviceImpl.GetCompany));
      serviceBinder.AddMethod(__Method_GetCompaniesList, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn>(serviceImpl.GetCompaniesList));
      serviceBinder.AddMethod(__Method_GetRegionsList, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.RegionListReturn>(serviceImpl.GetRegionsList));
      serviceBinder.AddMethod(__Method_GetMyCompanies, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Melretec.ch.Firma.gRPCContract.Proto.AccessTokenInput, global::Melretec.ch.Firma.gRPCContract.Proto.CompanyListReturn>(serviceImpl.GetMyCompanies));
      serviceBinder.AddMethod(__Method_SetCompanyData, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Melretec.ch.Firma.gRPCContract.Proto.SetCompanyInput, global::Melretec.ch.Firma.gRPCContract.Proto.ReturnStatus>(serviceImpl.SetCompanyData));
    }

    #region Generated code
    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static class __Helper_MessageCache<T>
    {
      public static readonly bool IsBufferMessage = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::Google.Protobuf.IBufferMessage)).IsAssignableFrom(typeof(T));
    }

    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static void __Helper_SerializeMessage(global::Google.Protobuf.IMessage message, grpc::SerializationContext context)
    {
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      if (message is global::Google.Protobuf.IBufferMessage)
      {
        context.SetPayloadLength(message.CalculateSize());
        global::Google.Protobuf.MessageExtensions.WriteTo(message, context.GetBufferWriter());
        context.Complete();
        return;
      }
      #endif
      context.Complete(global::Google.Protobuf.MessageExtensions.ToByteArray(message));
    }

    [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static T __Helper_DeserializeMessage<T>(grpc::DeserializationContext context, global::Google.Protobuf.MessageParser<T> parser) where T : global::Google.Protobuf.IMessage<T>
    {
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      if (__Helper_MessageCache<T>.IsBufferMessage)
      {
        return parser.ParseFrom(context.PayloadAsReadOnlySequence());
      }
      #endif
      return parser.ParseFrom(context.PayloadAsNewBuffer());
    }
    #endregion

  }

}
#endregion
