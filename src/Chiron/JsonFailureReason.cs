/*
 * Models the two ways a JSON read can fail as a closed sum: factory methods build the
 * PropertyNotFound or TypeMismatch case, Tag reports which one an instance is, and the equality
 * and hashing members compare by case and then by payload. Equals checks Tag before casting, so
 * its casts only meet the matching case, and the hash folds each payload into a running value with
 * one fixed constant.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;

namespace Chiron
{
    /// <summary>
    /// Says why a JSON read failed: 0 PropertyNotFound names the property that is missing, and 1
    /// TypeMismatch gives the kind that was expected and the kind that was found.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    public abstract class JsonFailureReason : IEquatable<JsonFailureReason>, IStructuralEquatable
    {
        /// <summary>
        /// With an internal constructor, code outside this assembly can't add cases, so instances
        /// come from the two factory methods.
        /// </summary>
        [DebuggerNonUserCode]
        internal JsonFailureReason()
        {
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static JsonFailureReason NewPropertyNotFound(string _propertyName)
        {
            return new JsonFailureReason.PropertyNotFound(_propertyName);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static JsonFailureReason NewTypeMismatch(JsonMemberType _expected, JsonMemberType _actual)
        {
            return new JsonFailureReason.TypeMismatch(_expected, _actual);
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get
            {
                // Anything that is not a TypeMismatch reports 0, the PropertyNotFound case.
                return this is JsonFailureReason.TypeMismatch ? 1 : 0;
            }
        }

        public override string ToString()
        {
            // F# structured formatting puts the case name and its values in the text.
            return ExtraTopLevelOperators
                .PrintFormatToString<FSharpFunc<JsonFailureReason, string>>(
                    new PrintfFormat<FSharpFunc<JsonFailureReason, string>,
                        Unit,
                        string,
                        string,
                        JsonFailureReason>(
                        "%+A"))
                .Invoke(this);
        }

        /// <summary>
        /// The comparer reaches only the member kinds; the property name always uses
        /// string.GetHashCode.
        /// </summary>
        [DebuggerNonUserCode]
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this is JsonFailureReason.TypeMismatch)
            {
                JsonFailureReason.TypeMismatch typeMismatch = (JsonFailureReason.TypeMismatch) this;
                // The running value starts at 1, the case number. For example, the first step adds
                // (1 << 6) + (1 >> 2) = 64 + 0 = 64 to the actual kind's hash before the constant.
                int num1 = 1;
                // The actual kind is hashed first and seeds the expected one, so swapping the two
                // changes the hash.
                num1 = -1640531527 + (typeMismatch._actual.GetHashCode(comp) + ((num1 << 6) + (num1 >> 2)));
                return -1640531527 + (typeMismatch._expected.GetHashCode(comp) + ((num1 << 6) + (num1 >> 2)));
            }

            string propertyName = ((JsonFailureReason.PropertyNotFound) this)._propertyName;
            // Case number 0 adds nothing, and a null name counts as 0.
            return -1640531527 + (propertyName != null ? propertyName.GetHashCode() : 0);
        }

        [DebuggerNonUserCode]
        public sealed override int GetHashCode()
        {
            // Hashing with the same generic comparer that Equals(object) uses keeps equal values
            // hashing alike.
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        [DebuggerNonUserCode]
        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Null, another type and another case are all unequal.
            JsonFailureReason jsonFailureReason = obj as JsonFailureReason;
            if (jsonFailureReason == null || this.Tag != jsonFailureReason.Tag)
            {
                return false;
            }

            if (this is JsonFailureReason.TypeMismatch)
            {
                JsonFailureReason.TypeMismatch typeMismatch = (JsonFailureReason.TypeMismatch) this;
                JsonFailureReason.TypeMismatch thatTypeMismatch = (JsonFailureReason.TypeMismatch) jsonFailureReason;
                // Fields are matched position by position, so TypeMismatch(Array, Bool) and
                // TypeMismatch(Bool, Array) are unequal.
                return typeMismatch._expected.Equals(thatTypeMismatch._expected, comp) &&
                       typeMismatch._actual.Equals(thatTypeMismatch._actual, comp);
            }

            // Names match ordinally, and two null names count as equal.
            return string.Equals(((JsonFailureReason.PropertyNotFound) this)._propertyName,
                ((JsonFailureReason.PropertyNotFound) jsonFailureReason)._propertyName);
        }

        [DebuggerNonUserCode]
        public bool Equals(JsonFailureReason obj)
        {
            // Both overloads route through the comparer form, so typed and untyped equality agree.
            return this.Equals(obj, LanguagePrimitives.GenericEqualityComparer);
        }

        [DebuggerNonUserCode]
        public sealed override bool Equals(object obj)
        {
            return this.Equals(obj, LanguagePrimitives.GenericEqualityComparer);
        }

        [SpecialName]
        [Serializable]
        public class PropertyNotFound : JsonFailureReason
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _propertyName;

            [DebuggerNonUserCode]
            internal PropertyNotFound(string _propertyName)
            {
                // The name is stored as given, null included; hashing and equality both accept
                // null.
                this._propertyName = _propertyName;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            [DebuggerNonUserCode]
            public string propertyName
            {
                [DebuggerNonUserCode] get { return _propertyName; }
            }
        }

        [SpecialName]
        [Serializable]
        public class TypeMismatch : JsonFailureReason
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly JsonMemberType _expected;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly JsonMemberType _actual;

            [DebuggerNonUserCode]
            internal TypeMismatch(JsonMemberType _expected, JsonMemberType _actual)
            {
                this._expected = _expected;
                // Expected and actual are kept in the order passed, and that order shows in
                // equality, hashing and printing.
                this._actual = _actual;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            [DebuggerNonUserCode]
            public JsonMemberType expected
            {
                [DebuggerNonUserCode] get { return _expected; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
            [DebuggerNonUserCode]
            public JsonMemberType actual
            {
                [DebuggerNonUserCode] get { return _actual; }
            }
        }
    }
}
