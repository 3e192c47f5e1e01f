/*
 * Routes each source-dimension request to the IHasSourceDimensions implementation registered for
 * the data source's package and the requested dimension type. It also wraps add-dimension jobs
 * with a validation step. All three public methods resolve their implementation through
 * GetProvider, so an unregistered package or type fails the same way everywhere. Listing and
 * refresh pass straight through, and only job creation adds behaviour.
 */
using System;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.ClientMessaging;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.FinancialDimensions;

namespace ObmeDor.FinancialDimensionsUI
{
    public class ValidatingSourceDimensionsProvider : IValidatingSourceDimensionsProvider
    {
        /// <summary>
        /// Keyed by data source package id. Each entry can hold several providers, which are told
        /// apart by their DimensionType.
        /// </summary>
        private readonly IIndex<string, IEnumerable<IHasSourceDimensions>> _sourceDimensions;
        private readonly ValidationJobFactory _validationJobFactory;
        private readonly IReadOnlyModel _model;
        private readonly IDataSourceRuleSet _dataSourceRuleSet;
        private readonly IWarehouseUsageRuleSet _warehouseUsageRuleSet;

        public ValidatingSourceDimensionsProvider(IIndex<string, IEnumerable<IHasSourceDimensions>> sourceDimensions,
            ValidationJobFactory validationJobFactory, IReadOnlyModel model, IDataSourceRuleSet dataSourceRuleSet,
            IWarehouseUsageRuleSet warehouseUsageRuleSet)
        {
            _sourceDimensions = sourceDimensions;
            _validationJobFactory = validationJobFactory;
            _model = model;
            _dataSourceRuleSet = dataSourceRuleSet;
            _warehouseUsageRuleSet = warehouseUsageRuleSet;
        }

        public ValidatingAddDimensionsJob CreateAddDimensionsJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection, string sourceDimensionType)
        {
            var addDimensionsJob = GetProvider(dataSource, sourceDimensionType).CreateAddDimensionsJob(dataSource, selection);
            // The validation rule set is built from this data source, the current model, and the
            // data-source and warehouse-usage rules.
            var ruleSet = new DataSourceWithDependenciesRuleSet(dataSource, _model, _dataSourceRuleSet, _warehouseUsageRuleSet);

            // The validation job and the provider's add job are paired in a
            // ValidatingAddDimensionsJob, which is what callers run.
            return new ValidatingAddDimensionsJob(_validationJobFactory.CreateValidationJob(ruleSet), addDimensionsJob);
        }

        public async Task<IReadOnlyList<DimensionViewModel>> BuildDimensionViewModels(IConfiguredDataSource dataSource, string sourceDimensionType, CancellationToken cancellationToken)
        {
            return await GetProvider(dataSource, sourceDimensionType).BuildDimensionViewModels(dataSource, cancellationToken);
        }

        public void RefreshSourceDimensions(IConfiguredDataSource dataSource, IViewStateMessageSender messageSender, string sourceDimensionType)
        {
            GetProvider(dataSource, sourceDimensionType).RefreshSourceDimensions(dataSource, messageSender);
        }

        private IHasSourceDimensions GetProvider(IConfiguredDataSource dataSource, string sourceDimensionType)
        {
            // A data source whose PackageId has no entry in the index fails here, before any
            // provider is consulted.
            if(!_sourceDimensions.TryGetValue(dataSource.PackageId, out var providers))
            {
                // The parameter name given is "PackageId" rather than a method parameter, since
                // the bad value is a property of dataSource.
                throw new ArgumentOutOfRangeException("PackageId", $"Data source {dataSource.PackageId} does not provide source dimensions");
            }

            // Matching uses C# string equality, which is ordinal and case-sensitive. For example,
            // requesting "account" when a provider reports "Account" throws. If two providers
            // share a type, the first in enumeration order wins.
            return providers.FirstOrDefault(d => d.DimensionType == sourceDimensionType)
                ?? throw new ArgumentOutOfRangeException(nameof(sourceDimensionType), $"Data source {dataSource.PackageId} does not provide {sourceDimensionType} dimensions");
        }
    }
}
