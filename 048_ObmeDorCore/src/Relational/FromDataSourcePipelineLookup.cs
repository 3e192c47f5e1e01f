/*
 * Indexes pipelines whose loader reads a data source table with a primary source table, keyed by
 * data source id plus table, and keeps each loader's resolved data source by id. Both maps are
 * built once in the constructor; the two getters only read them.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.Relational;

public class FromDataSourcePipelineLookup : IFromDataSourcePipelineLookup
{
    private readonly ILookup<DataSourceTable, IPipeline> _lookup;
    private readonly IDictionary<DomainObjectId, IConfiguredDataSource> _dataSources;

    public FromDataSourcePipelineLookup(IEnumerable<IPipeline> pipelines)
    {
        var tuples = new List<(DataSourceTable DataSourceTable, IPipeline Pipeline)>();
        var dataSources= new List<IConfiguredDataSource>();

        // Distinct skips equal pipelines so one is not listed twice under the same key.
        foreach (var pipeline in pipelines.Distinct())
        {
            if (pipeline.Loader is not IFromDataSourceTableLoader fromTable)
            {
                continue;
            }

            // Loaders without a primary source table have no key and are left out.
            if (fromTable.PrimarySourceTable is null)
            {
                continue;
            }

            var dataSourceTable = new DataSourceTable(fromTable.DataSource.Id, fromTable.PrimarySourceTable);

            tuples.Add((dataSourceTable, pipeline));
            dataSources.Add(fromTable.DataSource.Resolve());
        }

        _lookup = tuples.ToLookup(p => p.DataSourceTable, p => p.Pipeline);
        _dataSources = dataSources.ToDictionarySafe(d => d.Id);
    }

    public IEnumerable<IPipeline> GetPipelinesFromTable(DomainObjectId dataSourceId, VirtualTableId table)
    {
        var key = new DataSourceTable(dataSourceId,
            table);

        // An unknown key yields an empty sequence rather than an exception.
        return _lookup[key];
    }

    public IConfiguredDataSource GetDataSource(DomainObjectId dataSourceId)
    {
        return _dataSources.Get(dataSourceId);
    }

    /// <summary>
    /// Record value equality lets a freshly built key match the stored ones.
    /// </summary>
    private record DataSourceTable(DomainObjectId DataSource, VirtualTableId Table)
    {
    }
}
