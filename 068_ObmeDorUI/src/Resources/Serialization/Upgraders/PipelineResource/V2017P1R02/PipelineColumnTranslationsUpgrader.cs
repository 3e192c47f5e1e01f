/*
 * Adds a ColumnTranslations object to a pipeline when moving from V2017P1R01 to V2017P1R02.
 * Upgrade collects one display name per column id from every step's InputSchema and from the
 * pipeline's own Schema. It writes each as an SColumnTranslation whose Caption is
 * localizable-string JSON made by the injected StringToLocalizableStringUpgrader. Any existing
 * ColumnTranslations value is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources.TypeInfo;
using ObmeDor.UI.Resources.Serialization.Upgraders;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R02
{
    public class PipelineColumnTranslationsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        #region Constructor  
        
        public PipelineColumnTranslationsUpgrader(StringToLocalizableStringUpgrader stringToLocalizableStringUpgrader)
        {
            err = stringToLocalizableStringUpgrader;
        }
        #endregion
        
        #region Implementation of IJObjectUpgrader


        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var columnTranslations = GetColumnTranslations(json);
            // The inner Translations object carries the serialized List`1 $type so it is read back
            // as a list of SColumnTranslation items; its $values hold one entry per column id.
            JsonObject columnTranslationsSSharp = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SColumnTranslations, ObmeDor.SerializationModel",
                ["Translations"] = new JsonObject
                {
                    ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SColumnTranslation, ObmeDor.SerializationModel]], mscorlib",
                    ["$values"] = new JsonArray(columnTranslations.Select(columnTranslation => GenerateColumnTranslation(columnTranslation.Key, columnTranslation.Value)))
                }
            };
            
            
            json["ColumnTranslations"] = columnTranslationsSSharp;
        }


        private JsonObject GenerateColumnTranslation(string columnIdValue, string captionValue)
        {
            var columnId = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SColumnId, ObmeDor.SerializationModel",
                ["Value"] = columnIdValue
            };

            // The display name goes through err, so Caption is localizable-string JSON rather than
            // a bare string.
            var caption = err.SLocalizableJsonFromValue(captionValue);

            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SColumnTranslation, ObmeDor.SerializationModel",
                ["ColumnId"] = columnId,
                ["Caption"] = caption           
            };
        }


        /// <summary>
        /// Schemas are listed as each step's InputSchema in step order, followed by the pipeline
        /// Schema passed through ToEnumerableOrEmpty. The final ToDictionary maps each column id to
        /// its Name.Display.
        /// </summary>
        private static IDictionary<string, string> GetColumnTranslations(JsonObject pipeline)
        {
            return GetAccumulatedColumns(
                pipeline.ValueAs<JsonObject>("Steps").ValueAs<JsonArray>("$values").Cast<JsonObject>().Select(s => s.ValueAs<JsonObject>("InputSchema")).Concat(pipeline.ValueAs<JsonObject>("Schema").ToEnumerableOrEmpty()))
                .ToDictionary(GetColumnId, GetColumnName);
        }


        /// <summary>
        /// Reversing puts the pipeline Schema first and then the steps from last to first, so
        /// ToDictionarySafe meets a later schema's column before an earlier one with the same id.
        /// Example: if step 1 lists c1 as "Amount" and the Schema lists c1 as "Total", the Schema's
        /// c1 is seen first.
        /// </summary>
        private static IEnumerable<JsonObject> GetAccumulatedColumns(IEnumerable<JsonObject> schemas)
        {
            return schemas.Reverse().SelectMany(s => 
                s.ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values").Cast<JsonObject>()).ToDictionarySafe(GetColumnId).Values;
        }


        private static string GetColumnName(JsonObject column)
        {
            return column.ValueAs<JsonObject>("Name").ValueAs<string>("Display");
        }
        

        private static string GetColumnId(JsonObject column)
        {
            return column.ValueAs<JsonObject>("Id").ValueAs<string>("Value");
        }
        

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }
        

        public Version FromVersion => PipelineResourceVersion.V2017P1R01;
        

        public Version ToVersion => PipelineResourceVersion.V2017P1R02;
        
        #endregion

        /// <summary>
        /// Holds the constructor's StringToLocalizableStringUpgrader; GenerateColumnTranslation
        /// uses it for every caption.
        /// </summary>
        private StringToLocalizableStringUpgrader err;

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
