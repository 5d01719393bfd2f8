/*
 * Defines the JSON shape of a configuration document: top-level settings, a list of languages with
 * translation dictionaries, one cometform and a list of forms, each holding fields that may carry
 * select options. FromJson and the ToJson extension both use the shared Converter.Settings, so
 * reading and writing apply the same serializer options. Compression ratios are kept as strings,
 * exactly as they appear in the JSON, and parsing them is left to the caller.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Globalization;

namespace dordaNor.Helpers
{
    public class FieldsConfiguration
    {
        [JsonProperty("docsInEnvelopeURL")]
        public Uri DocsInEnvelopeUrl { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("desktop_image_compression_ratio_with_ocr")]
        public string DesktopImageCompressionRatioWithOcr { get; set; }

        [JsonProperty("desktop_image_compression_ratio_without_ocr")]
        public string DesktopImageCompressionRatioWithoutOcr { get; set; }

        [JsonProperty("mobile_image_compression_ratio_with_ocr")]
        public string MobileImageCompressionRatioWithOcr { get; set; }

        [JsonProperty("mobile_image_compression_ratio_without_ocr")]
        public string MobileImageCompressionRatioWithoutOcr { get; set; }

        [JsonProperty("scanBarCode")]
        public string ScanBarcode { get; set; }

        /// <summary>
        /// ResourceHelper uses Settings.LangId as a position in this list, so the order of entries
        /// matters and not the Id values.
        /// </summary>
        [JsonProperty("langs")]
        public List<Lang> Langs { get; set; }

        [JsonProperty("cometform")]
        public Cometform Cometform { get; set; }

        [JsonProperty("forms")]
        public List<Form> Forms { get; set; }

        public static FieldsConfiguration FromJson(string json) => JsonConvert.DeserializeObject<FieldsConfiguration>(json, Converter.Settings);
    }

    public class Cometform
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("desc")]
        public string Desc { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("fields")]
        public List<Field> Fields { get; set; }
    }

    public class Field
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("desc")]
        public string Desc { get; set; }

        /// <summary>
        /// Read and written through the TypeEnumConverter registered in Converter.Settings.
        /// </summary>
        [JsonProperty("type")]
        public TypeEnum Type { get; set; }

        [JsonProperty("required")]
        public bool FieldRequired { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        /// <summary>
        /// Null is ignored both ways: a field without options keeps a null list, and a null list is
        /// left out when serializing.
        /// </summary>
        [JsonProperty("selectoptions", NullValueHandling = NullValueHandling.Ignore)]
        public List<Selectoption> Selectoptions { get; set; }
    }

    public class Selectoption
    {
        [JsonProperty("desc")]
        public string Desc { get; set; }
    }

    public class Form
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("desc")]
        public string Desc { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Nullable and null-ignored, so a missing or null flag stays null and is distinct from an
        /// explicit false.
        /// </summary>
        [JsonProperty("isVisibleInMobileApp", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsVisibleInMobileApp { get; set; }

        [JsonProperty("isVisibleInCOMETDesktopApp", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsVisibleInCometDesktopApp { get; set; }

        /// <summary>
        /// Not nullable, so a missing key deserializes as false.
        /// </summary>
        [JsonProperty("outlookVisibleInAddToEContractSection")]
        public bool OutlookVisibleInAddToEContractSection { get; set; }

        [JsonProperty("canSendOnBahalfOf")]
        public bool CanSendOnBahalfOf { get; set; }

        [JsonProperty("fields")]
        public List<Field> Fields { get; set; }
    }
    public class Lang
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("desc")]
        public string Desc { get; set; }

        /// <summary>
        /// Maps resource keys to translated text; ResourceHelper looks up entries here by key.
        /// </summary>
        [JsonProperty("translations")]
        public Dictionary<string, string> Translations { get; set; }
    }

    public static class Serialize
    {
        /// <summary>
        /// Extension method, so callers write config.ToJson(); it uses the same settings as
        /// FromJson, so output can be read back by it.
        /// </summary>
        public static string ToJson(this FieldsConfiguration self) => JsonConvert.SerializeObject(self, Converter.Settings);

    }

    internal static class Converter
        {
            /// <summary>
            /// MetadataPropertyHandling.Ignore treats $-prefixed properties as ordinary data,
            /// DateParseHandling.None keeps date-like strings as strings, and DateTime values
            /// without an offset are read as UTC.
            /// </summary>
            public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
            {
                MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
                DateParseHandling = DateParseHandling.None,
                Converters =
                {
                    TypeEnumConverter.Singleton,
                    new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
                },
            };
        }
}
