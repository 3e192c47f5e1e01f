/*
 * Describes the classification step's output schema: each input column passes through unchanged
 * and in order, followed by one new column whose id, name and data type come from the settings'
 * classification column.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;

public class ClassificationSchemaTransform : ISchemaTransform
{
    private ClassificationSettings _settings;

    public ClassificationSchemaTransform(ClassificationSettings settings)
    {
        _settings = settings;
    }

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        return new PipelineTableSchema(TransformColumns(inputSchema));
    }

    private IEnumerable<IColumn> TransformColumns(IPipelineTableSchema input)
    {
        foreach (IColumn column in input.Columns)
        {
            yield return column;
        }

        // Yielded last, so the new column always follows the input columns, the same place where
        // ClassificationTransform appends its CASE column.
        yield return new Column(_settings.ClassificationColumn.OutputColumnId, _settings.ClassificationColumn.Name, _settings.ClassificationColumn.DataType);
    }
}
