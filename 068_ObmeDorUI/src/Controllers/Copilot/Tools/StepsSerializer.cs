/*
 * Turns a list of pipeline steps into Copilot serialized step records, one per step in input
 * order. SerializedStep flattens every operation group of a step, picks out calculation and lookup
 * operations by type, and converts each through SerializedCalculation or SerializedLookup. Filter,
 * data type, object name and step definition are handed to their own serializers.
 */
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Collections;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Controllers.Copilot.Tools;

public static class StepsSerializer
{
    public static CopilotSerializedTypes.CStep[] SerializedSteps(IList<SStep> steps)
    {
        return steps.Select(SerializedStep).ToArray();
    }

    private static CopilotSerializedTypes.CStep SerializedStep(SStep step)
    {
        // Operations that are neither calculations nor lookups are not carried into the step
        // record.
        var serializedCalculations = step.StepOperationGroups
            .SelectMany(g => g.StepOperations.OfType<SCalculation>())
            .NotNull()
            .ToList();

        // Kept lazy; it is enumerated once, when the lookups array is built below.
        var serializedLookups = step.StepOperationGroups
            .SelectMany(g => g.StepOperations.OfType<SLookup>())
            .NotNull();

        var serialization = new CopilotSerializedTypes.CStep(
            name: step.Name,
            filter: FilterSerialization.SerializedFilter(step.FilterSettings.RootClauseGroup),
            calculations: serializedCalculations.Select(SerializedCalculation).ToArray(),
            lookups: serializedLookups.Select(SerializedLookup).ToArray(),
            unmappedColumnIds: step.Unmap.UnmappedColumnIds.Select(c => c.Value).ToArray(),
            definition: StepDefinitionSerialization.SerializedDefinition(step));

        return serialization;
    }

    private static CopilotSerializedTypes.CCalculation SerializedCalculation(SCalculation calculation)
    {
        var calculationId = calculation.Id.Value;
        // The declared DataType wins; DetectedDataType is used only when DataType is null.
        var dataType = DataTypeSerialization.SerializedDataType(calculation.DataType ?? calculation.DetectedDataType);
        var calculationStatus = calculation.Status.Type;
        var calculationStatusErrorMessage = calculation.Status.ErrorMessage;
        var databaseObjectName = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(calculation.Name);

        // Only SQL expression calculations carry an expression; every other kind passes null.
        var serializedExpression = (calculation as SSqlExpressionCalculation)?.Expression;

        // Template calculations report their TemplateId and time zone conversions a fixed label;
        // any other kind has no template.
        var template = calculation switch
        {
            STemplateCalculation t => t.TemplateId,
            STimeZoneConversionCalculation => "time zone conversion",
            _ => (string)null
        };

        return new CopilotSerializedTypes.CCalculation(
            calculationId,
            dataType,
            calculationStatus,
            calculationStatusErrorMessage,
            databaseObjectName,
            serializedExpression,
            template);
    }

    private static CopilotSerializedTypes.CLookup SerializedLookup(SLookup lookup)
    {
        // A missing lookup column id or name is sent as the text "ERROR" rather than null.
        // sourceDataType always carries the source type, while dataType prefers DataTypeOverride
        // and falls back to the source type.
        return new CopilotSerializedTypes.CLookup(
            path: lookup.Path.Select(p => p.RelationshipReference.Id).ToArray(),
            lookupcolumn: new CopilotSerializedTypes.CColumnReference(
                ColumnId: lookup.LookupColumn.ColumnId?.Value        ?? "ERROR",
                ColumnName: lookup.LookupColumn.Name       ?? "ERROR"),
            sourceDataType: DataTypeSerialization.SerializedDataType(lookup.SourceDataType),
            name: DatabaseObjectNameSerialization.SerializedDatabaseObjectName(lookup.Name),
            dataType: DataTypeSerialization.SerializedDataType(lookup.DataTypeOverride ?? lookup.SourceDataType),
            isAddOnly: lookup.IsAddOnly);
    }
}
