/*
 * Builds the validation rules for a loader that reads from a data source through a query
 * expression, adding them to the rule set shared by data source loaders. The injected resolvers
 * and providers are kept in fields and handed to each rule as it is created. DerivedRules only
 * creates the rules; it does not run them.
 */
using System.Threading;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DataSources.Localization;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

class FromDataSourceQueryLoaderSourceRuleSet : FromDataSourceLoaderSourceRuleSet<IFromDataSourceQueryLoader>, IFromDataSourceQueryLoaderSourceRuleSet
{
    readonly IParameterTokenResolver _parameterTokenResolver;
    readonly IIsDataSourceQueryableJudge _isDataSourceQueryableJudge;
    readonly ILatestDataSourceTextCollectionProvider _dataSourceTextProvider;
    readonly ICultureProvider _cultureProvider;

    public FromDataSourceQueryLoaderSourceRuleSet(
        IDataSourceRuleSet dataSourceRuleSet,
        IParameterTokenResolver parameterTokenResolver,
        IIsDataSourceQueryableJudge isDataSourceQueryableJudge,
        ILatestDataSourceTextCollectionProvider dataSourceTextProvider,
        ICultureProvider cultureProvider) : base(dataSourceRuleSet)
    {
        _parameterTokenResolver = parameterTokenResolver;
        _isDataSourceQueryableJudge = isDataSourceQueryableJudge;
        _dataSourceTextProvider = dataSourceTextProvider;
        _cultureProvider = cultureProvider;
    }

    /// <summary>
    /// As an iterator, this runs step by step only as the sequence is enumerated, so
    /// loader.DataSource.Resolve() and the token scan of loader.Query happen only when a caller
    /// reaches those items. Four fixed rules come first, then one format-specifier rule for each
    /// parameter token; a query with three tokens yields seven rules.
    /// </summary>
    protected override IEnumerable<IValidationRule> DerivedRules(
        ValidationContext validationContext, 
        IFromDataSourceQueryLoader loader, 
        IParameterResolver parameterResolver,
        CancellationToken cancellationToken)
    {
        yield return new FromDataSourceQueryLoaderHasExpressionValidationRule(validationContext, loader);
        yield return new FromQueryLoaderHasQueryableDataSourceValidationRule(validationContext, loader, _isDataSourceQueryableJudge);
        yield return new DataSourceIsQueryableCapabilityNotDeprecatedValidationRule(validationContext, loader.DataSource.Resolve(), _dataSourceTextProvider, _cultureProvider);
        // A new checker is built on each call because it pairs the shared token resolver with the
        // parameterResolver passed in for this validation.
        yield return new PipelineExpressionParametersExistValidationRule(validationContext, loader.Query, new ExpressionParametersExistChecker(_parameterTokenResolver, parameterResolver), ValidationCode.FromSqlLoaderQueryParameterDoesNotExist);

        // The tokens come from the same query text that the existence rule inspects, so each token
        // found there is also checked for a supported format specifier.
        foreach (var parameterToken in _parameterTokenResolver.GetTokens(loader.Query))
            yield return new ParameterTokenFormatSpecifierSupportedValidationRule(validationContext, parameterToken, parameterResolver);
    }
}
