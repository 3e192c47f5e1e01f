/*
 * Builds the validation rules for a loader that reads tables from a data source, adding to the
 * rules of the base rule set, which receives the same data-source rule set. The rules are produced
 * lazily, in order. First comes a check that a primary source table is set. Table-existence rules
 * follow only when it is. Last come the full data-source rule sets of every other data source the
 * loader reaches through virtual data suppliers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromDataSourceTableLoaderSourceRuleSet
    : FromDataSourceLoaderSourceRuleSet<IFromDataSourceTableLoader>, IFromDataSourceTableLoaderSourceRuleSet
{
    public FromDataSourceTableLoaderSourceRuleSet(
        IVirtualDataSuppliersProvider virtualDataSuppliersProvider,
        IDataSourceRuleSet dataSourceRuleSet)
        : base(dataSourceRuleSet)
    {
        _virtualDataSuppliersProvider = virtualDataSuppliersProvider;
        // Kept here as well as passed to the base, so the rules of the extra data sources come
        // from the same rule set.
        _dataSourceRuleSet = dataSourceRuleSet;
    }

    protected override IEnumerable<IValidationRule> DerivedRules(ValidationContext validationContext,
        IFromDataSourceTableLoader loader, IParameterResolver parameterResolver, CancellationToken cancellationToken)
    {
        // Yielded unconditionally, so a missing primary table is still reported even though the
        // existence checks below are skipped.
        yield return new FromDataSourceTableLoaderHasPrimarySourceTableValidationRule(validationContext,
            loader);

        if (loader.PrimarySourceTable is not null)
        {
            // Resolve() runs only when the flag is set, because && short-circuits. With additional
            // sources in play, the primary table must still exist in the primary data source,
            // while explicitly selected tables may come from any of the loader's data sources.
            if (loader.IncludeTablesFromAdditionalDataSources && loader.DataSource.Resolve().AdditionalDataSources.Any())
            {
                yield return new PrimarySourceTableExistsInPrimaryDataSourceValidationRule(validationContext, loader);

                foreach (var sourceTable in loader.AdditionalSourceTables.ExplicitTableSelection)
                {
                    yield return new TableExistsInLoaderDataSourcesValidationRule(validationContext, sourceTable, loader);
                }
            }
            else
            {
                // Otherwise every table is checked against the loader's one data source. For
                // example, two explicit tables plus the primary table give three existence rules.
                var sourceTables = loader.AdditionalSourceTables.ExplicitTableSelection.Concat(
                    loader.PrimarySourceTable.ToEnumerableOrEmpty() );

                foreach (var sourceTable in sourceTables)
                {
                    yield return new TableExistsInDataSourceValidationRule(validationContext, sourceTable,
                        loader.DataSource);
                }
            }
        }

        foreach (var rule in GetAdditionalDataSourceRules(validationContext, loader, cancellationToken))
        {
            yield return rule;
        }
    }

    private IEnumerable<IValidationRule> GetAdditionalDataSourceRules(ValidationContext validationContext,
        IFromDataSourceTableLoader loader, CancellationToken cancellationToken)
    {
        // Distinct compares the data source objects themselves, while the filter drops any whose
        // Id matches the loader's own data source. Each remaining source contributes its whole
        // rule set.
        return _virtualDataSuppliersProvider.GetVirtualDataSuppliers(loader)
            .Select(ds => ds.DataSource)
            .Distinct()
            .Where(ds => ds.Id != loader.DataSource.Id)
            .SelectMany(ruleSetDataSource => _dataSourceRuleSet.GetRules(validationContext, ruleSetDataSource,
                cancellationToken));
    }

    private IVirtualDataSuppliersProvider _virtualDataSuppliersProvider;
    private readonly IDataSourceRuleSet _dataSourceRuleSet;
}
