/*
 * Makes SageX3 financial dimensions available through IHasSourceDimensions for the MS SQL Server,
 * Oracle and cloud SageX3 sources. The model's source-dimensions version decides whether a current
 * or a legacy add job is created. Building view models goes to the view model builder, and a
 * refresh reloads the financial dimensions and then tells the client that they changed.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensionsUI;
using Pelvazo.Web.Core.ClientMessaging;
using AddDimensionsJob = ObmeDor.FinancialDimensions.AddDimensionsJob;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// One instance per lifetime scope is registered under each of the three source keys, always
    /// exposed only as IHasSourceDimensions.
    /// </summary>
    [InstancePerLifetimeScope(Key = "Pelvazo.DataSource.SageX3.MsSqlServer", As = new[] { typeof(IHasSourceDimensions) })]
    [InstancePerLifetimeScope(Key = "Pelvazo.DataSource.SageX3.Oracle", As = new[] { typeof(IHasSourceDimensions) })]
    [InstancePerLifetimeScope(Key = "Pelvazo.DataSource.SageX3.Cloud", As = new[] { typeof(IHasSourceDimensions) })]
    public class SageX3FinancialDimensions : IHasSourceDimensions
    {
        private readonly IReadOnlyModel _model;
        private readonly ISageX3Dimensions _dimensions;
        private readonly SageX3AddFinancialDimensionsJobFactory _addFinancialDimensionsJobFactory;
        private readonly SageX3DimensionViewModelBuilder _viewModelBuilder;

        public SageX3FinancialDimensions(IReadOnlyModel model, ISageX3Dimensions dimensions, SageX3AddFinancialDimensionsJobFactory addFinancialDimensionsJobFactory, SageX3DimensionViewModelBuilder viewModelBuilder)
        {
            _model = model;
            _dimensions = dimensions;
            _addFinancialDimensionsJobFactory = addFinancialDimensionsJobFactory;
            _viewModelBuilder = viewModelBuilder;
        }

        // The same Financial type is carried by the change event sent after a refresh.
        public string DimensionType => SourceDimensionType.Financial;

        public AddDimensionsJob CreateAddDimensionsJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection)
        {
            // Models with version 1 or higher get the current job; version 0 (or lower) gets the
            // legacy job, e.g. version 0 leads to CreateLegacyJob.
            return _model.SourceDimensionsVersion >= 1
                ? _addFinancialDimensionsJobFactory.CreateJob(dataSource, selection)
                : _addFinancialDimensionsJobFactory.CreateLegacyJob(dataSource, selection);
        }

        public async Task<IReadOnlyList<DimensionViewModel>> BuildDimensionViewModels(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            return await _viewModelBuilder.Build(dataSource, cancellationToken);
        }
        
        public void RefreshSourceDimensions(IConfiguredDataSource dataSource, IViewStateMessageSender messageSender)
        {
            // The event is sent only after the refresh returns, so a refresh that throws sends no
            // change event.
            _dimensions.RefreshFinancialDimensions(dataSource);
            messageSender.SendEvent(new SourceDimensionsChangedEvent(SourceDimensionType.Financial));
        }
    }
}
