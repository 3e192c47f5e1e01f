/*
 * Exposes financial reporting dimensions for a Dynamics NAV data source through the
 * IHasSourceDimensions contract, with one instance per lifetime scope under a keyed registration.
 * Each operation is handed to an injected collaborator: job creation to the job factory, view
 * model building to the builder, and refreshing to a refresher built per call, which also notifies
 * clients.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions
{
    [InstancePerLifetimeScope(Key = "Pelvazo.DataSource.DynamicsNav", As = new[] { typeof(IHasSourceDimensions) })]
    public class DynamicsNavFinancialDimensions : IHasSourceDimensions
    {
        private readonly IReadOnlyModel model;
        private readonly DynamicsNavAddFinancialDimensionsJobFactory addFinancialDimensionsJobFactory;
        private readonly DynamicsNavDimensionViewModelBuilder viewModelBuilder;
        private readonly IDynamicsNavDimensionsRefresher dimensionsRefresher;

        public DynamicsNavFinancialDimensions(
            IReadOnlyModel model, DynamicsNavAddFinancialDimensionsJobFactory addFinancialDimensionsJobFactory,
            DynamicsNavDimensionViewModelBuilder viewModelBuilder, IDynamicsNavDimensionsRefresher dimensionsRefresher)
        {
            this.model = model;
            this.addFinancialDimensionsJobFactory = addFinancialDimensionsJobFactory;
            this.viewModelBuilder = viewModelBuilder;
            this.dimensionsRefresher = dimensionsRefresher;
        }

        public string DimensionType => SourceDimensionType.Financial;

        public AddDimensionsJob CreateAddDimensionsJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection)
        {
            // The model's source dimensions version picks the job shape: a version of 2 or more
            // gets the current job, while 1 or 0 falls through to the legacy job for the same data
            // source and selection.
            if (model.SourceDimensionsVersion >= 2)
            {
                return addFinancialDimensionsJobFactory.CreateJob(dataSource, selection);
            }
            else
            {
                return addFinancialDimensionsJobFactory.CreateLegacyJob(dataSource, selection);
            }
        }

        public async Task<IReadOnlyList<DimensionViewModel>> BuildDimensionViewModels(IConfiguredDataSource dataSource,
            CancellationToken cancellationToken)
        {
            // The builder produces the list, and the cancellation token is passed through
            // unchanged.
            return await viewModelBuilder.Build(dataSource, cancellationToken);
        }

        public void RefreshSourceDimensions(IConfiguredDataSource dataSource, Pelvazo.Web.Core.ClientMessaging.IViewStateMessageSender messageSender)
        {
            // A new refresher is built on each call because the message sender comes in per call,
            // while the dimension refresher is the injected one shared by this instance.
            new DynamicsNavFinancialDimensionsRefresher(messageSender, dimensionsRefresher).RefreshFinancialDimensions(dataSource);
        }
    }
}
