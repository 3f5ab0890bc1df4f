// The library's one short example: it builds Json values, reads them back with the JsonModule
// readers, encodes a map, prints a failure and runs a Dict helper, printing what comes back.
using System;
using System.Collections.Concurrent;
using System.Linq;
using Chiron;
using ExecutionNode.Util;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

// A ReadObject holds an F# map, and numbers are carried as their text, so "7" stays a string here.
var version = Json.NewObject(JsonObject.NewReadObject(MapModule.OfList(ListModule.OfSeq(new[] { Tuple.Create("major", Json.NewNumber("7")) }))));
var tags = Json.NewArray(ListModule.OfSeq(new[] { Json.NewString("json"), Json.NewString("fsharp") }));
// A WriteObject keeps its members as an ordered list.
var package = Json.NewObject(JsonObject.NewWriteObject(ListModule.OfSeq(new[]
{
  Tuple.Create("name", Json.NewString("chiron")),
  Tuple.Create("version", version),
  Tuple.Create("tags", tags),
  Tuple.Create("stable", Json.False),
})));

Console.WriteLine($"name: {JsonModule.jstr(JsonModule.jimdex(ListModule.OfSeq(new[] { "name" }), package))}");
// jInt gives null for a number that isn't whole, so .Value only works because "7" is an integer.
Console.WriteLine($"version.major: {JsonModule.jInt(JsonModule.jimdex(ListModule.OfSeq(new[] { "version", "major" }), package)).Value}");
Console.WriteLine($"tags: {string.Join(", ", JsonModule.jlist(tags).Select(JsonModule.jstr))}");

// jsonValue turns an object into this dictionary and an array into object[].
var plain = (ConcurrentDictionary<string, object>) JsonModule.jsonValue(package);
// The keys are sorted because ConcurrentDictionary has no fixed enumeration order.
foreach (var (key, value) in plain.OrderBy(kv => kv.Key))
  Console.WriteLine($"jsonValue {key}: {(value is object[] items ? "[" + string.Join(", ", items) + "]" : value is ConcurrentDictionary<string, object> inner ? "{" + string.Join(", ", inner) + "}" : value)}");

var encodeString = FSharpFunc<string, Json>.FromConverter(Json.NewString);
var authors = MapModule.OfList(ListModule.OfSeq(new[] { Tuple.Create("lead", "ada"), Tuple.Create("docs", "grace") }));
foreach (var member in JsonModule.jmap(Json.NewObject(JsonObjectModule.ofMapWith(encodeString, authors))))
  Console.WriteLine($"encoded {member.Key}: {JsonModule.jstr(member.Value)}");

var failure = JsonFailure.NewTagged(JsonFailureTag.NewPropertyTag("version"), JsonFailure.NewSingleFailure(JsonFailureReason.NewTypeMismatch(JsonMemberType.Object, JsonMemberType.String)));
Console.WriteLine($"failure: {failure}");

// Only "name" is left: version is a dictionary, tags an object[] and stable a bool.
var strings = Dict.filterValue(FSharpFunc<object, bool>.FromConverter(value => value is string), plain);
Console.WriteLine($"filterValue (strings only): {string.Join(", ", strings)}");

try
{
  // jstr throws on any other kind, and the message names jstr and prints the value.
  JsonModule.jstr(Json.NewNumber("7"));
}
catch (Exception e)
{
  Console.WriteLine($"jstr on a number: {e.Message}");
}
