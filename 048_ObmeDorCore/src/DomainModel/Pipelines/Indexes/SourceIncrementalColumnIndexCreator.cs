/*
 * Creates a staging-only index on the timestamp column used for incremental source loads. The
 * column is found by database name in the source schema and then mapped by column id into the
 * staging schema. If either step finds nothing, no index is created.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

[SingleInstance(As = [typeof(ISourceIncrementalColumnIndexCreator)])]
internal class SourceIncrementalColumnIndexCreator : ISourceIncrementalColumnIndexCreator
{
    public IEnumerable<ISystemPipelineIndex> Create(DerivedSourceLoadSettings settings,
        IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema)
    {
        return settings.IncrementalLoadSettings
            .Safe(incremental => Create(incremental, sourceSchema, stagingSchema))
            .AsIEnumerable();
    }

    private static Maybe<ISystemPipelineIndex> Create(IncrementalLoadTimestampColumnSettings settings,
        IPipelineTableSchema sourceSchema,
        IPipelineTableSchema stagingSchema)
    {
        // SingleOrDefault throws if more than one source column has the configured database name.
        // No match returns null and therefore no index.
        IColumn? sourceColumn = sourceSchema.Columns.SingleOrDefault(c => (string?)c.Name.Database == settings.ColumnName);

        if (sourceColumn == null)
            return Maybe.None<ISystemPipelineIndex>();

        // The staging lookup uses the source column's id, so the staging column must carry the
        // same id as its source column.
        IColumn? stagingColumn = stagingSchema[sourceColumn.Id];

        if (stagingColumn == null)
            return Maybe.None<ISystemPipelineIndex>();

        var column = new PipelineIndexColumn(PipelineIndexColumnId.New(), new LocalColumnReference(stagingColumn));
        var index = new SystemPipelineIndex(SystemIndexText.SourceIncrementalIndexName,
            SystemIndexText.SourceIncrementalIndexDesc, false, column.ToEnumerable(),
            PipelineIndexLocation.Staging);

        return index;
    }
}
