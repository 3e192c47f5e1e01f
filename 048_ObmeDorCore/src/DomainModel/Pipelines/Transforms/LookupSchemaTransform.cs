/*
 * Appends one output column per lookup setting to the input schema, after the existing columns and
 * in settings order. With no lookup settings, the input schema object is returned as is. Each
 * added column takes its id, name, final data type and tooltip override from its setting and has
 * no parent column.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class LookupSchemaTransform : ISchemaTransform
{
    private readonly LookupTransformSettings _settings;

    public LookupSchemaTransform(LookupTransformSettings settings)
    {
        _settings = settings;
    }

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        // Materialised once, so the emptiness check and the projection read the same snapshot.
        var lookupSettings = _settings.ColumnSettings.ToArray();

        if (lookupSettings.None())
        {
            return inputSchema;
        }

        var addedColumns = lookupSettings.Select(CreateInitialSchemaColumn);
        
        return new PipelineTableSchema(inputSchema.Columns.Concat(addedColumns));
    }

    private static IColumn CreateInitialSchemaColumn(ILookupSettings lookupSettings)
    {
        return new Column(
            lookupSettings.OutputColumnId,
            lookupSettings.Name,
            lookupSettings.FinalDataType(),
            parentColumnId: null,
            tooltipOverride: lookupSettings.TooltipOverride()
        );
    }
}
