/*
 * Maps each loader kind to the set of columns it treats as system columns: table, query and
 * pipeline loaders return their own SourceSystemColumns, while the other three kinds get a new
 * empty set.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] { typeof(ILoaderSystemColumnsProvider) })]
    public class LoaderSystemColumnsProvider : ILoaderSystemColumnsProvider
    {
        public HashSet<ColumnId> GetSystemColumns(ILoader loader) => loader.Match(
            dataSourceTableLoader => dataSourceTableLoader.SourceSystemColumns,
            dataSourceQueryLoader => dataSourceQueryLoader.SourceSystemColumns,
            dateSettingsLoader => new HashSet<ColumnId>(),
            dataEntryLoader => new HashSet<ColumnId>(),
            pipelineLoader => pipelineLoader.SourceSystemColumns,
            warehouseQueryLoader => new HashSet<ColumnId>());
    }
}
