/*
 * Decides whether a loader state has source filters beyond those driven by system parameters. The
 * state is first hydrated into a loader and then matched by kind, and only data source table and
 * data source query loaders can answer true. For those loaders, the data source's system parameter
 * names are collected first.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class LoaderHasCustomSourceFiltersJudge : ILoaderHasCustomSourceFiltersJudge
{
    public LoaderHasCustomSourceFiltersJudge(ILoaderHydrater loaderHydrater, 
                                             IPipelineReferenceFactory pipelineReferenceFactory,
                                             IDataSourceReferenceFactory dataSourceReferenceFactory)
    {
        _loaderHydrater = loaderHydrater;
        _pipelineReferenceFactory = pipelineReferenceFactory;
        _dataSourceReferenceFactory = dataSourceReferenceFactory;
    }

    public bool HasCustomSourceFilters(ILoaderState loader) =>
       _loaderHydrater.Hydrate(loader, _pipelineReferenceFactory, _dataSourceReferenceFactory).Match(
            dataSourceTableLoader => HasCustomSourceFilter(dataSourceTableLoader),
            dataSourceQueryLoader => HasCustomSourceFilter(dataSourceQueryLoader),
            dateSettingsLoader => false,
            dataEntryLoader => false,
            pipelineLoader => false,
            warehouseQueryLoader => false);

    private static bool HasCustomSourceFilter(IFromDataSourceLoader loader)
    {
        var systemParameterNames = loader.DataSource.Resolve().SystemParameters
                                         .ToHashSet(p => p.Name);
        // Any clause whose value is a column, a literal, a non-system parameter or missing makes
        // the result true. No clauses gives false, and clauses that use only system parameters
        // also give false.
        return loader.FilterSettings.RootClauseGroup
                     .Clauses()
                     .Aggregate(false, (r, clause) => r || !ValueExpressionUsesSystemParameters(clause, systemParameterNames));
    }

    /// <summary>
    /// A null value expression counts as not using system parameters, so that clause is treated as
    /// custom.
    /// </summary>
    private static bool ValueExpressionUsesSystemParameters(LoaderClause clause, HashSet<ParameterName> systemParameterNames) =>
        clause.ValueExpression?.Match(
            column => false,
            literal => false,
            parameter => systemParameterNames.Contains(parameter.Name)) ?? false;

    private readonly ILoaderHydrater _loaderHydrater;
    private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
    private readonly IDataSourceReferenceFactory _dataSourceReferenceFactory;
}
