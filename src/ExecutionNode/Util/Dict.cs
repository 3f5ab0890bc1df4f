/*
 * Provides F#-style filter, map and choose helpers over ConcurrentDictionary contents. Each
 * dictionary is read as a sequence of key/value tuples by toSeq, then passed through an FSharpFunc
 * or SeqModule.Choose. Where a dictionary is returned, conCurOfSeq builds it as a new one, and the
 * input dictionary is left unchanged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace ExecutionNode.Util
{
  public static partial class Dict
  {
    public static IEnumerable<Tuple<a, b>> toSeq<a, b>(IEnumerable<KeyValuePair<a, b>> d)
        => d.Select(_ => new Tuple<a, b>(_.Key, _.Value));

    /// <summary>
    /// The result is lazy, so the filter runs only when it is enumerated, against the dictionary's
    /// contents at that time.
    /// </summary>
    public static IEnumerable<a> choose<k, v, a>(FSharpFunc<Tuple<k, v>, FSharpOption<a>> filter, ConcurrentDictionary<k, v> d)
        => SeqModule.Choose(filter, toSeq(d));

    public static ConcurrentDictionary<k, v> filter<k, v>(FSharpFunc<Tuple<k, v>, bool> filter, ConcurrentDictionary<k, v> d)
        => conCurOfSeq(toSeq(d).Where(_ => filter.Invoke(_)));

    public static ConcurrentDictionary<k, a> filterKey<k, a>(FSharpFunc<k, bool> filter, ConcurrentDictionary<k, a> d)
        => conCurOfSeq(toSeq(d).Where(_ => filter.Invoke(_.Item1)));

    public static ConcurrentDictionary<a, k> filterValue<k, a>(FSharpFunc<k, bool> filter, ConcurrentDictionary<a, k> d)
        => conCurOfSeq(toSeq(d).Where(_ => filter.Invoke(_.Item2)));

    public static IEnumerable<a> map<k, v, a>(FSharpFunc<Tuple<k, v>, a> mapper, ConcurrentDictionary<k, v> d)
        => toSeq(d).Select(_ => mapper.Invoke(_));

    /// <summary>
    /// If the mapper gives the same key for two entries, only one survives, and which one depends
    /// on enumeration order.
    /// </summary>
    public static ConcurrentDictionary<j, u> map2Dict<k, v, j, u>(FSharpFunc<Tuple<k, v>, Tuple<j, u>> mapper, ConcurrentDictionary<k, v> d)
        => conCurOfSeq(toSeq(d).Select(_ => mapper.Invoke(_)));

    public static ConcurrentDictionary<a, u> mapValue<v, u, a>(FSharpFunc<v, u> mapper, ConcurrentDictionary<a, v> d)
        => conCurOfSeq(toSeq(d).Select(_ => new Tuple<a, u>(_.Item1, mapper.Invoke(_.Item2))));

    /// <summary>
    /// A key that repeats in s keeps the last value given for it.
    /// </summary>
    public static ConcurrentDictionary<k, v> conCurOfSeq<k, v>(IEnumerable<Tuple<k, v>> s)
    {
      var d = new ConcurrentDictionary<k, v>();
      foreach (var _ in s)
        d[_.Item1] = _.Item2;
      return d;
    }

    public static ConcurrentDictionary<j, u> choose2Dict<k, v, j, u>(FSharpFunc<Tuple<k, v>, FSharpOption<Tuple<j, u>>> filter, ConcurrentDictionary<k, v> d)
        => conCurOfSeq(SeqModule.Choose(filter, toSeq(d)));
  }
}
