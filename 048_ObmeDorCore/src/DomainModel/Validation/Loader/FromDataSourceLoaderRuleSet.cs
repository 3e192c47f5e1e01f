/*
 * Base for rule sets of loaders that read from a configured data source. GetRules first gates on
 * the data source: if it is invalid, does not resolve, is not enabled or has settings from a
 * future version, only a single blocking rule is yielded and nothing else is checked. Otherwise
 * the shared rules follow in a fixed order: subclass filter rules, load-type specific rules, key
 * rules, global date filter column rules and subclass derivative rules. All methods are iterators,
 * so no check or version lookup runs until the result is enumerated.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.IncrementalLoad;
using ObmeDor.Core.DomainModel.Validation.Partitioning;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

/// <summary>
/// Base class for rule sets whichs load data from a data source.
/// </summary>
/// <typeparam name="TLoader">The loader type.</typeparam>
public abstract class FromDataSourceLoaderRuleSet<TLoader>
    where TLoader : IFromDataSourceLoader
{
    /// <summary>
    /// Sub-rule-sets delegated to per load type, plus the version checker used for the gate in
    /// GetRules.
    /// </summary>
    private readonly TimestampColumnSettingsRuleSet     _timestampColumnSettingsRuleSet;
    private readonly BulkIncrementalPartitioningRuleSet _bulkIncrementalPartitioningRuleSet;
    private readonly PartitioningSettingsRuleSet        _partitioningSettingsRuleSet;
    private readonly AutoSourceLoadRuleSet              _autoSourceLoadRuleSet;
    private readonly LoaderKeysRuleSet                  _loaderKeysRuleSet;
    private readonly IDataSourceVersionChecker          _dataSourceVersionChecker;

    protected FromDataSourceLoaderRuleSet(
        TimestampColumnSettingsRuleSet timestampColumnSettingsRuleSet,
        BulkIncrementalPartitioningRuleSet bulkIncrementalPartitioningRuleSet,
        PartitioningSettingsRuleSet partitioningSettingsRuleSet,
        AutoSourceLoadRuleSet autoSourceLoadRuleSet,
        LoaderKeysRuleSet loaderKeysRuleSet,
        IDataSourceVersionChecker dataSourceVersionChecker)
    {
        _timestampColumnSettingsRuleSet = timestampColumnSettingsRuleSet;
        _bulkIncrementalPartitioningRuleSet = bulkIncrementalPartitioningRuleSet;
        _partitioningSettingsRuleSet = partitioningSettingsRuleSet;
        _autoSourceLoadRuleSet = autoSourceLoadRuleSet;
        _loaderKeysRuleSet = loaderKeysRuleSet;
        _dataSourceVersionChecker = dataSourceVersionChecker;
    }

    /// <summary>
    /// Enumerating this calls loader.DataSource.Resolve and the version checker, so each
    /// enumeration repeats those lookups.
    /// </summary>
    public IEnumerable<IValidationRule> GetRules(
        ValidationContext validationContext,
        TLoader loader,
        IParameterResolver parameterResolver)
    {
        // The short-circuit matters: Resolve is only called when IsValid holds. A null result or a
        // disabled source both fall into this branch and report only that the data source is
        // missing or unusable.
        if (!loader.DataSource.IsValid || loader.DataSource.Resolve() is not { Enabled: true } dataSource)
        {
            yield return new DataSourceExistsValidationRule(validationContext, loader.DataSource);
            yield break;
        }

        // The check is made with CancellationToken.None, so it cannot be cancelled from here.
        var isFutureSettings = _dataSourceVersionChecker
            .IsSettingsFromFuture(dataSource.Settings, dataSource.PackageId, CancellationToken.None);

        if (isFutureSettings)
        {
            // The flag passed here is always true, because this branch is only reached when it is.
            yield return new DataSourceIsNotFromFutureValidationRule(
                validationContext,
                dataSource,
                isFutureSettings);
            // Stops here, since the remaining rules would be checked against settings this version
            // cannot read.
            yield break;
        }

        foreach (var rule in GetLoaderValidationRules(
                     validationContext,
                     loader,
                     dataSource,
                     parameterResolver))
        {
            yield return rule;
        }
    }

    private IEnumerable<IValidationRule> GetLoaderValidationRules(
        ValidationContext validationContext,
        TLoader loader,
        IConfiguredDataSource dataSource,
        IParameterResolver parameterResolver)
    {
        // Filter rules come first and are supplied by the subclass, for example for table or query
        // sources.
        foreach (var filterSqlRule in SourceFilterRules(validationContext, loader, parameterResolver))
        {
            yield return filterSqlRule;
        }

        // SourceLoadType holds one value, so at most one of the Incremental, Partitioned and Auto
        // blocks yields rules.
        if (loader is { SourceLoadType: SourceLoadType.Incremental })
        {
            // When the loader overrides the source's incremental settings, its own settings are
            // validated. Otherwise the settings inherited from the data source are used, with the
            // same schemas and keys in both cases.
            if (loader.OverrideSourceIncrementalSettings)
            {
                foreach (var rule in _timestampColumnSettingsRuleSet.GetRulesForOverrideSettings(
                             validationContext,
                             loader.ConfiguredSourceIncrementalSettings.IncrementalLoadSettings,
                             loader.SourceSchema,
                             loader.StagingSchema,
                             loader.Keys))
                {
                    yield return rule;
                }
            }
            else
            {
                foreach (var rule in _timestampColumnSettingsRuleSet.GetRulesForInheritedSettings(
                             validationContext,
                             dataSource.IncrementalLoadSettings,
                             loader.SourceSchema,
                             loader.StagingSchema,
                             loader.Keys))
                {
                    yield return rule;
                }
            }

            // Bulk incremental partition rules apply only to incremental loads that enable them.
            if (loader is { BulkIncrementalPartition: { Enabled: true } })
            {
                foreach (var rule in _bulkIncrementalPartitioningRuleSet.GetRules(
                             validationContext,
                             loader.BulkIncrementalPartition,
                             loader.SourceSchema,
                             loader.StagingSchema))
                {
                    yield return rule;
                }
            }
        }

        if (loader is { SourceLoadType: SourceLoadType.Partitioned })
        {
            foreach (var rule in _partitioningSettingsRuleSet.GetRules(
                         validationContext,
                         loader.PartitionConfiguration,
                         loader.SourceSchema,
                         loader.StagingSchema,
                         loader.Keys))
            {
                yield return rule;
            }
        }

        if (loader is { SourceLoadType: SourceLoadType.Auto })
        {
            foreach (var rule in _autoSourceLoadRuleSet.GetRules(
                         validationContext,
                         loader.AutoLoadSettings,
                         loader.SourceSchema,
                         loader.StagingSchema))
            {
                yield return rule;
            }
        }

        // Key rules run for every load type and receive only the context.
        foreach (var rule in _loaderKeysRuleSet.GetRules(validationContext))
        {
            yield return rule;
        }

        // Both column rules are yielded only when the filter is on and names its own date column.
        if (loader.GlobalDateFilterSettings is { IsEnabled: true, HasSpecificDateColumn: true })
        {
            yield return new GlobalDateFilterColumnExistsValidationRule(validationContext, loader);
            yield return new GlobalDateFilterColumnIsValidDataTypeValidationRule(validationContext, loader);
        }

        // Derivative rules come last and are supplied by the subclass.
        foreach (var derivativeRule in DerivativeRules(validationContext, loader, parameterResolver))
        {
            yield return derivativeRule;
        }
    }

    protected abstract IEnumerable<IValidationRule> SourceFilterRules(
        ValidationContext validationContext,
        TLoader loader,
        IParameterResolver parameterResolver);

    protected abstract IEnumerable<IValidationRule> DerivativeRules(
        ValidationContext validationContext,
        TLoader loader,
        IParameterResolver parameterResolver);
}
