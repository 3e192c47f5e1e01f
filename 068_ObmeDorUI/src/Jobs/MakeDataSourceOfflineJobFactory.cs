/*
 * Assembles the job that takes a configured data source offline out of four sub-jobs. These are a
 * validation job, a connection test, a save of the data source resource and the offline
 * configuration step. Every sub-job is built for the same data source object. The validation rules
 * combine the general data source rules with the warehouse usage rules, scoped to that source
 * within the model.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Jobs
{
    public class MakeDataSourceOfflineJobFactory
    {
        private readonly ValidationJobFactory _validationJobFactory;
        private readonly IReadOnlyModel _model;
        private readonly IDataSourceRuleSet _dataSourceRuleSet;
        private readonly IWarehouseUsageRuleSet _warehouseUsageRuleSet;
        private readonly IRepository _repository;
        /// <summary>
        /// The thread web context is used only as an input to the save job.
        /// </summary>
        private readonly IThreadWebContext _context;
        private readonly IUpdatesDataSourceConnectionStatus _updatesDataSourceConnectionStatus;

        public MakeDataSourceOfflineJobFactory(ValidationJobFactory validationJobFactory, IReadOnlyModel model, IDataSourceRuleSet dataSourceRuleSet,
            IWarehouseUsageRuleSet warehouseUsageRuleSet, IRepository repository, IThreadWebContext context, IUpdatesDataSourceConnectionStatus updatesDataSourceConnectionStatus)
        {
            _validationJobFactory = validationJobFactory;
            _model = model;
            _dataSourceRuleSet = dataSourceRuleSet;
            _warehouseUsageRuleSet = warehouseUsageRuleSet;
            _repository = repository;
            _context = context;
            _updatesDataSourceConnectionStatus = updatesDataSourceConnectionStatus;
        }


        public IMakeDataSourceOfflineJob CreateJob(IConfiguredDataSource dataSource)
        {
            // A new rule set is built on every call around the given data source and the current
            // model. Validation is therefore specific to this source and its dependencies.
            var dataSourceRuleSet = new DataSourceWithDependenciesRuleSet(dataSource, _model, _dataSourceRuleSet, _warehouseUsageRuleSet);

            // The sub-jobs are created immediately and passed in this order. How and when they run
            // is decided by MakeDataSourceOfflineJob.
            return new MakeDataSourceOfflineJob(
                _validationJobFactory.CreateValidationJob(dataSourceRuleSet),
                new TestDataSourceConnectionJob(dataSource, _updatesDataSourceConnectionStatus),
                new SaveDataSourceResourceJob(_repository, dataSource, _context),
                new ConfigureOfflineDataSourceJob(dataSource));
        }
    }
}
