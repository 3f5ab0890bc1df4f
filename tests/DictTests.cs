/*
 * Tests the Dict helpers on a four-entry ConcurrentDictionary: filters and choose keep matching
 * pairs, the mappers that build a new dictionary let the last colliding pair win, and map stays
 * lazy.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using ExecutionNode.Util;
using Microsoft.FSharp.Core;
using Xunit;

public class DictTests
{
  /// <summary>
  /// Maps one to 1 through four to 4.
  /// </summary>
  static ConcurrentDictionary<string, int> Numbers() =>
    new ConcurrentDictionary<string, int>(new[] { "one", "two", "three", "four" }.Select((k, i) => new System.Collections.Generic.KeyValuePair<string, int>(k, i + 1)));

  /// <summary>
  /// Wraps a C# lambda as the F# function the helpers expect.
  /// </summary>
  static FSharpFunc<T, R> F<T, R>(Func<T, R> f) => FSharpFunc<T, R>.FromConverter(new Converter<T, R>(f));

  [Fact]
  public void FiltersKeepMatchingPairs()
  {
    var d = Numbers();
    // Keys are sorted before comparing because the dictionary gives no fixed enumeration order.
    Assert.Equal(new[] { "four", "two" }, Dict.filter(F<Tuple<string, int>, bool>(t => t.Item2 % 2 == 0), d).Keys.OrderBy(k => k));
    Assert.Equal(new[] { "three", "two" }, Dict.filterKey(F<string, bool>(k => k.StartsWith("t")), d).Keys.OrderBy(k => k));
    Assert.Equal(new[] { 3, 4 }, Dict.filterValue(F<int, bool>(v => v > 2), d).Values.OrderBy(v => v));
    Assert.Equal(new[] { "one" }, Dict.choose(F<Tuple<string, int>, FSharpOption<string>>(t => t.Item2 == 1 ? FSharpOption<string>.Some(t.Item1) : FSharpOption<string>.None), d));
  }

  [Fact]
  public void MappersKeepKeysAndLastValue()
  {
    var d = Numbers();
    var halves = Dict.mapValue(F<int, double>(v => v / 2.0), d);
    Assert.Equal(d.Keys.OrderBy(k => k), halves.Keys.OrderBy(k => k));
    Assert.Equal(1.5, halves["three"]);

    // Key lengths are 3, 3, 5 and 4, so one and two collide on 3, and the pair that comes last
    // from toSeq is the one expected to remain.
    var byLength = Dict.map2Dict(F<Tuple<string, int>, Tuple<int, string>>(t => Tuple.Create(t.Item1.Length, t.Item1)), d);
    var last = Dict.toSeq(d).Last(t => t.Item1.Length == 3).Item1;
    Assert.Equal(last, byLength[3]);

    // Every value above 1 maps to the key big, so three pairs collapse into one entry that holds
    // the last value.
    var chosen = Dict.choose2Dict(F<Tuple<string, int>, FSharpOption<Tuple<string, int>>>(t => t.Item2 > 1 ? Tuple.Create("big", t.Item2) : FSharpOption<Tuple<string, int>>.None), d);
    Assert.Equal(Dict.toSeq(d).Last(t => t.Item2 > 1).Item2, Assert.Single(chosen).Value);
  }

  [Fact]
  public void MapIsLazyAndRunsAgainOnEachEnumeration()
  {
    var calls = 0;
    var mapped = Dict.map(F<Tuple<string, int>, int>(t => { calls++; return t.Item2 * 10; }), Numbers());
    Assert.Equal(0, calls);
    Assert.Equal(new[] { 10, 20, 30, 40 }, mapped.OrderBy(v => v));
    Assert.Equal(100, mapped.Sum());
    // Four items enumerated twice, once by OrderBy and once by Sum, give 8 calls.
    Assert.Equal(8, calls);
  }
}
