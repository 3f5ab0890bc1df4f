/*
 * Exercises the Json readers, the jimdex path walker, jInt, jsonValue and the string encoders.
 * List, Write and Read build F# lists and the write or read form of an object; FailureTests reuses
 * List. Every reader is shown to throw on the wrong kind with a message that gives the reader's
 * name and the printed value.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Chiron;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;
using Encode = Chiron.Serialization.Json.Encode;

public class JsonTests
{
  internal static FSharpList<T> List<T>(params T[] items) => ListModule.OfArray(items);

  internal static Json Write(params (string, Json)[] members) =>
    Json.NewObject(JsonObject.NewWriteObject(ListModule.OfSeq(Array.ConvertAll(members, m => m.ToTuple()))));

  internal static Json Read(params (string, Json)[] members) =>
    Json.NewObject(JsonObject.NewReadObject(MapModule.OfArray(Array.ConvertAll(members, m => m.ToTuple()))));

  static readonly FSharpFunc<string, Json> encodeString = FSharpFunc<string, Json>.FromConverter(Json.NewString);

  [Fact]
  public void JmapJstrJlistReadTheirKind()
  {
    // jmap turns a write object's list into a map: the repeated a keeps its later value, and keys
    // come out sorted.
    var written = JsonModule.jmap(Write(("a", Json.NewString("first")), ("b", Json.Null), ("a", Json.NewString("later"))));
    Assert.Equal(new[] { "a", "b" }, written.Keys);
    Assert.Equal("later", JsonModule.jstr(written["a"]));

    var map = MapModule.OfArray(new[] { Tuple.Create("x", Json.True) });
    // A read object's own map is returned, the same instance.
    Assert.Same(map, JsonModule.jmap(Json.NewObject(JsonObject.NewReadObject(map))));
    Assert.Equal(new[] { Json.True, Json.Null }, JsonModule.jlist(Json.NewArray(List(Json.True, Json.Null))));
  }

  [Fact]
  public void ReadersFailOnAnotherKindNamingFunctionAndValue()
  {
    var array = Json.NewArray(List(Json.NewString("x"), Write(("k", Json.NewNumber("1")))));
    // Each message is the reader's name, then invalid argument json type., then the value as F#
    // prints it.
    Assert.Equal("jmap: invalid argument json type. Array [String \"x\"; Object (WriteObject [(\"k\", Number \"1\")])]",
      Assert.ThrowsAny<Exception>(() => JsonModule.jmap(array)).Message);
    Assert.Equal("jstr: invalid argument json type. Object (ReadObject (map [(\"k\", Null)]))",
      Assert.ThrowsAny<Exception>(() => JsonModule.jstr(Read(("k", Json.Null)))).Message);
    Assert.Equal("jlist: invalid argument json type. False",
      Assert.ThrowsAny<Exception>(() => JsonModule.jlist(Json.False)).Message);
  }

  [Fact]
  public void JimdexWalksNestedObjects()
  {
    var j = Write(("a", Read(("b", Json.NewString("deep")))), ("n", Json.NewNumber("1")));
    Assert.Equal("deep", JsonModule.jstr(JsonModule.jimdex(List("a", "b"), j)));
    // An empty path returns the input itself.
    Assert.Same(j, JsonModule.jimdex(FSharpList<string>.Empty, j));
    Assert.Throws<KeyNotFoundException>(() => JsonModule.jimdex(List("a", "missing"), j));
    // n holds a number, so stepping into it goes through jmap and fails with jmap's message.
    Assert.StartsWith("jmap:", Assert.ThrowsAny<Exception>(() => JsonModule.jimdex(List("n", "x"), j)).Message);
  }

  [Fact]
  public void JIntGivesWholeNumbersOnly()
  {
    Assert.Equal(-42, JsonModule.jInt(Json.NewNumber("-42")).Value);
    // 1.5 is not whole and 3 is a string, so both give null; string text is not parsed as a
    // number.
    Assert.Null(JsonModule.jInt(Json.NewNumber("1.5")));
    Assert.Null(JsonModule.jInt(Json.NewString("3")));
  }

  [Fact]
  public void JsonValueGivesPlainValues()
  {
    // The later list member, a string, replaces the earlier array under the same key.
    var value = JsonModule.jsonValue(Write(
      ("list", Json.NewArray(List(Json.True, Json.False, Json.Null, Json.NewNumber("1.50"), Json.NewString("s")))),
      ("inner", Read(("f", Json.False))),
      ("list", Json.NewString("later"))));
    var dict = Assert.IsType<ConcurrentDictionary<string, object>>(value);
    Assert.Equal("later", dict["list"]);
    Assert.Equal(false, Assert.IsType<ConcurrentDictionary<string, object>>(dict["inner"])["f"]);
    var list = JsonModule.jsonValue(Json.NewArray(List(Json.True, Json.False, Json.Null, Json.NewNumber("1.50"), Json.NewString("s"))));
    // Numbers come back as their text, 1.50 unchanged, and Null as null.
    Assert.Equal(new object[] { true, false, null, "1.50", "s" }, Assert.IsType<object[]>(list));
  }

  [Fact]
  public void StringEncodersKeepOrderAndKeys()
  {
    var array = Encode.arrayWith(encodeString).Invoke(new[] { "b", "a" });
    Assert.Equal(new[] { "b", "a" }, ListModule.Map(FSharpFunc<Json, string>.FromConverter(JsonModule.jstr), JsonModule.jlist(array)));

    var set = Encode.setWith(encodeString).Invoke(SetModule.OfArray(new[] { "b", "a", "b" }));
    // A set drops the repeated b and orders its items, so a comes before b.
    Assert.Equal(new[] { "a", "b" }, ListModule.Map(FSharpFunc<Json, string>.FromConverter(JsonModule.jstr), JsonModule.jlist(set)));

    var map = JsonModule.jmap(Encode.mapWith(encodeString).Invoke(MapModule.OfArray(new[] { Tuple.Create("k", "v"), Tuple.Create("j", "w") })));
    // Keys follow map order, j before k, not the order given.
    Assert.Equal(new[] { "j", "k" }, map.Keys);
    Assert.Equal("v", JsonModule.jstr(map["k"]));
  }
}
