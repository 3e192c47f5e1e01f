using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  public class SourceLookupsImporter : ISourceLookupsImporter
  {
    private readonly ISourceLookupsProvider sourceLookupsProvider;
    private readonly ISourceLookupImporter sourceLookupImporter;

    public SourceLookupsImporter(ISourceLookupsProvider sourceLookupsProvider, ISourceLookupImporter sourceLookupImporter)
    {
      this.sourceLookupsProvider = sourceLookupsProvider;
      this.sourceLookupImporter = sourceLookupImporter;
    }

    /// <summary>
    /// For a single table loader, finds all source lookups where the primary source
    /// table for the pipeline is the foreign key and all the local columns are
    /// in the loaded table. For each source lookup, imports lookup paths and a
    /// lookup column into the pipeline.
    /// </summary>
    public Task ImportAll(IPipeline pipeline, CancellationToken cancellationToken) =>
      ImportForColumns(pipeline,
        pipeline.Loader.StagingSchema.Columns.Select(c => c.Id).ToList(),
        cancellationToken);

    /// <summary>
    /// Only data-source table loaders have source lookups. Every other loader type completes
    /// without change.
    /// </summary>
    public Task ImportForColumns(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds, CancellationToken cancellationToken) =>
      pipeline.Loader.Match(
        async (IFromDataSourceTableLoader dataSourceTableLoader) =>
        {
          IEnumerable<SourceLookup> sourceLookups = await sourceLookupsProvider
            .GetSourceLookups(dataSourceTableLoader, cancellationToken)
            .ConfigureAwait(false);

          // Keeps only the lookups whose foreign-key side is this loader's primary source table,
          // since lookups starting from other tables cannot be resolved from this pipeline's rows.
          foreach (SourceLookup sourceLookup in sourceLookups.Where(l =>
                     l.Relationship.ForeignKey == dataSourceTableLoader.PrimarySourceTable))
          {
            // The importer itself decides whether each lookup's local columns are among the given
            // columns. The imports run one after another, so each one sees the pipeline state left
            // by the previous import.
            await sourceLookupImporter.ImportIfRelatedToColumns(new Pipeline<IFromDataSourceTableLoader>(pipeline),
                columnIds, sourceLookup, cancellationToken)
              .ConfigureAwait(false);
          }
        },
        _ => Task.CompletedTask,
        _ => Task.CompletedTask,
        _ => Task.CompletedTask,
        _ => Task.CompletedTask,
        _ => Task.CompletedTask
      );
  }
}
