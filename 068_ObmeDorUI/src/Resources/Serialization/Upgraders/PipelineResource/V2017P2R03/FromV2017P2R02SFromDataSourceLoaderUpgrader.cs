/*
 * Rebuilds the DataSourceRefreshSettings of one loader's schema-setting summary into a typed
 * SDataSourceSettingCollection. The data-source type string selects the branch. CSV and Excel data
 * sources have their existing key/value pairs converted into typed setting objects, keyed by the
 * pair's Key. Every other type, including a null type, gets an empty collection. In every branch
 * the old DataSourceRefreshSettings value is replaced outright by a new object carrying the
 * collection $type and a Settings list whose $values holds the converted entries.
 */
using System;
using System.Linq;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R03
{
    public class FromV2017P2R02SFromDataSourceLoaderUpgrader : IFromV2017P2R02SFromDataSourceLoaderUpgrader
    {
        /// <summary>
        /// A null summary is left alone, so loaders without one pass through unchanged.
        /// </summary>
        public void Upgrade(JsonObject json, string dataSourceType)
        {
            if (json == null)
                return;

            // The switch matches exact, case-sensitive strings; a null dataSourceType falls to
            // default.
            switch (dataSourceType)
            {
                case "ExcelDataSource":
                    UpgradeExcelDataSource(json);
                    break;

                case "CsvDataSource":
                    UpgradeCsvDataSource(json);
                    break;

                default:
                    UpgradeToEmptySettings(json);
                    break;
            }
        }

        private static void UpgradeCsvDataSource(JsonObject json)
        {
            // The source array is read when the query is built, before the property is
            // overwritten, so replacing DataSourceRefreshSettings does not lose the old entries.
            // If any link in the path is null, an empty array is used and the result is an empty
            // list. Each pair keeps its Value and gains a typed $type. For example,
            // {Key:"SkipRows", Value:3} becomes an SDataSourceLongSetting with Key "SkipRows" and
            // Value 3. Lcid and Delimiter also get an empty Caption. A Key outside the seven
            // listed throws ArgumentException when the settings are enumerated.
            var settings = from JsonObject pair in (json.SafeValueAs<JsonObject>("DataSourceRefreshSettings")?.SafeValueAs<JsonObject>("Settings")?.SafeValueAs<JsonArray>("$values") ?? new JsonArray())
                           select pair.ValueAs<string>("Key") switch
                           {
                               "FirstRowIsHeaders" => new JsonObject
                               {
                                   { "$type", "ObmeDor.SerializationModel.SDataSourceBooleanSetting, ObmeDor.SerializationModel" },
                                   { "Key", "FirstRowIsHeaders" },
                                   { "Value", pair["Value"] }
                               },
                               "SkipRows" => new JsonObject
                               {
                                   { "$type", "ObmeDor.SerializationModel.SDataSourceLongSetting, ObmeDor.SerializationModel" },
                                   { "Key", "SkipRows" },
                                   { "Value", pair["Value"] }
                               },
                               "Lcid" => new JsonObject
                               {
                                   { "$type", "ObmeDor.SerializationModel.SDataSourceOptionedLongSetting, ObmeDor.SerializationModel" },
                                   { "Key", "Lcid" },
                                   { "Caption", "" },
                                   { "Value", pair["Value"] }
                               },
                               "Delimiter" => new JsonObject
                               {
                                   { "$type", "ObmeDor.SerializationModel.SDataSourceOptionedCharacterSetting, ObmeDor.SerializationModel" },
                                   { "Key", "Delimiter" },
                                   { "Caption", "" },
                                   { "Value", pair["Value"] }
                               },
                               "Quote" => new JsonObject
                               {
                                   { "$type", "ObmeDor.SerializationModel.SDataSourceCharacterSetting, ObmeDor.SerializationModel" },
                                   { "Key", "Quote" },
                                   { "Value", pair["Value"] }
                               },
                               "Escape" => new JsonObject
                               {
                                   { "$type", "ObmeDor.SerializationModel.SDataSourceCharacterSetting, ObmeDor.SerializationModel" },
                                   { "Key", "Escape" },
                                   { "Value", pair["Value"] }
                               },
                               "Comment" => new JsonObject
                               {
                                   { "$type", "ObmeDor.SerializationModel.SDataSourceCharacterSetting, ObmeDor.SerializationModel" },
                                   { "Key", "Comment" },
                                   { "Value", pair["Value"] }
                               },
                               _ => throw new ArgumentException(),
                           };

            // The $type strings here and in the Settings list must match the serialization model's
            // type names exactly; each branch writes the same wrapper, and the branches differ
            // only in the $values they supply.
            json["DataSourceRefreshSettings"] = new JsonObject
                                                {
                                                    { "$type", "ObmeDor.SerializationModel.SDataSourceSettingCollection, ObmeDor.SerializationModel" },
                                                    {
                                                        "Settings", new JsonObject
                                                                    {
                                                                        { "$type", "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.ISDataSourceSetting, ObmeDor.SerializationModel]], mscorlib" },
                                                                        { "$values", new JsonArray(settings) }
                                                                    }
                                                    }
                                                };
        }

        /// <summary>
        /// Same conversion as the CSV branch, but only FirstRowIsHeaders, SkipRows and Lcid are
        /// accepted. A CSV-only key such as Delimiter or Quote throws ArgumentException here.
        /// </summary>
        private static void UpgradeExcelDataSource(JsonObject json)
        {
            var settings = from JsonObject pair in (json.SafeValueAs<JsonObject>("DataSourceRefreshSettings")?.SafeValueAs<JsonObject>("Settings")?.SafeValueAs<JsonArray>("$values") ?? new JsonArray())
                           select pair.ValueAs<string>("Key") switch
                           {
                               "FirstRowIsHeaders" => new JsonObject
                               {
                                   { "$type", "ObmeDor.SerializationModel.SDataSourceBooleanSetting, ObmeDor.SerializationModel" },
                                   { "Key", "FirstRowIsHeaders" },
                                   { "Value", pair["Value"] }
                               },
                               "SkipRows" => new JsonObject
                               {
                                   { "$type", "ObmeDor.SerializationModel.SDataSourceLongSetting, ObmeDor.SerializationModel" },
                                   { "Key", "SkipRows" },
                                   { "Value", pair["Value"] }
                               },
                               "Lcid" => new JsonObject
                               {
                                   { "$type", "ObmeDor.SerializationModel.SDataSourceOptionedLongSetting, ObmeDor.SerializationModel" },
                                   { "Key", "Lcid" },
                                   { "Caption", "" },
                                   { "Value", pair["Value"] }
                               },
                               _ => throw new ArgumentException(),
                           };

            json["DataSourceRefreshSettings"] = new JsonObject
                                                {
                                                    { "$type", "ObmeDor.SerializationModel.SDataSourceSettingCollection, ObmeDor.SerializationModel" },
                                                    {
                                                        "Settings", new JsonObject
                                                                    {
                                                                        { "$type", "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.ISDataSourceSetting, ObmeDor.SerializationModel]], mscorlib" },
                                                                        { "$values", new JsonArray(settings) }
                                                                    }
                                                    }
                                                };
        }

        /// <summary>
        /// Used for every data-source type other than Excel and CSV. Any old settings are
        /// discarded, and the collection wrapper is written with an empty $values array.
        /// </summary>
        private static void UpgradeToEmptySettings(JsonObject json)
        {
            json["DataSourceRefreshSettings"] = new JsonObject
                                                {
                                                    { "$type", "ObmeDor.SerializationModel.SDataSourceSettingCollection, ObmeDor.SerializationModel" },
                                                    {
                                                        "Settings", new JsonObject
                                                                    {
                                                                        { "$type", "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.ISDataSourceSetting, ObmeDor.SerializationModel]], mscorlib" },
                                                                        { "$values", new JsonArray() }
                                                                    }
                                                    }
                                                };
        }
    }
}
