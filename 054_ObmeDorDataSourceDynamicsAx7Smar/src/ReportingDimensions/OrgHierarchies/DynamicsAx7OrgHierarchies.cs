/*
 * Presents AX 7 organisation hierarchies as one kind of source dimension to the financial
 * dimensions UI. Each member forwards to one injected collaborator: view models come from the
 * builder, adding goes through the add-org-hierarchies job factory, and refreshing is done by the
 * refresher using the injected hierarchy source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Models;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.FinancialDimensionsUI;
using Pelvazo.Web.Core.ClientMessaging;

#nullable enable
namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.OrgHierarchies
{
    /// <summary>
    /// Keyed registration, so it is resolved only for the "Pelvazo.DataSource.DynamicsAx7" key and
    /// not for other data sources.
    /// </summary>
    [InstancePerLifetimeScope(Key = "Pelvazo.DataSource.DynamicsAx7", As = [typeof (IHasSourceDimensions)])]
    public class DynamicsAx7OrgHierarchies : IHasSourceDimensions
    {
        private readonly IDynamicsAxOrgHierarchies _orgHierarchies;
        private readonly DynamicsAx7AddOrgHierarchiesJobFactory _addOrgHierarchiesJobFactory;
        private readonly OrgHierarchyViewModelBuilder _viewModelBuilder;
        private readonly DynamicsAxOrgHierarchiesRefresher _orgHierarchiesRefresher;

        public DynamicsAx7OrgHierarchies(IDynamicsAxOrgHierarchies orgHierarchies, DynamicsAx7AddOrgHierarchiesJobFactory addOrgHierarchiesJobFactory, OrgHierarchyViewModelBuilder viewModelBuilder, DynamicsAxOrgHierarchiesRefresher orgHierarchiesRefresher)
        {
            this._orgHierarchies = orgHierarchies;
            this._addOrgHierarchiesJobFactory = addOrgHierarchiesJobFactory;
            this._viewModelBuilder = viewModelBuilder;
            this._orgHierarchiesRefresher = orgHierarchiesRefresher;
        }

        public string DimensionType
        {
            get
            {
                // This is the same type constant that DynamicsAx7AddOrgHierarchiesJobFactory
                // passes to the add-dimensions job, so the UI type and the job type match.
                return SourceDimensionType.OrgHierarchy;
            }
        }

        public async Task<IReadOnlyList<DimensionViewModel>> BuildDimensionViewModels(IConfiguredDataSource dataSource, System.Threading.CancellationToken cancellationToken)
        {
            return await this._viewModelBuilder.Build(dataSource, cancellationToken);
        }

        public ObmeDor.FinancialDimensions.AddDimensionsJob CreateAddDimensionsJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection)
        {
            // The UI sends the selection as strings. For example, "42" becomes 42L. ToList parses
            // every entry before any job is built, so one entry that is not a number throws
            // FormatException, one out of long range throws OverflowException, and in either case
            // no job is created.
            var selectionIds = selection.Select(s => long.Parse(s)).ToList();
            return _addOrgHierarchiesJobFactory.CreateAddOrgHierarchiesJob(dataSource, selectionIds);
        }

        public void RefreshSourceDimensions(IConfiguredDataSource dataSource, IViewStateMessageSender messageSender)
        {
            this._orgHierarchiesRefresher.RefreshOrgHierarchies(_orgHierarchies, dataSource, messageSender);
        }
    }
}
