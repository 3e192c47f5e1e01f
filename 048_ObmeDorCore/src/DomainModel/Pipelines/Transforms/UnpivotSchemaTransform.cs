/*
 * Derives the output schema of an unpivot step from its settings and the input schema.
 * Pass-through columns come first, copied from the input and updated, then one column per measure,
 * then the single pivot column. Each measure column's type is either its override or the common
 * type of all input columns that unpivot into it. When no input column feeds a measure, the shared
 * numeric default is used instead.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

using System.Collections.Generic;
using System.Linq;
using DomainModel.Pipelines.Results;
using Helpers;
using Relational;
using Settings;

public class UnpivotSchemaTransform : ISchemaTransform
{
    public UnpivotSchemaTransform(UnpivotSettings settings)
    {
        this.settings = settings;
    }

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        // TransformColumns is lazy, so the input lookups and type detection run only when
        // PipelineTableSchema enumerates the sequence.
        return new PipelineTableSchema(TransformColumns(inputSchema));
    }

    private IEnumerable<IColumn> TransformColumns(IPipelineTableSchema input)
    {
        foreach (UnpivotPassThroughColumnSettings c in settings.PassThroughColumnSettings)
        {
            // Each pass-through column is taken from the input by its OutputColumnId, so that id
            // must exist in the input schema.
            yield return input[c.OutputColumnId].CloneAndUpdate(c.ColumnUpdateOptions);
        }

        foreach (UnpivotMeasureColumnSettings m in settings.MeasureColumnSettings)
        {
            yield return CreateMeasureColumn(input, m);
        }

        // Exactly one pivot column is always added last, typed directly from its settings and not
        // from the input.
        yield return CreatePivotColumn(settings.PivotColumnSettings);
    }

    private IColumn CreateMeasureColumn(IPipelineTableSchema input, UnpivotMeasureColumnSettings measureSettings)
    {
        return new Column(
            measureSettings.OutputColumnId,
            measureSettings.Name,
            GetMeasureDataType(input, measureSettings));
    }

    private static IColumn CreatePivotColumn(UnpivotPivotColumnSettings pivotSettings)
    {
        return new Column(
            pivotSettings.OutputColumnId,
            pivotSettings.Name,
            pivotSettings.DataType);
    }

    internal DataType GetMeasureDataType(
        IPipelineTableSchema input,
        UnpivotMeasureColumnSettings measureSettings)
    {
        // An explicit override always wins, and detection runs only when it is null.
        return measureSettings.DataTypeOverride ?? DetectAutomaticMeasureDataType(input, measureSettings.OutputColumnId);
    }

    private DataType DetectAutomaticMeasureDataType(
        IPipelineTableSchema input,
        ColumnId measureColumnId)
    {
        // The types come from every unpivot entry whose measure column matches this measure, read
        // from the entry's input column.
        DataType[] possibleTypes = settings.UnpivotColumnSettings
                                           .Where(s => (ColumnId)s.MeasureColumn.ColumnId == measureColumnId)
                                           .Select(s => input[s.InputColumnId].DataType)
                                           .ToArray();
        // The seed is the first type, merged with itself and then with each later type. For
        // example, [int, decimal] folds as common(common(int, int), decimal). An empty list
        // returns the default numeric type unchanged.
        var commonDataType = possibleTypes.Aggregate(
            possibleTypes.FirstOrDefault() ?? DefaultMeasureColumnDataType,
            (current, next) => current.GetCommonDataType(next));
        return commonDataType;
    }

    /// <summary>
    /// This one instance is shared by all transforms and is the fallback measure type when no input
    /// column maps to a measure.
    /// </summary>
    internal static readonly DataType DefaultMeasureColumnDataType = new NumericDataType();

    private readonly UnpivotSettings settings;
}
