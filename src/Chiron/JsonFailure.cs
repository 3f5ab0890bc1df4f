/*
 * Represents a failure as a tree. Its cases are a leaf holding a JsonFailureReason, a failure
 * wrapped with a JsonFailureTag, a left/right pair of failures, and an F# list of failures. The
 * abstract base stores an integer case number that each nested subclass fixes in its constructor
 * (0 Tagged, 1 SingleFailure, 2 PairedFailures, 3 MultipleFailures), and the static New* methods
 * build the values. Hashing and equality switch on that number, cast to the matching subclass and
 * recurse into its fields with the same IEqualityComparer, so both structure and field order
 * count. Debug type proxies expose each case's fields to the debugger.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Chiron;

[Serializable]
[DebuggerDisplay("{__DebugDisplay(),nq}")]
[CompilationMapping(SourceConstructFlags.SumType)]
public abstract partial class JsonFailure : IEquatable<JsonFailure>, IStructuralEquatable
{
  /// <summary>
  /// The subclass constructors set this case number. The Is* properties and the switches in hashing
  /// and equality rely on it matching the runtime subclass.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal readonly int _tag;
  
  [DebuggerNonUserCode]
  internal JsonFailure(int _tag)
  {
    this._tag = _tag;
  }
  
  [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
  public static JsonFailure NewTagged(JsonFailureTag _tag, JsonFailure _jFail) => new JsonFailure.Tagged(_tag, _jFail);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [DebuggerNonUserCode]
  public bool IsTagged => Tag == 0;

  [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
  public static JsonFailure NewSingleFailure(JsonFailureReason _jFail) => new JsonFailure.SingleFailure(_jFail);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [DebuggerNonUserCode]
  public bool IsSingleFailure => Tag == 1;

  [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
  public static JsonFailure NewPairedFailures(
    JsonFailure _leftFail,
    JsonFailure _rightFail)
  {
    // Left and right keep distinct positions. Hashing folds in the right side first and then the
    // left, so the order is part of the value.
    return new JsonFailure.PairedFailures(_leftFail, _rightFail);
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [DebuggerNonUserCode]
  public bool IsPairedFailures => Tag == 2;

  [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
  public static JsonFailure NewMultipleFailures(FSharpList<JsonFailure> _jFails) => new JsonFailure.MultipleFailures(_jFails);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [DebuggerNonUserCode]
  public bool IsMultipleFailures => Tag == 3;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [DebuggerNonUserCode]
  public int Tag => _tag;

  [SpecialName]
  [DebuggerNonUserCode]
  internal object __DebugDisplay()
  {
    // The debugger display and ToString both use F# "%A" structured formatting, with different
    // format specifiers.
    return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<JsonFailure, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
  }

  public override string ToString()
  {
    return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<JsonFailure, string>, Unit, string, string, JsonFailure>("%+A")).Invoke(this);
  }

  [DebuggerNonUserCode]
  public int GetHashCode(IEqualityComparer comp)
  {
    if (this != null)
    {
      int num1;
      // Each case seeds the accumulator with its case number, then folds in each field's hash as
      // constant + fieldHash + (acc << 6) + (acc >> 2). For a SingleFailure whose reason hashes to
      // h, that gives constant + h + 64 + 0.
      switch (Tag)
      {
        case 1:
          JsonFailure.SingleFailure singleFailure = (JsonFailure.SingleFailure) this;
          num1 = 1;
          num1 = ((-1640531527 + singleFailure._jFail.GetHashCode(comp)) + (num1 << 6)) + (num1 >> 2);
          break;
        case 2:
          JsonFailure.PairedFailures pairedFailures = (JsonFailure.PairedFailures) this;
          num1 = 2;
          // The right side is folded first, so seed 2 gives constant + hRight + 128 + 0. That
          // result seeds the fold of the left side, so swapping the two sides normally changes the
          // hash.
          int num2 = (-1640531527 + pairedFailures._rightFail.GetHashCode(comp)) + (num1 << 6) + (num1 >> 2);
          num1 = (-1640531527 + pairedFailures._leftFail.GetHashCode(comp)) + (num2 << 6) + (num2 >> 2);
          break;
        case 3:
          JsonFailure.MultipleFailures multipleFailures = (JsonFailure.MultipleFailures) this;
          num1 = 3;
          // The list's own structural hash, computed with the same comparer, stands in for all of
          // its elements.
          num1 = ((-1640531527 + multipleFailures._jFails.GetHashCode(comp)) + (num1 << 6)) + (num1 >> 2);
          break;
        // Reached by tag 0. The shown subclasses fix their tags, so only Tagged arrives here and
        // the cast succeeds.
        default:
          JsonFailure.Tagged tagged = (JsonFailure.Tagged) this;
          num1 = 0;
          // With seed 0 the first fold reduces to constant + hFail, and the tag's hash is then
          // folded on top.
          num1 = (-1640531527 + tagged._jFail.GetHashCode(comp)) + (num1 << 6) + (num1 >> 2);
          num1 = (-1640531527 + tagged._tag.GetHashCode(comp)) + (num1 << 6) + (num1 >> 2);
          break;
      }
      
      return num1;
    }
    return 0;
  }

  [DebuggerNonUserCode]
  public sealed override int GetHashCode()
  {
    // Uses F#'s generic equality comparer, so nested reasons, tags and lists hash the same way
    // they compare under Equals(JsonFailure).
    return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
  }

  [DebuggerNonUserCode]
  public sealed override bool Equals(object obj)
  {
    // An argument that is not a JsonFailure, including null, is unequal.
    if (obj is JsonFailure that)
      return Equals(that);
    return false;
  }

  [DebuggerNonUserCode]
  public bool Equals(JsonFailure obj)
  {
    // Delegates with the generic comparer. A null argument fails the type test in the overload
    // below and gives false.
    return Equals(obj, LanguagePrimitives.GenericEqualityComparer);
  }

  [DebuggerNonUserCode]
  public bool Equals(object obj, IEqualityComparer comp)
  {
    // Failures of different cases are never equal; within a case every field is compared, in the
    // same positions, so swapped sides of a PairedFailures are unequal, as their hashes are.
    if (!(obj is JsonFailure that) || Tag != that.Tag)
      return false;
    // Both sides carry the same tag here, so casting that to the same subclass as this succeeds.
    switch (Tag)
    {
      case 1:
        return ((JsonFailure.SingleFailure) this)._jFail.Equals(((JsonFailure.SingleFailure) that)._jFail, comp);
      case 2:
        JsonFailure.PairedFailures pairedFailures = (JsonFailure.PairedFailures) this;
        JsonFailure.PairedFailures thatPaired = (JsonFailure.PairedFailures) that;
        return pairedFailures._leftFail.Equals(thatPaired._leftFail, comp) && pairedFailures._rightFail.Equals(thatPaired._rightFail, comp);
      case 3:
        // The lists are compared by FSharpList's structural equality with the same comparer, which
        // matches elements by position.
        return ((JsonFailure.MultipleFailures) this)._jFails.Equals(((JsonFailure.MultipleFailures) that)._jFails, comp);
      default:
        JsonFailure.Tagged tagged = (JsonFailure.Tagged) this;
        JsonFailure.Tagged thatTagged = (JsonFailure.Tagged) that;
        // The tag is compared first, so a tag mismatch short-circuits before recursing into the
        // nested failure.
        return tagged._tag.Equals(thatTagged._tag, comp) && tagged._jFail.Equals(thatTagged._jFail, comp);
    }
  }
  
  [Serializable]
  [SpecialName]
  [DebuggerTypeProxy(typeof (JsonFailure_Tagged_DebugTypeProxy))]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  public class Tagged : JsonFailure
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly JsonFailureTag _tag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly JsonFailure _jFail;
    [DebuggerNonUserCode]
    internal Tagged(JsonFailureTag _tag, JsonFailure _jFail) : base(0)
    {
      this._tag = _tag;
      this._jFail = _jFail;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
    public JsonFailureTag tag
    {
      [DebuggerNonUserCode] get => _tag;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
    public JsonFailure jFail
    {
      [DebuggerNonUserCode] get => _jFail;
    }
  }

  [Serializable]
  [SpecialName]
  [DebuggerTypeProxy(typeof (JsonFailure_SingleFailure_DebugTypeProxy))]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  public class SingleFailure : JsonFailure
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly JsonFailureReason _jFail;
    [DebuggerNonUserCode]
    internal SingleFailure(JsonFailureReason _jFail) : base(1)
    {
      this._jFail = _jFail;
    }

    [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
    public JsonFailureReason jFail
    {
      [DebuggerNonUserCode] get => _jFail;
    }
  }

  [Serializable]
  [SpecialName]
  [DebuggerTypeProxy(typeof (JsonFailure_PairedFailures_DebugTypeProxy))]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  public class PairedFailures : JsonFailure
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly JsonFailure _leftFail;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly JsonFailure _rightFail;
    [DebuggerNonUserCode]
    internal PairedFailures(JsonFailure _leftFail, JsonFailure _rightFail) : base(2)
    {
      this._leftFail = _leftFail;
      this._rightFail = _rightFail;
    }

    [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
    public JsonFailure leftFail
    {
      [DebuggerNonUserCode] get => _leftFail;
    }

    [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
    public JsonFailure rightFail
    {
      [DebuggerNonUserCode] get => _rightFail;
    }
  }

  [Serializable]
  [SpecialName]
  [DebuggerTypeProxy(typeof (JsonFailure_MultipleFailures_DebugTypeProxy))]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  public class MultipleFailures : JsonFailure
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpList<JsonFailure> _jFails;
    [DebuggerNonUserCode]
    internal MultipleFailures(FSharpList<JsonFailure> _jFails) : base(3)
    {
      this._jFails = _jFails;
    }

    [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
    public FSharpList<JsonFailure> jFails
    {
      [DebuggerNonUserCode] get => _jFails;
    }
  }

  [SpecialName]
  internal class JsonFailure_Tagged_DebugTypeProxy
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal JsonFailure.Tagged _obj;
    [DebuggerNonUserCode]
    public JsonFailure_Tagged_DebugTypeProxy(JsonFailure.Tagged obj)
    {
      _obj = obj;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
    public JsonFailureTag tag
    {
      [DebuggerNonUserCode] get => _obj._tag;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
    public JsonFailure jFail
    {
      [DebuggerNonUserCode] get => _obj._jFail;
    }
  }

  [SpecialName]
  internal class JsonFailure_SingleFailure_DebugTypeProxy
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal JsonFailure.SingleFailure _obj;
    [DebuggerNonUserCode]
    public JsonFailure_SingleFailure_DebugTypeProxy(JsonFailure.SingleFailure obj)
    {
      _obj = obj;
    }

    [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
    public JsonFailureReason jFail
    {
      [DebuggerNonUserCode] get => _obj._jFail;
    }
  }

  [SpecialName]
  internal class JsonFailure_PairedFailures_DebugTypeProxy
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal JsonFailure.PairedFailures _obj;
    [DebuggerNonUserCode]
    public JsonFailure_PairedFailures_DebugTypeProxy(JsonFailure.PairedFailures obj)
    {
      _obj = obj;
    }

    [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
    public JsonFailure leftFail
    {
      [DebuggerNonUserCode] get => _obj._leftFail;
    }

    [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
    public JsonFailure rightFail
    {
      [DebuggerNonUserCode] get => _obj._rightFail;
    }
  }

  [SpecialName]
  internal class JsonFailure_MultipleFailures_DebugTypeProxy
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal JsonFailure.MultipleFailures _obj;
    [DebuggerNonUserCode]
    public JsonFailure_MultipleFailures_DebugTypeProxy(JsonFailure.MultipleFailures obj)
    {
      _obj = obj;
    }

    [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
    public FSharpList<JsonFailure> jFails
    {
      [DebuggerNonUserCode] get => _obj._jFails;
    }
  }
}
