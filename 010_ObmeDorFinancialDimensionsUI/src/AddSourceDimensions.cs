/*
 * Starts an add-dimensions run in the background. Run wraps the config in a JobFactory and hands
 * it, together with the view-model factory and the dispatch id, to the job runner. The job is
 * built only when the runner calls CreateJob, from the provider, the configured data source, and
 * the config's selection and dimension type. AddSourceDimensionsConfig carries those inputs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Threading;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// The background action behind SourceDimensionsController.AddSourceDimensions: builds the
    /// validating add job for the selection through the data source's provider of that dimension
    /// type and runs it, reporting progress to the client under the dispatch id.
    /// </summary>
    public class AddSourceDimensions : IBackgroundAction<AddSourceDimensionsConfig>
    {
        private readonly IValidatingSourceDimensionsProvider _sourceDimensionsProvider;
        private readonly IConfiguredDataSource _dataSource;
        private readonly IAddDimensionsJobRunner _runner;
        private readonly IJobViewModelFactory<ValidatingAddDimensionsJob> _jobViewModelFactory;

        public AddSourceDimensions(IValidatingSourceDimensionsProvider sourceDimensionsProvider, IConfiguredDataSource dataSource,
            IAddDimensionsJobRunner runner, IJobViewModelFactory<ValidatingAddDimensionsJob> jobViewModelFactory)
        {
            _sourceDimensionsProvider = sourceDimensionsProvider;
            _dataSource = dataSource;
            _runner = runner;
            _jobViewModelFactory = jobViewModelFactory;
        }

        public Task Run(AddSourceDimensionsConfig config)
        {
            // CancellationToken.None means this action offers no way to cancel the run; the task
            // returned is the runner's own.
            return _runner.Run(new JobFactory(_sourceDimensionsProvider, _dataSource, config), _jobViewModelFactory, config.DispatchId, CancellationToken.None);
        }

        private class JobFactory : IDataSourceModelUpdatingJobFactory<ValidatingAddDimensionsJob>
        {
            private readonly IValidatingSourceDimensionsProvider _sourceDimensionsProvider;
            private readonly IConfiguredDataSource _dataSource;
            private readonly AddSourceDimensionsConfig _config;

            public JobFactory(IValidatingSourceDimensionsProvider sourceDimensionsProvider, IConfiguredDataSource dataSource, AddSourceDimensionsConfig config)
            {
                _sourceDimensionsProvider = sourceDimensionsProvider;
                _dataSource = dataSource;
                _config = config;
            }

            /// <summary>
            /// Each call asks the provider again, with the same stored data source, selection and
            /// dimension type.
            /// </summary>
            public ValidatingAddDimensionsJob CreateJob() =>
                _sourceDimensionsProvider.CreateAddDimensionsJob(_dataSource, _config.Selection, _config.SourceDimensionType);
        }
    }

    public class AddSourceDimensionsConfig
    {
        public AddSourceDimensionsConfig(IEnumerable<string> selection, string dispatchId, string sourceDimensionType)
        {
            // ToList copies the sequence once, so later changes to the caller's collection do not
            // reach the job; a null selection throws ArgumentNullException here.
            Selection = selection.ToList();
            DispatchId = dispatchId;
            SourceDimensionType = sourceDimensionType;
        }

        public IReadOnlyCollection<string> Selection { get; }

        /// <summary>
        /// Stored unchecked; a null or empty value passes through to the runner as is.
        /// </summary>
        public string DispatchId { get; }

        public string SourceDimensionType { get; }
    }
}
