/*
 * Disposable top-level contract for generating pipelines from a data source. Each stage is a
 * sub-job: validating the data source, saving it, testing its connection, adding pipelines,
 * processing them, populating analytics and saving the pipelines. Unlike the offline and import
 * root contracts, none of its getters is marked as nullable.
 */
using System;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;

namespace ObmeDor.UI.Jobs
{
    public interface IGeneratePipelinesFromDataSourceJob : IJob, IDisposable
    {
        IValidationJob<IDataSourceWithDependenciesRuleSet> ValidateDataSourceJob { get; }
        
        ISaveDataSourceResourceJob SaveDataSourceResourceJob { get; }
        
        IAddPipelinesJob AddPipelinesJob { get; }
        
        IProcessAddedPipelinesJob ProcessAddedPipelinesJob { get; }

        IPopulateAnalyticsJob PopulateAnalyticsJob { get; }

        ISavePipelinesJob SavePipelinesJob { get; }
        
        ITestDataSourceConnectionJob TestDataSourceConnectionJob { get; }
    }
}
