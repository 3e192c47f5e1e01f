/*
 * Builds the add-organisation-hierarchies job for a data source, paired with a validation job. The
 * package-specific factory is chosen from the injected list by matching the data source's
 * PackageId. A rule set is then built from the data source, the model and the data-source and
 * warehouse-usage rules. The validation job and the package's add job are combined into one
 * ValidatingAddDimensionsJob.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensionsUI;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public class ValidatingDynamicsAxAddOrgHierarchiesJobFactory : IValidatingDynamicsAxAddOrgHierarchiesJobFactory
    {
        private readonly ValidationJobFactory _validationJobFactory;
        private readonly IReadOnlyModel _model;
        private readonly IDataSourceRuleSet _dataSourceRuleSet;
        private readonly IWarehouseUsageRuleSet _warehouseUsageRuleSet;
        private readonly IReadOnlyCollection<IDynamicsAxAddOrgHierarchiesJobFactory> _factories;

        public ValidatingDynamicsAxAddOrgHierarchiesJobFactory(
            IEnumerable<IDynamicsAxAddOrgHierarchiesJobFactory> factories,
            ValidationJobFactory validationJobFactory,
            IReadOnlyModel model,
            IDataSourceRuleSet dataSourceRuleSet,
            IWarehouseUsageRuleSet warehouseUsageRuleSet)
        {
            _validationJobFactory = validationJobFactory;
            _model = model;
            _dataSourceRuleSet = dataSourceRuleSet;
            _warehouseUsageRuleSet = warehouseUsageRuleSet;
            // The injected factories are copied into a list once, so every call searches the same
            // factories in the same order.
            _factories = factories.ToList();
        }

        public ValidatingAddDimensionsJob CreateAddOrgHierarchiesJob(
            IConfiguredDataSource dataSource,
            IReadOnlyCollection<long> selection)
        {
            // If two factories report the same AppliesTo, the first in injection order wins. With
            // no match, including an empty list, ArgumentOutOfRangeException is thrown before any
            // rule set or validation job is made.
            var addOrgHierarchiesJobFactory = _factories.FirstOrDefault(f => f.AppliesTo == dataSource.PackageId)
                                              ?? throw new ArgumentOutOfRangeException("PackageId");

            var ruleSet = new DataSourceWithDependenciesRuleSet(dataSource, _model, _dataSourceRuleSet, _warehouseUsageRuleSet);
            var validationJob = _validationJobFactory.CreateValidationJob(ruleSet);
            // The add job is created here, when this method is called, and not when the validation
            // finishes.
            return new ValidatingAddDimensionsJob(validationJob, addOrgHierarchiesJobFactory.CreateAddOrgHierarchiesJob(dataSource, selection));
        }
    }
}
