/*
 * Starts a background job that adds the selected organisation hierarchies to a configured data
 * source. The controller builds an AddDynamicsAxOrgHierarchiesConfig from the request, and the
 * background runner then calls Run with it. Run wraps the validating job factory, the data source
 * and the config in a private JobFactory and hands that, with the view-model factory and the
 * dispatch id, to the add-dimensions runner. The runner gets the job by calling CreateJob, so the
 * data source and selection stay bound to the config passed to Run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Threading;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Controllers
{
    public class AddDynamicsAxOrgHierarchies : IBackgroundAction<AddDynamicsAxOrgHierarchiesConfig>
    {
        private readonly IValidatingDynamicsAxAddOrgHierarchiesJobFactory _addOrgHierarchiesJobFactory;
        private readonly IConfiguredDataSource _dataSource;
        private readonly IAddDimensionsJobRunner _runner;
        private readonly AddOrgHierarchiesJobViewModelFactory _jobViewModelFactory;

        public AddDynamicsAxOrgHierarchies(
            IValidatingDynamicsAxAddOrgHierarchiesJobFactory addOrgHierarchiesJobFactory,
            IConfiguredDataSource dataSource,
            IAddDimensionsJobRunner runner,
            AddOrgHierarchiesJobViewModelFactory jobViewModelFactory)
        {
            _addOrgHierarchiesJobFactory = addOrgHierarchiesJobFactory;
            _dataSource = dataSource;
            _runner = runner;
            _jobViewModelFactory = jobViewModelFactory;
        }

        /// <summary>
        /// The runner gets CancellationToken.None, so nothing passed from here can cancel the add
        /// once it has started.
        /// </summary>
        public Task Run(AddDynamicsAxOrgHierarchiesConfig config)
        {
            var jobFactory = new JobFactory(_addOrgHierarchiesJobFactory, _dataSource, config);
            return _runner.Run(jobFactory, _jobViewModelFactory, config.DispatchId, CancellationToken.None);
        }

        /// <summary>
        /// Holds what CreateJob needs, so the job is built only when the runner asks for it and not
        /// when Run is called.
        /// </summary>
        private class JobFactory : IDataSourceModelUpdatingJobFactory<ValidatingAddDimensionsJob>
        {
            private readonly IValidatingDynamicsAxAddOrgHierarchiesJobFactory _jobFactory;
            private readonly IConfiguredDataSource _dataSource;
            private readonly AddDynamicsAxOrgHierarchiesConfig _config;

            public JobFactory(
                IValidatingDynamicsAxAddOrgHierarchiesJobFactory jobFactory,
                IConfiguredDataSource dataSource,
                AddDynamicsAxOrgHierarchiesConfig config)
            {
                _jobFactory = jobFactory;
                _dataSource = dataSource;
                _config = config;
            }

            /// <summary>
            /// Each call asks the validating factory for a new job for the same data source and
            /// selection.
            /// </summary>
            public ValidatingAddDimensionsJob CreateJob()
            {
                return _jobFactory.CreateAddOrgHierarchiesJob(_dataSource, _config.Selection);
            }
        }
    }

    public class AddDynamicsAxOrgHierarchiesConfig
    {
        public AddDynamicsAxOrgHierarchiesConfig(
            IEnumerable<long> selection,
            string dispatchId)
        {
            // ToList reads the sequence once, so later changes to the caller's sequence do not
            // change Selection; a null selection throws ArgumentNullException here.
            Selection = selection.ToList();
            DispatchId = dispatchId;
        }

        public IReadOnlyCollection<long> Selection { get; }

        public string DispatchId { get; }
    }
}
