using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Chiron;

/// <summary>
/// The members of a JSON object: 0 WriteObject keeps them as a list, as they were written (a key may
/// repeat), and 1 ReadObject as a map, as they were read.
/// </summary>
[Serializable]
[CompilationMapping(SourceConstructFlags.SumType)]
public abstract class JsonObject
{
  [DebuggerNonUserCode]
  internal JsonObject()
  {
  }

  [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
  public static JsonObject NewWriteObject(FSharpList<Tuple<string, Json>> _propList) => new JsonObject.WriteObject(_propList);

  [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
  public static JsonObject NewReadObject(FSharpMap<string, Json> _propMap) => new JsonObject.ReadObject(_propMap);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [DebuggerNonUserCode]
  public int Tag => this is JsonObject.ReadObject ? 1 : 0;

  [Serializable]
  [SpecialName]
  public class WriteObject : JsonObject
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpList<Tuple<string, Json>> _propList;
    [DebuggerNonUserCode]
    internal WriteObject(FSharpList<Tuple<string, Json>> _propList)
    {
      this._propList = _propList;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
    public FSharpList<Tuple<string, Json>> propList
    {
      [DebuggerNonUserCode] get => _propList;
    }
  }

  [Serializable]
  [SpecialName]
  public class ReadObject : JsonObject
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpMap<string, Json> _propMap;
    [DebuggerNonUserCode]
    internal ReadObject(FSharpMap<string, Json> _propMap)
    {
      this._propMap = _propMap;
    }

    [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
    public FSharpMap<string, Json> propMap
    {
      [DebuggerNonUserCode] get => _propMap;
    }
  }
}

[CompilationMapping(SourceConstructFlags.Module)]
public static class JsonObjectModule
{
  /// <summary>
  /// Keeps the keys as they are and passes each value through encode, giving a read-side object.
  /// </summary>
  [CompilationArgumentCounts(new int[] {1, 1})]
  public static JsonObject ofMapWith<a>(FSharpFunc<a, Json> encode, FSharpMap<string, a> m)
  {
    return JsonObject.NewReadObject(MapModule.Map<string, a, Json>(FSharpFunc<string, FSharpFunc<a, Json>>.FromConverter(key => encode), m));
  }
}
