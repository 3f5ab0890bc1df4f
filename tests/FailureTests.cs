/*
 * Checks that failure trees, tags, member kinds and the error policy compare structurally: equal
 * trees hash alike, case and side order matter, tags order by case and then by payload, and
 * ToString prints the whole nested tree.
 */
using System;
using System.Text.RegularExpressions;
using Chiron;
using Microsoft.FSharp.Collections;
using Xunit;

public class FailureTests
{
  /// <summary>
  /// Only the outer property name and the innermost actual kind vary, so each test can change one
  /// leaf and see whether equality reaches it.
  /// </summary>
  static JsonFailure Tree(string property, JsonMemberType actual) =>
    JsonFailure.NewPairedFailures(
      JsonFailure.NewTagged(JsonFailureTag.NewPropertyTag(property), JsonFailure.NewSingleFailure(JsonFailureReason.NewPropertyNotFound("id"))),
      JsonFailure.NewMultipleFailures(JsonTests.List(
        JsonFailure.NewTagged(JsonFailureTag.NewIndexTag(2), JsonFailure.NewSingleFailure(JsonFailureReason.NewTypeMismatch(JsonMemberType.Number, actual))))));

  [Fact]
  public void EqualFailureTreesAreEqualAndHashAlike()
  {
    Assert.Equal(Tree("a", JsonMemberType.String), Tree("a", JsonMemberType.String));
    Assert.Equal(Tree("a", JsonMemberType.String).GetHashCode(), Tree("a", JsonMemberType.String).GetHashCode());
    Assert.NotEqual(Tree("b", JsonMemberType.String), Tree("a", JsonMemberType.String));
    // These trees differ only in the deepest reason, so equality has to descend through every
    // level to tell them apart.
    Assert.NotEqual(Tree("a", JsonMemberType.Null), Tree("a", JsonMemberType.String));
    Assert.False(Tree("a", JsonMemberType.String).Equals(null));
  }

  [Fact]
  public void SwappedSidesAndCasesAreUnequal()
  {
    var left = JsonFailure.NewSingleFailure(JsonFailureReason.NewPropertyNotFound("x"));
    var right = JsonFailure.NewMultipleFailures(FSharpList<JsonFailure>.Empty);
    // The same two parts in swapped positions make unequal pairs.
    Assert.NotEqual(JsonFailure.NewPairedFailures(left, right), JsonFailure.NewPairedFailures(right, left));
    Assert.NotEqual(JsonFailureReason.NewTypeMismatch(JsonMemberType.Array, JsonMemberType.Bool), JsonFailureReason.NewTypeMismatch(JsonMemberType.Bool, JsonMemberType.Array));
    // Different cases are unequal even when the argument is passed as object, because Tag is
    // compared first.
    Assert.NotEqual(JsonFailureReason.NewPropertyNotFound("x"), (object) JsonFailureReason.NewTypeMismatch(JsonMemberType.Array, JsonMemberType.Bool));
  }

  [Fact]
  public void FailureToStringPrintsTheWholeTree()
  {
    // The printer breaks long lines where it likes, so white space is folded before comparing.
    Assert.Equal(
      "PairedFailures (Tagged (PropertyTag \"a\", SingleFailure (PropertyNotFound \"id\")), MultipleFailures [Tagged (IndexTag 2u, SingleFailure (TypeMismatch (Number, String)))])",
      Regex.Replace(Tree("a", JsonMemberType.String).ToString(), @"\s+", " "));
  }

  [Fact]
  public void TagsOrderByCaseThenPayload()
  {
    // Case order decides first, PropertyTag before IndexTag before ChoiceTag, whatever the
    // payload.
    Assert.True(JsonFailureTag.NewPropertyTag("zzz").CompareTo(JsonFailureTag.NewIndexTag(0)) < 0);
    Assert.True(JsonFailureTag.NewIndexTag(99).CompareTo(JsonFailureTag.NewChoiceTag(0)) < 0);
    // Names compare ordinally: Z (90) sorts before a (97).
    Assert.True(JsonFailureTag.NewPropertyTag("Zeta").CompareTo(JsonFailureTag.NewPropertyTag("alpha")) < 0);
    Assert.True(JsonFailureTag.NewIndexTag(3).CompareTo(JsonFailureTag.NewIndexTag(5)) < 0);
    Assert.True(JsonFailureTag.NewChoiceTag(5).CompareTo((object) JsonFailureTag.NewChoiceTag(3)) > 0);
    Assert.NotEqual(JsonFailureTag.NewIndexTag(5), JsonFailureTag.NewChoiceTag(5));
    // The u suffix shows that the choice number is printed as an unsigned integer.
    Assert.Equal("ChoiceTag 5u", JsonFailureTag.NewChoiceTag(5).ToString());
  }

  [Fact]
  public void MemberTypeAndPolicyGoByTag()
  {
    // Object sorts before Null by case order, and the object overloads agree with the typed ones.
    Assert.True(JsonMemberType.Object.CompareTo(JsonMemberType.Null) < 0);
    Assert.True(JsonMemberType.Number.Equals((object) JsonMemberType.Number));
    Assert.NotEqual(JsonMemberType.Number.GetHashCode(), JsonMemberType.Bool.GetHashCode());
    Assert.Equal("Number", JsonMemberType.Number.ToString());
    // Comparing against another type throws InvalidCastException instead of returning an order.
    Assert.Throws<InvalidCastException>(() => JsonMemberType.Array.CompareTo((object) ChironErrorPolicy.StopOnFirstError));

    Assert.True(ChironErrorPolicy.StopOnFirstError.CompareTo(ChironErrorPolicy.ContinueOnError) < 0);
    Assert.NotEqual(ChironErrorPolicy.StopOnFirstError, ChironErrorPolicy.ContinueOnError);
    Assert.Equal("StopOnFirstError", ChironErrorPolicy.StopOnFirstError.ToString());
    Assert.Equal("ContinueOnError", ChironErrorPolicy.ContinueOnError.ToString());
    Assert.Throws<InvalidCastException>(() => ChironErrorPolicy.ContinueOnError.CompareTo((object) JsonMemberType.Array));
  }
}
