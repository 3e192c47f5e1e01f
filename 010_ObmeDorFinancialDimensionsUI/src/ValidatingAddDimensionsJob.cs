using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Jobs;
using ObmeDor.FinancialDimensions;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// Validates the data source (with the model and warehouse rules) and then adds the dimensions;
    /// when validation fails the add job runs with a cancelled token.
    /// </summary>
    public class ValidatingAddDimensionsJob : AggregateJob
    {
        public ValidatingAddDimensionsJob(IValidationJob<DataSourceWithDependenciesRuleSet> validationJob, AddDimensionsJob addDimensionsJob)
        {
            ValidationJob = validationJob;
            AddDimensionsJob = addDimensionsJob;
        }

        public IValidationJob<DataSourceWithDependenciesRuleSet> ValidationJob { get; }

        public AddDimensionsJob AddDimensionsJob { get; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return ValidationJob;
                yield return AddDimensionsJob;
            }
        }
    }
}
