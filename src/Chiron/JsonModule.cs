/*
 * Turns Json values into plain .NET data and pulls typed pieces out of them. jmap, jstr and jlist
 * each accept only one case and throw for any other; jimdex chains jmap through nested objects,
 * and jsonValue recurses through the whole tree. The small closure classes at the end adapt these
 * functions for the FSharp fold and map calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
namespace Chiron
{
  [CompilationMapping(SourceConstructFlags.Module)]
  public static class JsonModule
  {
    public static FSharpMap<string, Json> jmap(Json j)
    {
      if (j.Tag == 0)
      {
        Json.Object a = (Json.Object) j;
        // An Object's properties are either a ReadObject, which already holds an FSharpMap, or a
        // WriteObject, which holds a list of key and value pairs.
        if (!(a._properties is JsonObject.ReadObject))
        {
          // Built from the list in order, so if a key repeats, the later pair replaces the earlier
          // one in the map.
          return new FSharpMap<string, Json>(((JsonObject.WriteObject) a._properties)._propList);
        }
        return ((JsonObject.ReadObject) a._properties)._propMap;
      }
      // Throws a failure whose message shows the offending value formatted with %A; jstr and jlist
      // fail the same way.
      return PrintfModule.PrintFormatToStringThenFail<FSharpFunc<Json, FSharpMap<string, Json>>, FSharpMap<string, Json>>(new PrintfFormat<FSharpFunc<Json, FSharpMap<string, Json>>, Unit, string, FSharpMap<string, Json>>("jmap: invalid argument json type. %A")).Invoke(j);
    }

    public static string jstr(Json j)
    {
      if (j.Tag == 2)
        return ((Json.String) j)._str;
      return PrintfModule.PrintFormatToStringThenFail<FSharpFunc<Json, string>, string>(new PrintfFormat<FSharpFunc<Json, string>, Unit, string, string>("jstr: invalid argument json type. %A")).Invoke(j);
    }

    public static FSharpList<Json> jlist(Json j)
    {
      if (j.Tag == 1)
        return ((Json.Array) j)._elements;
      return PrintfModule.PrintFormatToStringThenFail<FSharpFunc<Json, FSharpList<Json>>, FSharpList<Json>>(new PrintfFormat<FSharpFunc<Json, FSharpList<Json>>, Unit, string, FSharpList<Json>>("jlist: invalid argument json type. %A")).Invoke(j);
    }

    //
    // Exceptions:
    //   T:System.Collections.Generic.KeyNotFoundException:
    //     An index into a list is not present.
    [CompilationArgumentCounts(new int[] {1, 1})]
    public static Json jimdex(FSharpList<string> idx, Json j)
    {
      // Each key in idx selects a property of the previous result, starting from j. For example,
      // ["a"; "b"] on {"a":{"b":1}} yields Number "1". An empty idx returns j unchanged.
      return ListModule.Fold<string, Json>(new JsonModule.IndexFolder(), j, idx);
    }

    public static FSharpOption<int> jInt(Json jnum)
    {
      if (jnum.Tag == 3)
      {
        Json.Number number = (Json.Number) jnum;
        int result;
        // Only text that int.TryParse accepts gives Some, so "1.5" or a value beyond the int range
        // gives None.
        if (int.TryParse(number._number, out result))
          return FSharpOption<int>.Some(result);
        // A null FSharpOption is None.
        return null;
      }
      return null;
    }

    public static object jsonValue(Json @this)
    {
      switch (@this.Tag)
      {
        case 0:
          Json.Object a = (Json.Object) @this;
          if (!(a._properties is JsonObject.ReadObject))
          {
            // Nested values are converted by recursing into jsonValue, so the result is a tree of
            // dictionaries, arrays, strings, bools and nulls.
            return new ConcurrentDictionary<string, object>(MapModule.OfSeq<string, object>(SeqModule.Map<Tuple<string, Json>, Tuple<string, object>>(new JsonModule.PropertyValueMapper(), ((JsonObject.WriteObject) a._properties)._propList)));
          }
          return new ConcurrentDictionary<string, object>(MapModule.OfSeq<string, object>(SeqModule.Map<KeyValuePair<string, Json>, Tuple<string, object>>(new JsonModule.KeyValueMapper(), ((JsonObject.ReadObject) a._properties)._propMap)));
        case 1:
        // Arrays share their branch with default, so any tag not listed is cast to Json.Array.
        default:
          return ArrayModule.OfList<object>(ListModule.Map<Json, object>(new JsonModule.ValueMapper(), ((Json.Array) @this)._elements));
        case 4:
          return true;
        case 5:
          return false;
        case 6:
          return null;
        case 3:
          // Numbers come back as their stored text, not as a numeric type.
          return ((Json.Number) @this)._number;
        case 2:
          return ((Json.String) @this)._str;
      }
    }

    [Serializable]
    internal sealed class IndexFolder : OptimizedClosures.FSharpFunc<Json, string, Json>
    {
      public override Json Invoke(Json s, string a)
      {
        // Throws a KeyNotFoundException when the key is absent, and fails through jmap when s is
        // not an Object.
        return jmap(s)[a];
      }

      internal static readonly JsonModule.IndexFolder Instance = new JsonModule.IndexFolder();
    }

    [Serializable]
    internal sealed class ValueMapper : FSharpFunc<Json, object>
    {
      public override object Invoke(Json j)
      {
        return JsonModule.jsonValue(j);
      }

      internal static readonly JsonModule.ValueMapper Instance = new JsonModule.ValueMapper();
    }

    [Serializable]
    internal sealed class PropertyValueMapper : FSharpFunc<Tuple<string, Json>, Tuple<string, object>>
    {
      public override Tuple<string, object> Invoke(Tuple<string, Json> tupledArg)
      {
        return new Tuple<string, object>(tupledArg.Item1, JsonModule.jsonValue(tupledArg.Item2));
      }

      internal static readonly JsonModule.PropertyValueMapper Instance = new JsonModule.PropertyValueMapper();
    }

    [Serializable]
    internal sealed class KeyValueMapper : FSharpFunc<KeyValuePair<string, Json>, Tuple<string, object>>
    {
      public override Tuple<string, object> Invoke(KeyValuePair<string, Json> kvp)
      {
        return new Tuple<string, object>(kvp.Key, JsonModule.jsonValue(kvp.Value));
      }

      internal static readonly JsonModule.KeyValueMapper Instance = new JsonModule.KeyValueMapper();
    }
  }
}
