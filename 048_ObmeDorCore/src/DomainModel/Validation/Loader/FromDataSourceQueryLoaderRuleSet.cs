/*
 * Builds the validation rules for loaders that read from a data source through a query, on top of
 * the shared from-data-source loader rule set. The base class gets the shared sub-rule-sets and
 * the version checker, and this class keeps the services that its own overrides use.
 * SourceFilterRules connects the source filter rule set to a filter-clause rule set factory bound
 * to one loader and one parameter resolver. DerivativeRules yields rules lazily, checking schema
 * and query freshness, presence and validity of the query, queryability of the data source, the
 * parameter tokens in the query, and selection of the incremental load column.
 */
using System.Collections.Generic;

using GarmeFen.Core.Cultures;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DataSources.Localization;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.IncrementalLoad;
using ObmeDor.Core.DomainModel.Validation.Partitioning;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.Core.Relational.Query;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

/// <summary>
/// The generic base is closed over IFromDataSourceQueryLoader, so both overrides receive that
/// loader type.
/// </summary>
public class FromDataSourceQueryLoaderRuleSet : FromDataSourceLoaderRuleSet<IFromDataSourceQueryLoader> {
    /// <summary>
    /// Of the twelve dependencies, six go to the base constructor and the other six are stored here
    /// for the overrides below.
    /// </summary>
    public FromDataSourceQueryLoaderRuleSet(IParameterTokenResolver parameterTokenResolver,
                                            TimestampColumnSettingsRuleSet timestampColumnSettingsRuleSet,
                                            BulkIncrementalPartitioningRuleSet bulkIncrementalPartitioningRuleSet,
                                            PartitioningSettingsRuleSet partitioningSettingsRuleSet,
                                            AutoSourceLoadRuleSet autoSourceLoadRuleSet,
                                            SourceFilterRuleSet sourceFilterRuleSet,
                                            FromDataSourceQueryLoaderFilterClauseRuleSet
                                                fromDataSourceQueryLoaderFilterClauseRuleSet,
                                            LoaderKeysRuleSet loaderKeysRuleSet,
                                            IDataSourceVersionChecker dataSourceVersionChecker,
                                            IIsDataSourceQueryableJudge isDataSourceQueryableJudge,
                                            ILatestDataSourceTextCollectionProvider dataSourceTextProvider,
                                            ICultureProvider cultureProvider) : base(timestampColumnSettingsRuleSet,
        bulkIncrementalPartitioningRuleSet, partitioningSettingsRuleSet, autoSourceLoadRuleSet, loaderKeysRuleSet,
        dataSourceVersionChecker) {
        _parameterTokenResolver                    = parameterTokenResolver;
        _sourceFilterRuleSet                       = sourceFilterRuleSet;
        _fromDataSourceQueryLoaderFilterClauseRuleSet = fromDataSourceQueryLoaderFilterClauseRuleSet;
        _isDataSourceQueryableJudge                = isDataSourceQueryableJudge;
        _dataSourceTextProvider                    = dataSourceTextProvider;
        _cultureProvider                           = cultureProvider;
    }

    protected override IEnumerable<IValidationRule> SourceFilterRules(
        ValidationContext validationContext, IFromDataSourceQueryLoader loader,
        IParameterResolver parameterResolver) {
        // The factory is built on each call because it captures this loader and this parameter
        // resolver. It is then passed to the shared source filter rule set.
        ILoaderFilterClauseRuleSetFactory ruleSetFactory =
            new FromDataSourceQueryLoaderFilterClauseRuleSetFactory(loader, parameterResolver,
                _fromDataSourceQueryLoaderFilterClauseRuleSet);

        return _sourceFilterRuleSet.GetRules(validationContext, loader, ruleSetFactory);
    }

    /// <summary>
    /// This is an iterator, so nothing runs until the caller enumerates it. Each rule is created as
    /// the sequence is walked, so a caller that stops early skips the data source resolution and
    /// the token scan further down.
    /// </summary>
    protected override IEnumerable<IValidationRule> DerivativeRules(
        ValidationContext validationContext, IFromDataSourceQueryLoader loader,
        IParameterResolver parameterResolver) {
        yield return new FromDataSourceQueryLoaderSourceSchemaIsFreshValidationRule(validationContext, loader);
        yield return new FromDataSourceQueryLoaderQueryIsFreshValidationRule(validationContext, loader);
        yield return new FromDataSourceQueryLoaderHasExpressionValidationRule(validationContext, loader);
        yield return new FromQueryLoaderExpressionValidValidationRule(validationContext, loader);
        yield return new FromQueryLoaderHasQueryableDataSourceValidationRule(validationContext, loader,
            _isDataSourceQueryableJudge);
        // The data source is resolved once here and shared by the deprecated-capability rule and
        // the incremental-column rule. Resolution happens even when loader.DataSource.IsValid is
        // false, because only the last rule is guarded by that flag.
        IConfiguredDataSource dataSource = loader.DataSource.Resolve();

        yield return new DataSourceIsQueryableCapabilityNotDeprecatedValidationRule(validationContext, dataSource,
            _dataSourceTextProvider, _cultureProvider);

        // The raw query text goes in with a checker built from the token resolver and the
        // parameter resolver. Failures carry the missing-parameter code for from-SQL queries.
        yield return new PipelineExpressionParametersExistValidationRule(validationContext, loader.Query,
            new ExpressionParametersExistChecker(_parameterTokenResolver, parameterResolver),
            ValidationCode.FromSqlLoaderQueryParameterDoesNotExist);

        // One format-specifier rule is yielded per token the resolver finds in the query. A query
        // with three tokens gives three such rules, and a query with none gives none.
        foreach (ParameterToken token in _parameterTokenResolver.GetTokens(loader.Query)) {
            yield return new ParameterTokenFormatSpecifierSupportedValidationRule(validationContext, token,
                parameterResolver);
        }

        // The incremental-column check is added only when the loader uses its data source's
        // incremental settings and the data source reference is valid. Loaders that override those
        // settings get no such rule.
        if (!loader.OverrideSourceIncrementalSettings && loader.DataSource.IsValid) {
            yield return
                new FromDataSourceQueryLoaderDataSourceIncrementalLoadColumnIsSelectedValidationRule(
                    validationContext, dataSource,
                    loader.SourceSchema,
                    loader.StagingSchema);
        }
    }

    private readonly IParameterTokenResolver _parameterTokenResolver;
    private readonly SourceFilterRuleSet _sourceFilterRuleSet;
    private readonly FromDataSourceQueryLoaderFilterClauseRuleSet _fromDataSourceQueryLoaderFilterClauseRuleSet;
    private readonly IIsDataSourceQueryableJudge _isDataSourceQueryableJudge;
    private readonly ILatestDataSourceTextCollectionProvider _dataSourceTextProvider;
    private readonly ICultureProvider _cultureProvider;
}
