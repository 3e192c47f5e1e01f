/*
 * Entry point for loader validation. The context is copied with the loader set, and the loader is
 * handed to the rule set for its kind: data-source table, data-source query, date settings, data
 * entry, pipeline or warehouse query. Each rule set returns its own lazy sequence, which this
 * method passes on unchanged.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.DataSource;

using IParameterResolver = ObmeDor.Core.DomainModel.Parameters.IParameterResolver;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

public class LoaderRuleSet
{
    private readonly
        FromDataSourceTableLoaderRuleSet _fromDataSourceTableLoaderRuleSet;

    private readonly
        FromDataSourceQueryLoaderRuleSet _fromDataSourceQueryLoaderRuleSet;

    /// <summary>
    /// Held through its interface, unlike the other rule sets, which are concrete classes.
    /// </summary>
    private readonly IFromDateSettingsLoaderRuleSet
        _fromDateSettingsLoaderRuleSet;

    private readonly FromDataEntryLoaderRuleSet _fromDataEntryLoaderRuleSet;

    private readonly FromPipelineLoaderRuleSet _fromPipelineLoaderRuleSet;

    private readonly FromWarehouseQueryLoaderRuleSet _fromWarehouseQueryLoaderRuleSet;


    public LoaderRuleSet(
        FromDataSourceTableLoaderRuleSet fromDataSourceTableLoaderRuleSet,
        FromDataSourceQueryLoaderRuleSet fromDataSourceQueryLoaderRuleSet,
        IFromDateSettingsLoaderRuleSet fromDateSettingsLoaderRuleSet,
        FromDataEntryLoaderRuleSet fromDataEntryLoaderRuleSet,
        FromPipelineLoaderRuleSet fromPipelineLoaderRuleSet,
        FromWarehouseQueryLoaderRuleSet fromWarehouseQueryLoaderRuleSet
    )
    {
        _fromDataSourceTableLoaderRuleSet = fromDataSourceTableLoaderRuleSet;
        _fromDataSourceQueryLoaderRuleSet = fromDataSourceQueryLoaderRuleSet;
        _fromDateSettingsLoaderRuleSet = fromDateSettingsLoaderRuleSet;
        _fromDataEntryLoaderRuleSet = fromDataEntryLoaderRuleSet;
        _fromPipelineLoaderRuleSet = fromPipelineLoaderRuleSet;
        _fromWarehouseQueryLoaderRuleSet = fromWarehouseQueryLoaderRuleSet;
    }

    /// <summary>
    /// The resolver goes only to the data-source and warehouse-query rule sets, and the connection
    /// provider only to the warehouse-query one.
    /// </summary>
    public IEnumerable<IValidationRule> GetRules(
        ValidationContext validationContext,
        ILoader loader,
        IParameterResolver parameterResolver,
        IModelConnectionProvider modelConnectionProvider)
    {
        // Sets the loader on a copy of the context, so every rule built downstream reports against
        // this loader without the caller's context changing.
        validationContext = validationContext with { Loader = loader };

        // Match takes one handler per loader interface, and the handler it picks supplies the
        // rules. Each lambda captures the updated context.
        return loader.Match<IEnumerable<IValidationRule>>(
            (IFromDataSourceTableLoader dataSourceTableLoader) => _fromDataSourceTableLoaderRuleSet.GetRules(validationContext, dataSourceTableLoader, parameterResolver),
            (IFromDataSourceQueryLoader dataSourceQueryLoader) => _fromDataSourceQueryLoaderRuleSet.GetRules(validationContext, dataSourceQueryLoader, parameterResolver),
            (IFromDateSettingsLoader dateSettingsLoader) => _fromDateSettingsLoaderRuleSet.GetRules(validationContext, dateSettingsLoader),
            (IFromDataEntryLoader dataEntryLoader) => _fromDataEntryLoaderRuleSet.GetRules(validationContext, dataEntryLoader),
            (IFromPipelineLoader pipelineLoader) => _fromPipelineLoaderRuleSet.GetRules(validationContext, pipelineLoader),
            (IFromWarehouseQueryLoader warehouseQueryLoader) => _fromWarehouseQueryLoaderRuleSet.GetRules(validationContext, warehouseQueryLoader, parameterResolver, modelConnectionProvider));
    }
}
