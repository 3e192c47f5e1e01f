/*
 * Serves the dimension picker through two actions. One returns, as JSON, the dimensions a data
 * source can offer for a given type, resolved through the validating provider. The other queues
 * the user's selection as background work. When listing fails, the failure is turned into an error
 * view model instead of a failed request.
 */
using System.Threading;
using Pelvazo.Attributes;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using ObmeDor.UICore;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Serilog;
using ObmeDor.ModelUpdating;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Web.Mvc;

namespace ObmeDor.FinancialDimensionsUI.Controllers
{
    [Lock(LockType.ModelUpdating)]
    [ResourceController]
    [TypeScriptService]
    public class SourceDimensionsController : Controller
    {
        private readonly IConfiguredDataSource _dataSource;
        private readonly IValidatingSourceDimensionsProvider _sourceDimensionsProvider;
        private readonly IModellerViewScopedBackgroundRunner _addSourceDimensionsRunner;
        private readonly ILogger _logger;


        public SourceDimensionsController(IConfiguredDataSource dataSource,
            IValidatingSourceDimensionsProvider sourceDimensionsProvider,
            IModellerViewScopedBackgroundRunner addSourceDimensionsRunner, ILogger logger)
        {
            _dataSource = dataSource;
            _sourceDimensionsProvider = sourceDimensionsProvider;
            _addSourceDimensionsRunner = addSourceDimensionsRunner;
            _logger = logger;
        }

        public Task<JsonNetResult<IDimensionsResultViewModel>> AvailableDimensions(string sourceDimensionType, CancellationToken cancellationToken)
        {
            // GetDimensions is not awaited here; the task is handed to JsonNetResult. Exceptions
            // are folded into the result by GetDimensions, so the client receives an error view
            // model rather than a faulted task.
            return JsonNetResult.Create(GetDimensions(sourceDimensionType, cancellationToken));
        }

        private async Task<IDimensionsResultViewModel> GetDimensions(string sourceDimensionType, CancellationToken cancellationToken)
        {
            try
            {
                // The provider picks the implementation by the data source's package id and by
                // sourceDimensionType before building the view models.
                return new DimensionsResultViewModel(await _sourceDimensionsProvider.BuildDimensionViewModels(_dataSource, sourceDimensionType, cancellationToken));
            }
            catch(DataSourceException e)
            {
                // A DataSourceException is returned without a log entry. Any other exception, such
                // as the ArgumentOutOfRangeException for an unregistered package or dimension
                // type, is first logged as a warning with the dimension type.
                return new DimensionsErrorResultViewModel(e.Message);
            }
            catch(Exception e)
            {
                _logger.Warning(e, "Error retrieving {SourceDimensionType} source dimensions", sourceDimensionType);
                return new DimensionsErrorResultViewModel(e.Message);
            }
        }

        public void AddSourceDimensions(IEnumerable<string> selection, string dispatchId, string sourceDimensionType)
        {
            // The action does no work itself. The selection, dispatch id and dimension type are
            // packed into an AddSourceDimensionsConfig, and the AddSourceDimensions work is handed
            // to the view-scoped background runner.
            _addSourceDimensionsRunner.Run<AddSourceDimensions, AddSourceDimensionsConfig>(
                new AddSourceDimensionsConfig(selection, dispatchId, sourceDimensionType), true);
        }
    }
}
