/*
 * Rewrites the data source setting overrides of table and query loaders from a flat list of
 * Key/Value pairs into a typed setting collection, choosing the rewrite by the type of the data
 * source the loader references. Upgrade reads DataSourceReference.ResourceId, looks the resource
 * up through the given IResourceXmlProvider and reads its DataSourceType. Excel sources keep
 * FirstRowIsHeaders, SkipRows and Lcid; CSV sources also keep Delimiter, Quote, Escape and
 * Comment; every other type, including an unresolved one, gets an empty collection. A loader whose
 * ResourceId comes back null is left untouched, and otherwise DataSourceOverrides is replaced on
 * the passed object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R02
{
    [Component(ComponentLifestyle.SingleInstance)]
    public class FromV2017P2R01SFromDataSourceLoaderDataSourceSettingsUpgrader : IFromV2017P2R01SFromDataSourceLoaderDataSourceSettingsUpgrader
    {
        public void Upgrade(JsonObject json, IResourceXmlProvider resourceXmlProvider)
        {
            // The null-conditional step means a null DataSourceReference result skips the
            // ResourceId read; either null ends the upgrade below.
            string dataSourceResourceId = json
                .SafeValueAs<JsonObject>("DataSourceReference")
                ?.SafeValueAs<string>("ResourceId");

            if (dataSourceResourceId == null)
            {
                return;
            }

            // Returns null when the resource or any element on its property path is missing, which
            // sends the switch to its default branch.
            string dataSourceType = this.GetDataSourceType(resourceXmlProvider, dataSourceResourceId);

            Upgrade(json, dataSourceType);
        }

        /// <summary>
        /// Example: an "ExcelDataSource" whose overrides hold a Delimiter pair throws, since only
        /// the CSV mapping knows that key, while a null type or any unlisted type drops every
        /// override.
        /// </summary>
        static void Upgrade(JsonObject json, string dataSourceType)
        {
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

        /// <summary>
        /// Each old pair {Key, Value} becomes a setting object whose $type says how Value is typed.
        /// Plain settings copy Value unchanged; Lcid and Delimiter hold an object with Caption and
        /// Value in the old shape, which are lifted into Caption and Value members of the new
        /// setting. Example: {Key: "Lcid", Value: {Caption: c, Value: v}} becomes an
        /// SDataSourceOptionedLongSetting with Caption c and Value v.
        /// </summary>
        static void UpgradeCsvDataSource(JsonObject json)
        {
            // The old array is fetched eagerly here, before DataSourceSettingsOverrides is
            // replaced below, while Cast and Select stay deferred, so whenever the sequence is
            // enumerated it still reads the old pairs; Cast throws InvalidCastException for an
            // entry that is not a JsonObject.
            IEnumerable<JsonObject> settings = json
                .ValueAs<JsonObject>("DataSourceSettingsOverrides")
                .ValueAs<JsonArray>("$values")
                .Cast<JsonObject>()
                .Select(
                    pair =>
                        {
                            string key = pair.ValueAs<string>("Key");
                            switch (key)
                            {
                                case "FirstRowIsHeaders":
                                    return new JsonObject
                                    {
                                        ["$type"] = "ObmeDor.SerializationModel.SDataSourceBooleanSetting, ObmeDor.SerializationModel",
                                        ["Key"] = "FirstRowIsHeaders",
                                        ["Value"] = pair["Value"]
                                    };
                                case "SkipRows":
                                    return new JsonObject
                                    {
                                        ["$type"] = "ObmeDor.SerializationModel.SDataSourceLongSetting, ObmeDor.SerializationModel",
                                        ["Key"] = "SkipRows",
                                        ["Value"] = pair["Value"]
                                    };
                                case "Lcid":
                                    return new JsonObject
                                    {
                                        ["$type"] = "ObmeDor.SerializationModel.SDataSourceOptionedLongSetting, ObmeDor.SerializationModel",
                                        ["Key"] = "Lcid",
                                        ["Caption"] = pair.ValueAs<JsonObject>("Value")["Caption"],
                                        ["Value"] = pair.ValueAs<JsonObject>("Value")["Value"]
                                    };
                                // Delimiter keeps the optioned shape like Lcid, while Quote,
                                // Escape and Comment are plain character settings with no Caption.
                                case "Delimiter":
                                    return new JsonObject
                                    {
                                        ["$type"] = "ObmeDor.SerializationModel.SDataSourceOptionedCharacterSetting, ObmeDor.SerializationModel",
                                        ["Key"] = "Delimiter",
                                        ["Caption"] = pair.ValueAs<JsonObject>("Value")["Caption"],
                                        ["Value"] = pair.ValueAs<JsonObject>("Value")["Value"]
                                    };
                                case "Quote":
                                    return new JsonObject
                                    {
                                        ["$type"] = "ObmeDor.SerializationModel.SDataSourceCharacterSetting, ObmeDor.SerializationModel",
                                        ["Key"] = "Quote",
                                        ["Value"] = pair["Value"]
                                    };
                                case "Escape":
                                    return new JsonObject
                                    {
                                        ["$type"] = "ObmeDor.SerializationModel.SDataSourceCharacterSetting, ObmeDor.SerializationModel",
                                        ["Key"] = "Escape",
                                        ["Value"] = pair["Value"]
                                    };
                                case "Comment":
                                    return new JsonObject
                                    {
                                        ["$type"] = "ObmeDor.SerializationModel.SDataSourceCharacterSetting, ObmeDor.SerializationModel",
                                        ["Key"] = "Comment",
                                        ["Value"] = pair["Value"]
                                    };
                            }
                            // A key outside this list throws ArgumentException; because Select is
                            // lazy, the throw happens when the settings sequence is enumerated,
                            // not at this point in the method.
                            throw new ArgumentException();
                        });
            // The new collection replaces the old override object entirely; the old array is
            // reached afterwards only through the settings sequence built from it.
            json["DataSourceSettingsOverrides"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceSettingCollection, ObmeDor.SerializationModel",
                ["Settings"] = new JsonObject
                {
                    ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.ISDataSourceSetting, ObmeDor.SerializationModel]], mscorlib",
                    ["$values"] = new JsonArray(settings),
                }
            };
        }

        /// <summary>
        /// Same projection as the CSV case, limited to FirstRowIsHeaders, SkipRows and Lcid; any
        /// CSV-only key such as Delimiter makes it throw ArgumentException.
        /// </summary>
        static void UpgradeExcelDataSource(JsonObject json)
        {
            IEnumerable<JsonObject> settings = json
                .ValueAs<JsonObject>("DataSourceSettingsOverrides")
                .ValueAs<JsonArray>("$values")
                .Cast<JsonObject>()
                .Select(
                    pair =>
                        {
                            string key = pair.ValueAs<string>("Key");
                            switch (key)
                            {
                                case "FirstRowIsHeaders":
                                    return new JsonObject
                                    {
                                        ["$type"] = "ObmeDor.SerializationModel.SDataSourceBooleanSetting, ObmeDor.SerializationModel",
                                        ["Key"] = "FirstRowIsHeaders",
                                        ["Value"] = pair["Value"]
                                    };
                                case "SkipRows":
                                    return new JsonObject
                                    {
                                        ["$type"] = "ObmeDor.SerializationModel.SDataSourceLongSetting, ObmeDor.SerializationModel",
                                        ["Key"] = "SkipRows",
                                        ["Value"] = pair["Value"]
                                    };
                                case "Lcid":
                                    return new JsonObject
                                    {
                                        ["$type"] = "ObmeDor.SerializationModel.SDataSourceOptionedLongSetting, ObmeDor.SerializationModel",
                                        ["Key"] = "Lcid",
                                        ["Caption"] = pair.ValueAs<JsonObject>("Value")["Caption"],
                                        ["Value"] = pair.ValueAs<JsonObject>("Value")["Value"]
                                    };
                            }
                            throw new ArgumentException();
                        });
            json["DataSourceSettingsOverrides"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceSettingCollection, ObmeDor.SerializationModel",
                ["Settings"] = new JsonObject
                {
                    ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.ISDataSourceSetting, ObmeDor.SerializationModel]], mscorlib",
                    ["$values"] = new JsonArray(settings),
                }
            };
        }

        /// <summary>
        /// Discards the old overrides without reading them, so it does not depend on the old
        /// object's presence or shape.
        /// </summary>
        static void UpgradeToEmptySettings(JsonObject json)
        {
            json["DataSourceSettingsOverrides"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceSettingCollection, ObmeDor.SerializationModel",
                ["Settings"] = new JsonObject
                {
                    ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.ISDataSourceSetting, ObmeDor.SerializationModel]], mscorlib",
                    ["$values"] = new JsonArray(),
                }
            };
        }

        string GetDataSourceType(IResourceXmlProvider resourceXmlProvider, string dataSourceResourceId)
        {
            // Guid.Parse throws FormatException for a ResourceId that is not a Guid string; the
            // caller screens out only a null id.
            var resourceXml = resourceXmlProvider.GetResourceXml(Guid.Parse(dataSourceResourceId), true);

            // Each null check below ends the lookup with null, so a partial property path yields
            // null rather than an exception.
            if (resourceXml == null)
            {
                return null;
            }

            var properties = resourceXml.GetElement("Properties");

            if (properties == null)
            {
                return null;
            }

            var extendedProperties = properties.GetElement("ExtendedProperties");
            if (extendedProperties == null)
            {
                return null;
            }

            var dataSourceResourceProperties = extendedProperties.GetElement("DataSourceResourceProperties");
            if (dataSourceResourceProperties == null)
            {
                return null;
            }

            var dataSourceType = dataSourceResourceProperties.GetElement("DataSourceType");
            // The DataSourceType text is compared case-sensitively in the switch, so it must match
            // "ExcelDataSource" or "CsvDataSource" exactly to keep any overrides.
            return dataSourceType?.Value;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Table and query loaders are both sent through the same Upgrade.
            return
                qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
                || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
        }
    }
}
