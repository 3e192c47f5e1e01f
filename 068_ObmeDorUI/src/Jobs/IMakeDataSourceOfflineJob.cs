/*
 * Contract for taking a data source offline, with sub-jobs for validation, saving the data source,
 * testing its connection and configuring the offline source. Every getter may return null, so
 * check each one before reading it.
 */
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    public interface IMakeDataSourceOfflineJob : IJob
    {
        IValidationJob<IDataSourceWithDependenciesRuleSet> ValidateDataSourceJob { [CanBeNull] get; }
        
        ISaveDataSourceResourceJob SaveDataSourceResourceJob { [CanBeNull] get; }
        
        ITestDataSourceConnectionJob TestDataSourceConnectionJob { [CanBeNull] get; }
        
        ConfigureOfflineDataSourceJob ConfigureOfflineDataSourceJob { [CanBeNull] get; }
    }
}
