/*
 * Finds the tables and selected columns that pipelines in a data source's enclosing model load
 * from that data source. The provider climbs to the ancestor model resource and searches its
 * descendant pipelines. It keeps one entry per pipeline whose loader reads a primary table from
 * this data source.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.DataSource;

[SingleInstance(As = [typeof(IDataSourceModelSchemaProvider)])]
public class DataSourceModelSchemaProvider : IDataSourceModelSchemaProvider
{
    private readonly IInsecureResourceService _resourceService;

    public DataSourceModelSchemaProvider(IInsecureResourceService insecureResourceService)
    {
        _resourceService = insecureResourceService;
    }

    public TableAndColumns[] GetTablesAndColumns(IDataSourceResource dataSourceResource)
    {
        var dataSource = dataSourceResource as DataSourceResource;
        var modelResource = dataSource != null
            ? dataSource.FindResourceInAncestors<ModelResource>(_resourceService).OrNull()
            : null;

        if (modelResource is null)
        {
            // The result is null, not an empty array, when the resource is not a
            // DataSourceResource or has no model ancestor.
            return default;
        }

        var results = GetPipelines(modelResource)
            .Select(
                pipeline => GetTableAndColumns(
                    pipeline.Data,
                    dataSourceResource.Data.Id))
            .NotNull()
            .ToArray();

        // Finding no matching pipeline also yields null rather than an empty array.
        if (results.Length == 0) return default;

        return results;
    }

    private IEnumerable<PipelineResource> GetPipelines(ModelResource modelResource)
    {
        return _resourceService
            .SearchDescendantResourcesOfType<PipelineResource>(modelResource.Id);
    }

    private static TableAndColumns GetTableAndColumns(IPipelineState pipeline, DomainObjectId dataSourceId)
    {
        // Pipelines that load from something other than a data source table, or from another data
        // source, return null here and are dropped by NotNull in the caller.
        if (pipeline.Loader is not IFromDataSourceTableLoaderState loader)
        {
            return null;
        }

        if (!loader.DataSource.Id.Equals(dataSourceId))
        {
            return null;
        }

        var primarySourceTable = loader.PrimarySourceTable;
        // A loader with no primary table chosen yet contributes nothing.
        if (primarySourceTable == null)
        {
            return null;
        }

        return new TableAndColumns(primarySourceTable, loader.SelectedColumns);
    }
}
