/*
 * Json.NET converter that maps the field type strings to TypeEnum and back. Reading ignores case
 * and rejects unknown names, and writing lowercases the member name.
 */
using System;
using Newtonsoft.Json;

namespace dordaNor.Helpers
{
    /// <summary>
    /// Reads a field's "type" of the field configuration ("text", "sum", "select") as a TypeEnum,
    /// and writes it back the same way.
    /// </summary>
    internal class TypeEnumConverter : JsonConverter
    {
        /// <summary>
        /// One shared instance is enough because the converter keeps no state.
        /// </summary>
        public static readonly TypeEnumConverter Singleton = new TypeEnumConverter();

        public override bool CanConvert(Type t) => t == typeof(TypeEnum) || t == typeof(TypeEnum?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            // A JSON null becomes a null TypeEnum? instead of an error.
            if (reader.TokenType == JsonToken.Null)
                return null;

            var value = serializer.Deserialize<string>(reader);
            // For example, "Sum" and "SUM" both read as TypeEnum.Sum, while "date" reaches the
            // throw.
            switch (value?.ToLowerInvariant())
            {
                case "select":
                    return TypeEnum.Select;
                case "sum":
                    return TypeEnum.Sum;
                case "text":
                    return TypeEnum.Text;
            }
            throw new JsonSerializationException($"Unknown field type '{value}'.");
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // For example, TypeEnum.Select is written as "select", which reads back as the same
            // member.
            serializer.Serialize(writer, value.ToString().ToLowerInvariant());
        }
    }
}
