#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Melretec.ch.Firma.gRPCContract.Proto {

  #region Enums
  /// <summary>Describes the enum AccessRight.</summary>
  public enum AccessRight {
    /// <summary>Describes the enum value [EnumValue("ACCESS_RIGHT_NONE")].</summary>
    [pbr::OriginalName("ACCESS_RIGHT_NONE")] None = 0,
    /// <summary>Describes the enum value [EnumValue("ACCESS_RIGHT_USER")].</summary>
    [pbr::OriginalName("ACCESS_RIGHT_USER")] User = 1,
    /// <summary>Describes the enum value [EnumValue("ACCESS_RIGHT_ADMIN")].</summary>
    [pbr::OriginalName("ACCESS_RIGHT_ADMIN")] Admin = 2,
  }

  /// <summary>Describes the enum TraceLevel.</summary>
  public enum TraceLevel {
    /// <summary>Describes the enum value [EnumValue("TRACE_LEVEL_NONE")].</summary>
    [pbr::OriginalName("TRACE_LEVEL_NONE")] None = 0,
    /// <summary>Describes the enum value [EnumValue("TRACE_LEVEL_DEBUG")].</summary>
    [pbr::OriginalName("TRACE_LEVEL_DEBUG")] Debug = 1,
    /// <summary>Describes the enum value [EnumValue("TRACE_LEVEL_INFO")].</summary>
    [pbr::OriginalName("TRACE_LEVEL_INFO")] Info = 2,
    /// <summary>Describes the enum value [EnumValue("TRACE_LEVEL_WARNING")].</summary>
    [pbr::OriginalName("TRACE_LEVEL_WARNING")] Warning = 3,
    /// <summary>Describes the enum value [EnumValue("TRACE_LEVEL_ERROR")].</summary>
    [pbr::OriginalName("TRACE_LEVEL_ERROR")] Error = 4,
  }

  #endregion

}

#endregion Designer generated code
