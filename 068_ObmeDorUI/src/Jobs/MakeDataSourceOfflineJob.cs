/*
 * Combines four jobs to take a data source offline: validate the data source with its
 * dependencies, test its connection, set it offline, then save the data source resource. The
 * children are yielded in that fixed order, whatever order the constructor takes them in. Each
 * child is also exposed as a property.
 */
namespace ObmeDor.UI.Jobs
{
    #region Using Directives

    using System.Collections.Generic;

    using Pelvazo.Attributes;
    using ObmeDor.Core.DomainModel.Processing;
    using ObmeDor.Core.DomainModel.Processing.Jobs;
    using ObmeDor.Core.DomainModel.Validation.DataSource;
    using ObmeDor.Core.Jobs;

    #endregion

    [NoAutomaticRegistration]
    internal class MakeDataSourceOfflineJob
    : AggregateJob,
        IMakeDataSourceOfflineJob
    {
        /// <summary>
        /// Parameter order differs from the yield order; assignment is by name, so reordering
        /// parameters does not change the order of the children.
        /// </summary>
        public MakeDataSourceOfflineJob(
            IValidationJob<IDataSourceWithDependenciesRuleSet> validateDataSourceResourceJob,
            ITestDataSourceConnectionJob testDataSourceConnectionJob,
            ISaveDataSourceResourceJob saveDataSourceResourceJob,
            ConfigureOfflineDataSourceJob configureOfflineDataSourceJob)
        {
            ValidateDataSourceJob = validateDataSourceResourceJob;
            SaveDataSourceResourceJob = saveDataSourceResourceJob;
            TestDataSourceConnectionJob = testDataSourceConnectionJob;
            ConfigureOfflineDataSourceJob = configureOfflineDataSourceJob;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.TerminateAndBubbleException;

        /// <summary>
        /// The offline flag is set only after validation and the connection test, and the save job
        /// is yielded last, after the flag has changed.
        /// </summary>
        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return ValidateDataSourceJob;
                yield return TestDataSourceConnectionJob;
                yield return ConfigureOfflineDataSourceJob;
                yield return SaveDataSourceResourceJob;
            }
        }

        public IValidationJob<IDataSourceWithDependenciesRuleSet> ValidateDataSourceJob { get; }

        public ISaveDataSourceResourceJob SaveDataSourceResourceJob { get; }

        public ITestDataSourceConnectionJob TestDataSourceConnectionJob { get; }

        public ConfigureOfflineDataSourceJob ConfigureOfflineDataSourceJob { get; }
    }
}
