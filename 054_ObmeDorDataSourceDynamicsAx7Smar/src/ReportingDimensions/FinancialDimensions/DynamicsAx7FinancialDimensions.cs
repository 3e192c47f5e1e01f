/*
 * Exposes the financial dimensions of this data source through IHasSourceDimensions. Each member
 * forwards straight to one injected collaborator: the job factory creates add jobs, the view-model
 * builder lists the dimensions, and the refresher reloads them. The class holds no state beyond
 * these references.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.DataSource.DynamicsAx7.Smart.Models;
using Pelvazo.Web.Core.ClientMessaging;

// ReSharper disable once CheckNamespace
namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// Resolved only under this key, as IHasSourceDimensions, with one shared instance per lifetime
    /// scope.
    /// </summary>
    [InstancePerLifetimeScope(
        Key = "Pelvazo.DataSource.DynamicsAx7",
        As = new[] { typeof(IHasSourceDimensions) })]
    public class DynamicsAx7FinancialDimensions : IHasSourceDimensions
    {
        public DynamicsAx7FinancialDimensions(
            IDynamicsAx7Dimensions dimensions,
            DynamicsAx7AddFinancialDimensionsJobFactory addFinancialDimensionsJobFactory,
            Ax7DimensionViewModelBuilder viewModelBuilder,
            DynamicsAxFinancialDimensionsRefresher dimensionsRefresher)
        {
            _dimensions = dimensions;
            _addFinancialDimensionsJobFactory = addFinancialDimensionsJobFactory;
            _viewModelBuilder = viewModelBuilder;
            _dimensionsRefresher = dimensionsRefresher;
        }

        // Labels this provider with the financial source dimension type.
        public string DimensionType => SourceDimensionType.Financial;

        // The selection strings go to the job factory unchanged.
        public AddDimensionsJob CreateAddDimensionsJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection)
        {
            return _addFinancialDimensionsJobFactory.CreateJob(dataSource, selection);
        }

        // Awaits the builder and returns its list as is, passing the cancellation token through.
        public async Task<IReadOnlyList<DimensionViewModel>> BuildDimensionViewModels(IConfiguredDataSource dataSource,
            CancellationToken cancellationToken)
        {
            return await _viewModelBuilder.Build(dataSource, cancellationToken);
        }

        // The refresher also receives the injected AX7 dimensions, along with the data source and
        // message sender.
        public void RefreshSourceDimensions(IConfiguredDataSource dataSource, IViewStateMessageSender messageSender)
        {
            _dimensionsRefresher.RefreshFinancialDimensions(_dimensions, dataSource, messageSender);
        }

        private readonly IDynamicsAx7Dimensions _dimensions;
        private readonly DynamicsAx7AddFinancialDimensionsJobFactory _addFinancialDimensionsJobFactory;
        private readonly Ax7DimensionViewModelBuilder _viewModelBuilder;
        private readonly DynamicsAxFinancialDimensionsRefresher _dimensionsRefresher;
    }
}
