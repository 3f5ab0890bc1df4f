/*
 * Represents which of six JSON value kinds a member holds (object, array, string, number, bool or
 * null) as an F# union whose cases carry no data. Each case is one shared instance, created once
 * in a static field and handed out by its static property. The Is* properties and Tag read the
 * integer tag stored at construction. Equality, hashing and ordering all rest on that tag alone,
 * so cases sort in declaration order from Object to Null. Text output goes through F# printf-style
 * %A formatting.
 */
using Microsoft.FSharp.Core;
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Chiron
{
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [CompilationMapping(SourceConstructFlags.SumType)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public sealed class JsonMemberType : IEquatable<JsonMemberType>, IComparable<JsonMemberType>, IComparable, IStructuralEquatable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly JsonMemberType _unique_Object = new JsonMemberType(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly JsonMemberType _unique_Array = new JsonMemberType(1);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly JsonMemberType _unique_String = new JsonMemberType(2);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly JsonMemberType _unique_Number = new JsonMemberType(3);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly JsonMemberType _unique_Bool = new JsonMemberType(4);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly JsonMemberType _unique_Null = new JsonMemberType(5);

        [DebuggerNonUserCode]
        internal JsonMemberType(int _tag)
        {
            this._tag = _tag;
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static JsonMemberType Object
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get
            {
                return _unique_Object;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsObject
        {
            [DebuggerNonUserCode]
            get
            {
                // The Is* tests match the tag numbers the static fields were built with, so Object
                // answers true here and false for the other five.
                return Tag == 0;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static JsonMemberType Array
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get
            {
                return _unique_Array;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsArray
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 1;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static JsonMemberType String
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            get
            {
                return _unique_String;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsString
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 2;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static JsonMemberType Number
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
            get
            {
                return _unique_Number;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsNumber
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 3;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static JsonMemberType Bool
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
            get
            {
                return _unique_Bool;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsBool
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 4;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static JsonMemberType Null
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
            get
            {
                return _unique_Null;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsNull
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 5;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get
            {
                return _tag;
            }
        }

        [DebuggerNonUserCode]
        [SpecialName]
        internal object __DebugDisplay()
        {
            // Backs the DebuggerDisplay attribute, formatting this value with F# structured
            // printing under the %+0.8A format.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<JsonMemberType, string>>(new PrintfFormat<FSharpFunc<JsonMemberType, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            // Uses the same F# structured printing as the debugger view, with the %+A format.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<JsonMemberType, string>>(new PrintfFormat<FSharpFunc<JsonMemberType, string>, Unit, string, string, JsonMemberType>("%+A")).Invoke(this);
        }

        [DebuggerNonUserCode]
        public int CompareTo(JsonMemberType obj)
        {
            // A null value sorts before any case: a null obj yields 1, and a null this against a
            // non-null obj yields -1.
            bool flag = this == null;
            bool flag2 = obj == null;
            if (flag != flag2)
            {
                if (!flag)
                {
                    return 1;
                }
                return -1;
            }
            {
                if (flag)
                {
                    return 0;
                }
                if (_tag != obj._tag)
                {
                    // Tag difference gives the order; for example String (2) against Bool (4)
                    // returns -2. With tags between 0 and 5 the subtraction cannot overflow.
                    return _tag - obj._tag;
                }
                return 0;
            }
        }

        [DebuggerNonUserCode]
        public int CompareTo(object obj)
        {
            // An argument of another type makes the cast throw InvalidCastException, while null
            // passes through and sorts first.
            return CompareTo((JsonMemberType)obj);
        }

        [DebuggerNonUserCode]
        public int CompareTo(object obj, IComparer comp)
        {
            // The comparer is not consulted; ordering is the same null-first, tag-difference rule
            // as the typed CompareTo.
            JsonMemberType jsonMemberType = (JsonMemberType)obj;
            bool flag = this == null;
            bool flag2 = jsonMemberType == null;
            if (flag != flag2)
            {
                if (!flag)
                {
                    return 1;
                }
                return -1;
            }
            {
                if (flag)
                {
                    return 0;
                }
                if (_tag != jsonMemberType._tag)
                {
                    return _tag - jsonMemberType._tag;
                }
                return 0;
            }
        }

        [DebuggerNonUserCode]
        public int GetHashCode(IEqualityComparer comp)
        {
            // The hash is the tag itself, so each case hashes to a distinct value from 0 to 5 and
            // the comparer is unused.
            return _tag;
        }

        [DebuggerNonUserCode]
        public sealed override int GetHashCode()
        {
            // Routes through the structural overload so both hashing paths give the same value,
            // which keeps them consistent with Equals comparing tags.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        [DebuggerNonUserCode]
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null)
            {
                return obj == null;
            }
            // An object of another type, or null, is never equal to a case.
            JsonMemberType jsonMemberType = obj as JsonMemberType;
            if (jsonMemberType != null)
            {
                return _tag == jsonMemberType._tag;
            }
            return false;
        }

        [DebuggerNonUserCode]
        public bool Equals(JsonMemberType obj)
        {
            if (this == null)
            {
                return obj == null;
            }
            // A null argument is unequal to any case; otherwise two values are equal exactly when
            // their tags match.
            if (obj != null)
            {
                return _tag == obj._tag;
            }
            return false;
        }

        [DebuggerNonUserCode]
        public sealed override bool Equals(object obj)
        {
            // Anything that is not a JsonMemberType, including null, returns false before the
            // typed Equals compares tags.
            JsonMemberType jsonMemberType = obj as JsonMemberType;
            if (jsonMemberType != null)
            {
                return Equals(jsonMemberType);
            }
            return false;
        }
    }
}
