/*
 * Converts a list of pipeline steps into serialization-model steps, one for each input step, in
 * the same order. For each step it gathers calculations and lookups across all operation groups,
 * serializes the filter's root clause group, lists the unmapped column ids, and hands the
 * step-type-specific part to StepDefinitionSerialization.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.SerializationModel;
using Pelvazo.Collections;
using Pelvazo.Utilities;
using static ObmeDor.UI.Copilot.PipelineSummary.FilterSerialization;
using static ObmeDor.UI.Copilot.PipelineSummary.DatabaseObjectNameSerialization;
using static ObmeDor.UI.Copilot.PipelineSummary.DataTypeSerialization;

namespace ObmeDor.UI.Copilot.PipelineSummary
{
    public static class StepsSerializer
    {
        /// <summary>
        /// An extension over IList, so callers can write steps.SerializedSteps(). The result array
        /// is built eagerly.
        /// </summary>
        public static CStep[] SerializedSteps(this IList<SStep> steps) =>
            steps.Select(SerializedStep).ToArray();

        private static CStep SerializedStep(SStep step)
        {
            // Operations are collected by type across every operation group, keeping group order;
            // calculations are materialized into a list, while lookups stay deferred until
            // serialized.
            IEnumerable<SCalculation> calculations =
                step.StepOperationGroups.SelectMany(g => g.StepOperations.OfType<SCalculation>()).NotNull().ToList();

            IEnumerable<SLookup> lookups =
                step.StepOperationGroups.SelectMany(g => g.StepOperations.OfType<SLookup>()).NotNull();

            return new()
            {
                Name         = step.Name,
                Filter       = SerializedFilter(step.FilterSettings.RootClauseGroup),
                Calculations = calculations.Select(SerializedCalculation).ToArray(),
                Lookups      = lookups.Select(SerializedLookup).ToArray(),
                UnmappedColumnIds = step.Unmap.UnmappedColumnIds.Select(c => c.Value).ToArray(),
                Definition   = StepDefinitionSerialization.SerializedDefinition(step)
            };
        }

        /// <summary>
        /// DataType falls back to the detected type when none is set. TemplateType is the template
        /// id for template calculations, the text "time zone conversion" for time-zone conversions,
        /// and null otherwise. Expression is set only for SQL expression calculations.
        /// </summary>
        private static CCalculation SerializedCalculation(SCalculation calculation) =>
            new()
            {
                 Id = calculation.Id.Value,
                 DataType = SerializedDataType(calculation.DataType ?? calculation.DetectedDataType),
                 Status = calculation.Status.Type,
                 ErrorMessage = calculation.Status.ErrorMessage,
                 Name = SerializedDatabaseObjectName(calculation.Name),
                 Expression = (calculation as SSqlExpressionCalculation)?.Expression,
                 TemplateType = (calculation as STemplateCalculation)?.TemplateId ?? 
                                (calculation is STimeZoneConversionCalculation ? "time zone conversion" : null)
            };

        /// <summary>
        /// The data-type override stays null unless the lookup sets one (as the step serializer
        /// reports it). The remote column type always comes from the source.
        /// </summary>
        private static CLookup SerializedLookup(SLookup lookup) =>
            new CLookup
            {
                RelationshipPath = lookup.Path.Select(p => p.RelationshipReference.Id).ToArray(),
                RemoteColumn = new()
                {
                    ColumnId = lookup.LookupColumn.ColumnId?.Value ?? "ERROR",
                    ColumnName = lookup.LookupColumn.Name ?? "ERROR"
                },
                RemoteColumnDataType = SerializedDataType(lookup.SourceDataType),
                Name = SerializedDatabaseObjectName(lookup.Name),
                DataTypeOverride = lookup.DataTypeOverride.Safe(SerializedDataType),
                IsAddOnly = lookup.IsAddOnly
            };
    }
}
