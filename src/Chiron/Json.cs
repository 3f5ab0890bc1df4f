using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
namespace Chiron
{
  /// <summary>
  /// A JSON value. The case number is kept in _tag: 0 Object, 1 Array, 2 String, 3 Number, 4 True,
  /// 5 False, 6 Null. The three cases without fields are shared instances of this class itself.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public class Json
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int _tag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly Json _unique_True = new Json(4);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly Json _unique_False = new Json(5);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly Json _unique_Null = new Json(6);

    [DebuggerNonUserCode]
    internal Json(int _tag)
    {
      this._tag = _tag;
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static Json NewObject(JsonObject _properties) => new Json.Object(_properties);

    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static Json NewArray(FSharpList<Json> _elements) => new Json.Array(_elements);

    [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
    public static Json NewString(string _str) => new Json.String(_str);

    /// <summary>The number is kept as its text, so no precision is lost.</summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
    public static Json NewNumber(string _number) => new Json.Number(_number);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static Json True
    {
      [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
      get => _unique_True;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static Json False
    {
      [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
      get => _unique_False;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static Json Null
    {
      [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
      get => _unique_Null;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public int Tag => _tag;

    [Serializable]
    [SpecialName]
    public class Object : Json
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly JsonObject _properties;
      [DebuggerNonUserCode]
      internal Object(JsonObject _properties) : base(0)
      {
        this._properties = _properties;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      public JsonObject properties
      {
        [DebuggerNonUserCode] get => _properties;
      }
    }

    [Serializable]
    [SpecialName]
    public class Array : Json
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly FSharpList<Json> _elements;
      [DebuggerNonUserCode]
      internal Array(FSharpList<Json> _elements) : base(1)
      {
        this._elements = _elements;
      }

      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      public FSharpList<Json> elements
      {
        [DebuggerNonUserCode] get => _elements;
      }
    }

    [Serializable]
    [SpecialName]
    public class String : Json
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string _str;
      [DebuggerNonUserCode]
      internal String(string _str) : base(2)
      {
        this._str = _str;
      }

      [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
      public string str
      {
        [DebuggerNonUserCode] get => _str;
      }
    }

    [Serializable]
    [SpecialName]
    public class Number : Json
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string _number;
      [DebuggerNonUserCode]
      internal Number(string _number) : base(3)
      {
        this._number = _number;
      }

      [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
      public string number
      {
        [DebuggerNonUserCode] get => _number;
      }
    }
  }

  public static partial class Serialization
  {
    public static partial class Json
    {
      /// <summary>Contains Encoding functions & JSON Objects</summary>
      public static partial class Encode
      {
        /// <summary>Encodes each element of an array, in order, into a Json array</summary>
        public static Chiron.Json arrayWith<a>(FSharpFunc<a, Chiron.Json> encode, a[] els)
        {
          return Chiron.Json.NewArray(ListModule.OfArray<Chiron.Json>(ArrayModule.Map<a, Chiron.Json>(encode, els)));
        }

        /// <summary>Encodes each element of a set, in the set's order, into a Json array</summary>
        public static Chiron.Json setWith<a>(FSharpFunc<a, Chiron.Json> encode, FSharpSet<a> els)
        {
          return Chiron.Json.NewArray(ListModule.Map<a, Chiron.Json>(encode, SetModule.ToList<a>(els)));
        }

        /// <summary>Encodes an array into Json given encoding for elements</summary>
        /// <param name="encode">Function to encode elements of an array</param>
        /// <returns>Function producing a Json array object</returns>
        internal static FSharpFunc<string[], Chiron.Json> arrayWith(FSharpFunc<string, Chiron.Json> encode)
        {
          // Wraps the string-typed generic encoder as an F# function value; each element goes
          // through encode and the result is a JSON array.
          return FSharpFunc<string[], Chiron.Json>.FromConverter(els =>
          {
            return Json.Encode.arrayWith<string>(encode, els);
          });
        }

        /// <summary>Encodes a set into Json given encoding for elements</summary>
        /// <param name="encode">Function to encode elements of a set</param>
        /// <returns>Function producing a Json array object</returns>
        internal static FSharpFunc<FSharpSet<string>, Chiron.Json> setWith(FSharpFunc<string, Chiron.Json> encode)
        {
          // Same wrapping for sets; as the summary says, the set is written out as a JSON array.
          return FSharpFunc<FSharpSet<string>, Chiron.Json>.FromConverter(els =>
          {
            return Json.Encode.setWith<string>(encode, els);
          });
        }

        /// <summary>Encodes an FSharpMap into Json given encoding for values</summary>
        /// <param name="encode">Function to encode values of the map</param>
        /// <returns>Function producing a Json object</returns>
        internal static FSharpFunc<FSharpMap<string, string>, Chiron.Json> mapWith(FSharpFunc<string, Chiron.Json> encode)
        {
          return FSharpFunc<FSharpMap<string, string>, Chiron.Json>.FromConverter(m =>
          {
            // Keys stay as they are; only values pass through encode before being wrapped as a
            // Json object.
            return Chiron.Json.NewObject(JsonObjectModule.ofMapWith<string>(encode, m));
          });
        }
      }
    }
  }
}
