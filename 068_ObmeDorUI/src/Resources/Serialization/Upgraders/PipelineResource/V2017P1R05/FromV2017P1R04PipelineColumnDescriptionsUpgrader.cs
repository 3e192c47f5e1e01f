/*
 * Moves per-column descriptions of serialized SPipeline objects into column translations and step
 * notes as pipeline resource JSON moves from V2017P1R04 to V2017P1R05. Upgrade first builds one
 * description per column id from every step's input schema plus the pipeline Schema. It then
 * writes each non-empty description into the matching translation as a localizable string, and
 * compares each step's output columns with that map, recording any differing description as a
 * column note on the step. Both passes share the map, which is built before either edits the JSON.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R05
{
    using System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using GarmeFen.Core.Resources;
    using Pelvazo.Collections;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;
    using Pelvazo.Text;

    /// <summary>
    /// Migrates columns descriptions from definitions to translations.
    /// </summary>
    /// <remarks>
    /// As part of migrating to column descriptions based on definitions, then column descriptions set on upstream column had to be moved to their translations.
    /// This class performs that migration.
    /// </remarks>
    public class FromV2017P1R04PipelineColumnDescriptionsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// Produces the localizable Description JSON written into translations; it is the only
        /// instance state.
        /// </summary>
        private readonly StringToLocalizableStringUpgrader localizableStringUpgrader;

        public FromV2017P1R04PipelineColumnDescriptionsUpgrader(StringToLocalizableStringUpgrader localizableStringUpgrader)
        {
            this.localizableStringUpgrader = localizableStringUpgrader;
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var columnDescriptions = GetColumnDescriptions(json);

            AddDescriptionToColumnTranslations(json, columnDescriptions);
            AddColumnNotes(json, columnDescriptions);
        }

        /// <summary>
        /// A step's output schema is taken to be the next step's input schema, and the last step's
        /// is the pipeline Schema.
        /// </summary>
        private static void AddColumnNotes(JsonObject pipeline, IDictionary<string, string> columnDescriptions)
        {
            var steps = pipeline.ValueAs<JsonObject>("Steps").ValueAs<JsonArray>("$values").Cast<JsonObject>().ToArray();

            // With steps A, B and C this yields B.InputSchema, C.InputSchema and the pipeline
            // Schema, lining each step up with the schema after it.
            var outputSchemas = steps
                                .Skip(1)
                                .Select(s => s.ValueAs<JsonObject>("InputSchema"))
                                .Concat(pipeline.ValueAs<JsonObject>("Schema").ToEnumerableOrEmpty())
                                .ToArray();

            // ForEach2 walks steps and output schemas side by side, so each paired step gets a
            // ColumnNotes list, empty when no description differs.
            steps.ForEach2(outputSchemas, (s, o) =>
                {
                    var notes = GetColumnNotes(columnDescriptions, o);

                    AddColumnNotesToStep(s, notes);

                });
        }

        private static void AddColumnNotesToStep(JsonObject step, IDictionary<string, string> notes)
        {
            // Uses the same $type/$values shape as the other lists in this JSON, with one
            // SColumnNote per dictionary entry.
            var columnNotes =
                new JsonObject
                {
                    {
                        "$type",
                        "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SColumnNote, ObmeDor.SerializationModel]], mscorlib"
                    },
                    {
                        "$values",
                        new JsonArray(
                            notes.Select(
                                n => CreateColumnNote(n.Key, n.Value)))
                    }
                };

            // Assigning replaces any ColumnNotes the step already had.
            step["ColumnNotes"] = columnNotes;
        }

        /// <summary>
        /// The id is wrapped in a typed SColumnId object, the same Id/Value shape
        /// GetColumnIdFromColumn reads.
        /// </summary>
        private static JsonObject CreateColumnNote(string columnIdValue, string noteValue)
        {
            var columnId = new JsonObject
                            {
                                { "$type", "ObmeDor.SerializationModel.SColumnId, ObmeDor.SerializationModel" },
                                { "Value", columnIdValue }
                            };

            return new JsonObject
                    {
                        { "$type", "ObmeDor.SerializationModel.SColumnNote, ObmeDor.SerializationModel" },
                        { "ColumnId", columnId },
                        { "Note", noteValue }
                    };
        }

        /// <summary>
        /// A note is kept only where the column's own description differs from the accumulated one;
        /// a missing description counts as "", so it matches an empty accumulated description and
        /// adds no note.
        /// </summary>
        private static IDictionary<string, string> GetColumnNotes(IDictionary<string, string> columnDescriptions, JsonObject outputSchema)
        {
            var columnNotes = new Dictionary<string, string>();
            var columns = GetColumns(outputSchema);

            foreach (var column in columns)
            {
                var columnId = GetColumnIdFromColumn(column);
                var columnDescription = GetColumnDescription(column);

                // Example: if the map holds "Net sales" for a column and this schema's copy says
                // "Sales after returns", the step gets a note with "Sales after returns".
                if (columnDescription != columnDescriptions[columnId])
                {
                    columnNotes[columnId] = columnDescription;
                }
            }

            return columnNotes;
        }

        private void AddDescriptionToColumnTranslations(JsonObject pipeline, IDictionary<string, string> columnDescriptions)
        {
            // Translations are indexed by their ColumnId value, the same key used in the
            // description map.
            var columnTranslations =
                pipeline.ValueAs<JsonObject>("ColumnTranslations").ValueAs<JsonObject>("Translations").ValueAs<JsonArray>("$values")
                    .Cast<JsonObject>()
                    .ToDictionary(GetColumnIdFromTranslation);

            foreach (var columnDescription in columnDescriptions)
            {
                var description = columnDescription.Value;

                // Empty descriptions are skipped, so their translations keep any Description they
                // already have.
                if (description.IsNotEmpty())
                {
                    var translation = columnTranslations[columnDescription.Key];

                    // Overwrites the translation's Description with the localizable form of the
                    // column's text.
                    translation["Description"] = localizableStringUpgrader.SLocalizableJsonFromValue(description);
                }
            }
        }

        private static IDictionary<string, string> GetColumnDescriptions(JsonObject pipeline)
        {
            // Schemas are listed in step order with the pipeline Schema last, then reduced to one
            // column per id.
            var accumulatedColumns =
                    GetAccumulatedColumns(pipeline.ValueAs<JsonObject>("Steps").ValueAs<JsonArray>("$values").Cast<JsonObject>()
                                            .Select(s => s.ValueAs<JsonObject>("InputSchema"))
                                            .Concat(pipeline.ValueAs<JsonObject>("Schema").ToEnumerableOrEmpty()));

            var columnDescriptions = accumulatedColumns.ToDictionary(GetColumnIdFromColumn, GetColumnDescription);

            return columnDescriptions;
        }

        private static IEnumerable<JsonObject> GetAccumulatedColumns(IEnumerable<JsonObject> schemas)
        {
            // Reversing puts the pipeline Schema and later steps first before ToDictionarySafe
            // collapses the columns to one per id, so the choice among duplicate ids follows that
            // reversed order.
            var accumulatedColumns = schemas.Reverse().SelectMany(GetColumns).ToDictionarySafe(GetColumnIdFromColumn).Values;

            return accumulatedColumns;
        }

        private static IEnumerable<JsonObject> GetColumns(JsonObject pipelineTableSchema)
        {
            var columns = pipelineTableSchema.ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values").Cast<JsonObject>();

            return columns;
        }

        private static string GetColumnDescription(JsonObject column)
        {
            // A missing Description becomes an empty string, so absent and empty descriptions
            // compare as equal.
            return column.SafeValueAs<string>("Description") ?? "";
        }

        private static string GetColumnIdFromColumn(JsonObject column)
        {
            return column.ValueAs<JsonObject>("Id").ValueAs<string>("Value");
        }

        private static string GetColumnIdFromTranslation(JsonObject translation)
        {
            return translation.ValueAs<JsonObject>("ColumnId").ValueAs<string>("Value");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public Version FromVersion => PipelineResourceVersion.V2017P1R04;

        public Version ToVersion => PipelineResourceVersion.V2017P1R05;
    }
}
