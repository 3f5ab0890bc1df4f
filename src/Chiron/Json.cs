using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
namespace Chiron
{
  public static partial class Serialization
  {
    public static partial class Json
    {
      /// <summary>Contains Encoding functions & JSON Objects</summary>
      public static partial class Encode
      {
        /// <summary>Encodes an array into Json given encoding for elements</summary>
        /// <param name="encode">Function to encode elements of an array</param>
        /// <returns>Function producing a Json array object</returns>
        internal static FSharpFunc<string[], Chiron.Json> arrayWith(FSharpFunc<string, Chiron.Json> encode)
        {
          // Wraps the string-typed generic encoder as an F# function value; each element goes
          // through encode and the result is a JSON array.
          return FSharpFunc<string[], Chiron.Json>.FromConverter(els =>
          {
            return Json.Encode.arrayWith<string>(encode, els);
          });
        }

        /// <summary>Encodes a set into Json given encoding for elements</summary>
        /// <param name="encode">Function to encode elements of a set</param>
        /// <returns>Function producing a Json array object</returns>
        internal static FSharpFunc<FSharpSet<string>, Chiron.Json> setWith(FSharpFunc<string, Chiron.Json> encode)
        {
          // Same wrapping for sets; as the summary says, the set is written out as a JSON array.
          return FSharpFunc<FSharpSet<string>, Chiron.Json>.FromConverter(els =>
          {
            return Json.Encode.setWith<string>(encode, els);
          });
        }

        /// <summary>Encodes an FSharpMap into Json given encoding for values</summary>
        /// <param name="encode">Function to encode values of the map</param>
        /// <returns>Function producing a Json object</returns>
        internal static FSharpFunc<FSharpMap<string, string>, Chiron.Json> mapWith(FSharpFunc<string, Chiron.Json> encode)
        {
          return FSharpFunc<FSharpMap<string, string>, Chiron.Json>.FromConverter(m =>
          {
            // Keys stay as they are; only values pass through encode before being wrapped as a
            // Json object.
            return Chiron.Json.NewObject(JsonObjectModule.ofMapWith<string>(encode, m));
          });
        }
      }
    }
  }
}
