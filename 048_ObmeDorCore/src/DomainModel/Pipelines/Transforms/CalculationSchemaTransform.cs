/*
 * Extends a table schema with one generated column per configured calculation, appended after the
 * input columns in settings order. When there are no calculation settings, the input schema object
 * itself is returned unchanged. The injected generator decides each new column's shape; this class
 * only decides whether they are added and where.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class CalculationSchemaTransform : ISchemaTransform
{
    private readonly CalculationTransformSettings _settings;
    private readonly ICalculationSchemaColumnGenerator _calculationSchemaColumnGenerator;

    public CalculationSchemaTransform(
        CalculationTransformSettings settings,
        ICalculationSchemaColumnGenerator calculationSchemaColumnGenerator
    )
    {
        _settings = settings;
        _calculationSchemaColumnGenerator = calculationSchemaColumnGenerator;
    }

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        var calculationSettings = _settings.ColumnSettings;

        if (calculationSettings.None())
        {
            return inputSchema;
        }

        // Select is deferred, so the generator runs only when the new schema enumerates this
        // sequence.
        var addedColumns = calculationSettings.Select(c => _calculationSchemaColumnGenerator.GenerateSchemaColumn(c));

        return new PipelineTableSchema(inputSchema.Columns.Concat(addedColumns));
    }
}
