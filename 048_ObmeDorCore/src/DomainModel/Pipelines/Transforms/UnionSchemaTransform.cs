/*
 * Derives the output schema of a union step from the union column mappings alone. There is one
 * column per mapping, in mapping order, so input columns without a mapping are dropped. Each
 * mapping kind picks its name and data type differently. The mapping logic is public and static,
 * so the union query builder computes the same target columns for its select lists.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class UnionSchemaTransform : ISchemaTransform
{
    private readonly UnionSettings _settings;

    public UnionSchemaTransform(UnionSettings settings)
    {
        _settings = settings;
    }

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
        => new PipelineTableSchema(TransformColumns(inputSchema));

    private IEnumerable<IColumn> TransformColumns(IPipelineTableSchema input)
    {
        foreach (var mapping in _settings.ColumnSettings)
        {
            var newColumn = GenerateMappedColumn(input, mapping);
            yield return newColumn;
        }
    }

    /// <summary>
    /// Both-side and host-only mappings take their name from the input column, while a
    /// union-side-only mapping supplies its own name.
    /// </summary>
    public static IColumn GenerateMappedColumn(IPipelineTableSchema input, IUnionMapping unionMapping)
        => unionMapping.Match(
            bothSideUnionMapping =>
            {
                var inputColumn = bothSideUnionMapping.GetInputColumn(input);
                
                var name = inputColumn.Name;
                // A both-side mapping without a union type falls back to the default string type
                // before it is combined with the input type.
                var dataType = bothSideUnionMapping.UnionColumnDataType ?? StringDataType.Default;
                var commonDataType = GetCommonDataTypeOrDefault(dataType, inputColumn.DataType);
                
                // Column update options are applied for both-side and host-only mappings; a
                // union-side-only column is built without them.
                return new Column(bothSideUnionMapping.OutputColumnId, name, commonDataType)
                    .CloneAndUpdate(bothSideUnionMapping.ColumnUpdateOptions);
            },
            hostSideOnlyUnionMapping =>
            {
                var inputColumn = hostSideOnlyUnionMapping.GetInputColumn(input);

                var name = inputColumn.Name;
                var dataType = inputColumn.DataType;
                
                return new Column(hostSideOnlyUnionMapping.OutputColumnId, name, dataType)
                    .CloneAndUpdate(hostSideOnlyUnionMapping.ColumnUpdateOptions);
            },
            unionSideOnlyUnionMapping =>
            {
                var name = unionSideOnlyUnionMapping.Name;
                var dataType = unionSideOnlyUnionMapping.UnionColumnDataType ?? StringDataType.Default;

                return new Column(unionMapping.OutputColumnId, name, dataType);
            }
        );

    private static DataType GetCommonDataTypeOrDefault(DataType unionType, DataType inputType)
    {
        // Check if the union data type can contain the input data type
        try
        {
            // When the two types have no common type the input type is used, so the column keeps
            // the host side's type instead of failing the schema build.
            return unionType.GetCommonDataType(inputType);
        }
        catch (SqlGraph.DataTypes.IncompatibleDataTypeConversionException)
        {
            return inputType;
        }
    }
}
