/*
 * Models a choice between two error-handling modes, stopping at the first error or continuing past
 * errors, as a sealed type whose two shared instances sit in static fields. Each instance carries
 * an integer tag, 0 or 1, and every equality, hash and ordering member reads only that tag, so two
 * policies match whenever their tags match. Both the debugger display and ToString go through F#
 * structured printing.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;

namespace Chiron;

[Serializable]
[DebuggerDisplay("{__DebugDisplay(),nq}")]
[CompilationMapping(SourceConstructFlags.SumType)]
public sealed class ChironErrorPolicy : IEquatable<ChironErrorPolicy>, IStructuralEquatable, IComparable<ChironErrorPolicy>, IComparable, IStructuralComparable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal readonly int _tag;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal static readonly ChironErrorPolicy _unique_StopOnFirstError = new ChironErrorPolicy(0);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal static readonly ChironErrorPolicy _unique_ContinueOnError = new ChironErrorPolicy(1);

  [DebuggerNonUserCode]
  internal ChironErrorPolicy(int _tag)
  {
    this._tag = _tag;
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [DebuggerNonUserCode]
  public static ChironErrorPolicy StopOnFirstError
  {
    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    get => _unique_StopOnFirstError;
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [DebuggerNonUserCode]
  public bool IsStopOnFirstError => Tag == 0;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [DebuggerNonUserCode]
  public static ChironErrorPolicy ContinueOnError
  {
    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    get => _unique_ContinueOnError;
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [DebuggerNonUserCode]
  public bool IsContinueOnError => Tag == 1;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [DebuggerNonUserCode]
  public int Tag => _tag;

  [SpecialName]
  [DebuggerNonUserCode]
  internal object __DebugDisplay()
  {
    return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ChironErrorPolicy, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
  }

  public override string ToString()
  {
    return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ChironErrorPolicy, string>, Unit, string, string, ChironErrorPolicy>("%+A")).Invoke(this);
  }

  [DebuggerNonUserCode]
  public int CompareTo(ChironErrorPolicy obj)
  {
    if (this != null)
    {
      if (obj != null)
      {
        if (_tag == obj._tag)
          return 0;
        else
          return _tag - obj._tag;
      }
      else
        return 1;
    }
    else if (obj != null)
      return -1;
    else
      return 0;
  }

  [DebuggerNonUserCode]
  public int CompareTo(object obj)
  {
    // For a non-null argument of another type the cast throws InvalidCastException. A null
    // argument casts to null and compares as 1.
    return CompareTo((ChironErrorPolicy) obj);
  }

  [DebuggerNonUserCode]
  public int CompareTo(object obj, IComparer comp)
  {
    // The comparer is never consulted, so the result is the same tag difference as in the typed
    // overload.
    ChironErrorPolicy thatObj = (ChironErrorPolicy) obj;
    if (this != null)
    {
      if (thatObj != null)
      {
        if (_tag == thatObj._tag)
          return 0;
        else
          return _tag - thatObj._tag;
      }
      else
        return 1;
    }
    else if (thatObj != null)
      return -1;
    else
      return 0;
  }

  [DebuggerNonUserCode]
  public int GetHashCode(IEqualityComparer comp)
  {
    // The hash is the tag itself, 0 or 1, which is consistent with the tag-only equality. The
    // comparer is unused.
    if (this != null)
      return _tag;
    else
      return 0;
  }

  [DebuggerNonUserCode]
  public sealed override int GetHashCode()
  {
    return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
  }

  [DebuggerNonUserCode]
  public bool Equals(object obj, IEqualityComparer comp)
  {
    if (this != null)
    {
      // An argument of any other type, including null, is unequal.
      if (obj is ChironErrorPolicy that)
      {
        return _tag == that._tag;
      }
      else
        return false;
    }
    else
      return obj == null;
  }

  [DebuggerNonUserCode]
  public bool Equals(ChironErrorPolicy obj)
  {
    if (this != null)
    {
      if (obj != null)
      {
        return _tag == obj._tag;
      }
      else
        return false;
    }
    else
      return obj == null;
  }

  [DebuggerNonUserCode]
  public sealed override bool Equals(object obj)
  {
    // Routes through the typed overload, so a null argument gives false.
    if (obj is ChironErrorPolicy that)
      return Equals(that);
    return false;
  }
}
