/*
 * Defines a closed set of three immutable tag values for JSON failures: a named property, a
 * numeric index, or a numeric choice. Callers build them only through the NewPropertyTag,
 * NewIndexTag and NewChoiceTag factories, because the base constructor and each case constructor
 * are internal. Equality, hashing and ordering all dispatch the same way: first on the case number
 * from Tag, then on that case's single payload. The three debug-view classes and the formatting
 * helpers affect only how a tag is displayed.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

namespace Chiron
{
    /// <summary>
    /// Structured as an F# union whose cases are the nested PropertyTag, IndexTag and ChoiceTag
    /// subclasses; the abstract base holds no data of its own.
    /// </summary>
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public abstract class JsonFailureTag : IEquatable<JsonFailureTag>, IStructuralEquatable, IComparable<JsonFailureTag>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Internal, so outside code cannot add new cases; the Tag numbering and the casts in the
        /// comparison methods depend on there being only the three nested subclasses.
        /// </summary>
        [DebuggerNonUserCode]
        internal JsonFailureTag()
        {
        }

        /// <summary>
        /// Stores the name as given, null included; PropertyTag's own constructor does no checks,
        /// and the comparison methods treat a null name as a normal value.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static JsonFailureTag NewPropertyTag(string _propertyName)
        {
            return new JsonFailureTag.PropertyTag(_propertyName);
        }

        /// <summary>
        /// The index is unsigned, so a negative position cannot be stored in this case.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static JsonFailureTag NewIndexTag(uint _index)
        {
            return new JsonFailureTag.IndexTag(_index);
        }

        /// <summary>
        /// Built the same way as NewIndexTag, but it yields a ChoiceTag, so the same number gives a
        /// tag of a different case that never equals an IndexTag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static JsonFailureTag NewChoiceTag(uint _choice)
        {
            return new JsonFailureTag.ChoiceTag(_choice);
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsPropertyTag
        {
            [DebuggerNonUserCode]
            get
            {
                return this is JsonFailureTag.PropertyTag;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsIndexTag
        {
            [DebuggerNonUserCode]
            get
            {
                return this is JsonFailureTag.IndexTag;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsChoiceTag
        {
            [DebuggerNonUserCode]
            get
            {
                return this is JsonFailureTag.ChoiceTag;
            }
        }

        /// <summary>
        /// Case number used by CompareTo and Equals to reject mismatched cases before any payload
        /// is read.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get
            {
                // Anything that is neither a ChoiceTag nor an IndexTag gets 0, which is
                // PropertyTag's number.
                return this is JsonFailureTag.ChoiceTag ? 2 : this is JsonFailureTag.IndexTag ? 1 : 0;
            }
        }

        /// <summary>
        /// Supplies the text shown by the DebuggerDisplay attributes on the base class and on each
        /// case, formatted with F# structured printing.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators
                .PrintFormatToString<FSharpFunc<JsonFailureTag, string>>(
                    new PrintfFormat<FSharpFunc<JsonFailureTag, string>,
                        Unit,
                        string,
                        string,
                        string>(
                        "%+0.8A"))
                .Invoke(this);
        }

        /// <summary>
        /// Formats the tag with F# "%+A" structured printing, so the text shows the case name and
        /// its payload.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators
                .PrintFormatToString<FSharpFunc<JsonFailureTag, string>>(
                    new PrintfFormat<FSharpFunc<JsonFailureTag, string>,
                        Unit,
                        string,
                        string,
                        JsonFailureTag>(
                        "%+A"))
                .Invoke(this);
        }

        /// <summary>
        /// Returns a negative, zero or positive value; the payload is read only once both tags are
        /// known to be the same case.
        /// </summary>
        [DebuggerNonUserCode]
        public int CompareTo(JsonFailureTag obj)
        {
            if (this == null)
            {
                return obj == null ? 0 : -1;
            }

            if (obj == null)
            {
                return 1;
            }

            // Tags order first by case, whatever their payloads: every PropertyTag sorts before
            // every IndexTag, and every IndexTag before every ChoiceTag, as Tag
            // numbers them.
            int num1 = Tag;
            int num2 = obj.Tag;
            if (num1 != num2)
            {
                return num1 - num2;
            }

            if (!(this is JsonFailureTag.PropertyTag))
            {
                if (this is JsonFailureTag.IndexTag)
                {
                    uint num3 = ((JsonFailureTag.IndexTag) this)._index;
                    uint num4 = ((JsonFailureTag.IndexTag) obj)._index;
                    // Gives -1, 0 or 1 without subtracting the unsigned values, which could wrap;
                    // for example 3 against 7 gives 0 - 1 = -1.
                    return (num3 > num4 ? 1 : 0) - (num3 < num4 ? 1 : 0);
                }

                if (this is JsonFailureTag.ChoiceTag)
                {
                    uint num5 = ((JsonFailureTag.ChoiceTag) this)._choice;
                    uint num6 = ((JsonFailureTag.ChoiceTag) obj)._choice;
                    return (num5 > num6 ? 1 : 0) - (num5 < num6 ? 1 : 0);
                }
            }

            // Reached only for two PropertyTags; ordinal comparison orders names by their UTF-16
            // code units and ignores culture, and a null name sorts before any string.
            return string.CompareOrdinal(((JsonFailureTag.PropertyTag) this)._propertyName,
                ((JsonFailureTag.PropertyTag) obj)._propertyName);
        }

        /// <summary>
        /// The cast throws InvalidCastException when obj is a non-null value of another type; a
        /// null obj is cast without error and sorts after this tag.
        /// </summary>
        [DebuggerNonUserCode]
        public int CompareTo(object obj)
        {
            return this.CompareTo((JsonFailureTag) obj);
        }

        /// <summary>
        /// Uses the same ordering as CompareTo(JsonFailureTag); the supplied comparer is never
        /// consulted, since every payload is compared directly.
        /// </summary>
        [DebuggerNonUserCode]
        public int CompareTo(object obj, IComparer comp)
        {
            JsonFailureTag jsonFailureTag = (JsonFailureTag) obj;
            if (this == null)
            {
                return jsonFailureTag == null ? 0 : -1;
            }

            if (jsonFailureTag == null)
            {
                return 1;
            }

            int num1 = Tag;
            int num2 = jsonFailureTag.Tag;
            if (num1 != num2)
            {
                return num1 - num2;
            }

            if (!(this is JsonFailureTag.PropertyTag))
            {
                if (this is JsonFailureTag.IndexTag)
                {
                    uint num3 = ((JsonFailureTag.IndexTag) this)._index;
                    uint num4 = ((JsonFailureTag.IndexTag) jsonFailureTag)._index;
                    return (num3 > num4 ? 1 : 0) - (num3 < num4 ? 1 : 0);
                }

                if (this is JsonFailureTag.ChoiceTag)
                {
                    uint num5 = ((JsonFailureTag.ChoiceTag) this)._choice;
                    uint num6 = ((JsonFailureTag.ChoiceTag) jsonFailureTag)._choice;
                    return (num5 > num6 ? 1 : 0) - (num5 < num6 ? 1 : 0);
                }
            }

            return string.CompareOrdinal(((JsonFailureTag.PropertyTag) this)._propertyName,
                ((JsonFailureTag.PropertyTag) jsonFailureTag)._propertyName);
        }

        /// <summary>
        /// Mixes a fixed constant with the payload and a per-case offset from (n &lt;&lt; 6) + (n
        /// &gt;&gt; 2), where n is the case number; the comparer argument is not used.
        /// </summary>
        [DebuggerNonUserCode]
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this == null)
            {
                return 0;
            }

            if (!(this is JsonFailureTag.PropertyTag))
            {
                if (this is JsonFailureTag.IndexTag)
                {
                    JsonFailureTag.IndexTag indexTag = (JsonFailureTag.IndexTag) this;
                    int num3 = 1;
                    // With n = 1 the offset is 64, so IndexTag(5) hashes to -1640531527 + 5 + 64 =
                    // -1640531458; indexes above int.MaxValue wrap to negative ints in the cast.
                    return -1640531527 + ((int) indexTag._index + ((num3 << 6) + (num3 >> 2)));
                }

                if (this is JsonFailureTag.ChoiceTag)
                {
                    JsonFailureTag.ChoiceTag choiceTag = (JsonFailureTag.ChoiceTag) this;
                    int num2 = 2;
                    // With n = 2 the offset is 128 + 0 = 128, so ChoiceTag(0) hashes the same as
                    // IndexTag(64); Equals still tells them apart by case.
                    return -1640531527 + ((int) choiceTag._choice + ((num2 << 6) + (num2 >> 2)));
                }
            }

            int num = 0;
            string propertyName = ((JsonFailureTag.PropertyTag) this)._propertyName;
            // A null property name contributes 0, so it hashes the same as any name whose string
            // hash is 0.
            int hashCode = propertyName != null ? propertyName.GetHashCode() : 0;
            return -1640531527 + (hashCode + ((num << 6) + (num >> 2)));
        }

        /// <summary>
        /// Sealed so that no case can change the hash and break agreement with the sealed
        /// Equals(object).
        /// </summary>
        [DebuggerNonUserCode]
        public sealed override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// The comparer is ignored; a non-JsonFailureTag or null obj gives false before any case
        /// check.
        /// </summary>
        [DebuggerNonUserCode]
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null)
            {
                return obj == null;
            }

            // A soft cast, so a wrong type gives false here instead of throwing as
            // CompareTo(object) does.
            JsonFailureTag jsonFailureTag = obj as JsonFailureTag;
            if (jsonFailureTag == null)
            {
                return false;
            }

            int num1 = Tag;
            int num2 = jsonFailureTag.Tag;
            if (num1 != num2)
            {
                return false;
            }

            if (!(this is JsonFailureTag.PropertyTag))
            {
                if (this is JsonFailureTag.IndexTag)
                {
                    return ((JsonFailureTag.IndexTag) this)._index == ((JsonFailureTag.IndexTag) jsonFailureTag)._index;
                }

                if (this is JsonFailureTag.ChoiceTag)
                {
                    return ((JsonFailureTag.ChoiceTag) this)._choice ==
                           ((JsonFailureTag.ChoiceTag) jsonFailureTag)._choice;
                }
            }

            // The static string.Equals does an ordinal, case-sensitive match and treats two null
            // names as equal.
            return string.Equals(((JsonFailureTag.PropertyTag) this)._propertyName,
                ((JsonFailureTag.PropertyTag) jsonFailureTag)._propertyName);
        }

        /// <summary>
        /// Checks the same things as Equals(object, IEqualityComparer), in the same order, so both
        /// overloads agree for any pair of tags.
        /// </summary>
        [DebuggerNonUserCode]
        public bool Equals(JsonFailureTag obj)
        {
            if (this == null)
            {
                return obj == null;
            }

            if (obj == null)
            {
                return false;
            }

            int num1 = Tag;
            int num2 = obj.Tag;
            if (num1 != num2)
            {
                return false;
            }

            if (!(this is JsonFailureTag.PropertyTag))
            {
                if (this is JsonFailureTag.IndexTag)
                {
                    return ((JsonFailureTag.IndexTag) this)._index == ((JsonFailureTag.IndexTag) obj)._index;
                }

                if (this is JsonFailureTag.ChoiceTag)
                {
                    return ((JsonFailureTag.ChoiceTag) this)._choice == ((JsonFailureTag.ChoiceTag) obj)._choice;
                }
            }

            return string.Equals(((JsonFailureTag.PropertyTag) this)._propertyName,
                ((JsonFailureTag.PropertyTag) obj)._propertyName);
        }

        /// <summary>
        /// Forwards to the typed overload; any obj that is not a JsonFailureTag, null included,
        /// yields false.
        /// </summary>
        [DebuggerNonUserCode]
        public sealed override bool Equals(object obj)
        {
            JsonFailureTag jsonFailureTag = obj as JsonFailureTag;
            if (jsonFailureTag != null)
            {
                return this.Equals(jsonFailureTag);
            }

            return false;
        }

        /// <summary>
        /// Case 0; its debugger proxy shows only propertyName.
        /// </summary>
        [SpecialName]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [DebuggerTypeProxy(typeof(JsonFailureTag.PropertyTagDebugView))]
        [Serializable]
        public class PropertyTag : JsonFailureTag
        {
            /// <summary>
            /// Assigned once in the constructor and read directly by the base class's comparison
            /// and hashing code; the public propertyName getter returns it.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _propertyName;

            [DebuggerNonUserCode]
            internal PropertyTag(string _propertyName)
            {
                this._propertyName = _propertyName;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            [DebuggerNonUserCode]
            public string propertyName
            {
                [DebuggerNonUserCode] get { return _propertyName; }
            }
        }

        /// <summary>
        /// Case 1; equality, ordering and hashing use only _index.
        /// </summary>
        [SpecialName]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [DebuggerTypeProxy(typeof(JsonFailureTag.IndexTagDebugView))]
        [Serializable]
        public class IndexTag : JsonFailureTag
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly uint _index;

            [DebuggerNonUserCode]
            internal IndexTag(uint _index)
            {
                this._index = _index;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            [DebuggerNonUserCode]
            public uint index
            {
                [DebuggerNonUserCode] get { return _index; }
            }
        }

        /// <summary>
        /// Case 2; compared and hashed through _choice only, after the case number has matched.
        /// </summary>
        [SpecialName]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [DebuggerTypeProxy(typeof(JsonFailureTag.ChoiceTagDebugView))]
        [Serializable]
        public class ChoiceTag : JsonFailureTag
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly uint _choice;

            [DebuggerNonUserCode]
            internal ChoiceTag(uint _choice)
            {
                this._choice = _choice;
            }

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            [DebuggerNonUserCode]
            public uint choice
            {
                [DebuggerNonUserCode] get { return _choice; }
            }
        }

        /// <summary>
        /// Debugger proxy named by PropertyTag's DebuggerTypeProxy attribute; it exposes the stored
        /// name, and IndexTagDebugView and ChoiceTagDebugView below do the same for their cases'
        /// numbers.
        /// </summary>
        [SpecialName]
        internal class PropertyTagDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal JsonFailureTag.PropertyTag _obj;

            [DebuggerNonUserCode]
            public PropertyTagDebugView(JsonFailureTag.PropertyTag obj)
            {
                this._obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            [DebuggerNonUserCode]
            public string propertyName
            {
                [DebuggerNonUserCode] get { return this._obj._propertyName; }
            }
        }

        [SpecialName]
        internal class IndexTagDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal JsonFailureTag.IndexTag _obj;

            [DebuggerNonUserCode]
            public IndexTagDebugView(JsonFailureTag.IndexTag obj)
            {
                this._obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            [DebuggerNonUserCode]
            public uint index
            {
                [DebuggerNonUserCode] get { return this._obj._index; }
            }
        }

        [SpecialName]
        internal class ChoiceTagDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal JsonFailureTag.ChoiceTag _obj;

            [DebuggerNonUserCode]
            public ChoiceTagDebugView(JsonFailureTag.ChoiceTag obj)
            {
                this._obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            [DebuggerNonUserCode]
            public uint choice
            {
                [DebuggerNonUserCode] get { return this._obj._choice; }
            }
        }
    }
}
