/*
 * Exposes the source's organisation hierarchies as one kind of source dimension, registered under
 * a keyed lifetime scope. It holds no state of its own and hands each operation to an injected
 * collaborator. Adding dimensions turns the selected ids into numbers and passes them to a job
 * factory. View models come from a builder. A refresh goes to the refresher, which receives the
 * hierarchy service cast to its refresher interface.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Models;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensions;
using Pelvazo.Web.Core.ClientMessaging;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.OrgHierarchies
{
	[InstancePerLifetimeScope(Key = "Pelvazo.DataSource.DynamicsAx6", As = new[] { typeof(IHasSourceDimensions)})]
	public class DynamicsAx6OrgHierarchies : IHasSourceDimensions
	{
		private readonly IDynamicsAxOrgHierarchies _orgHierarchies;
		private readonly DynamicsAx6AddOrgHierarchiesJobFactory _addOrgHierarchiesJobFactory;
		private readonly OrgHierarchyViewModelBuilder _viewModelBuilder;
		private readonly DynamicsAxOrgHierarchiesRefresher _orgHierarchiesRefresher;

		public DynamicsAx6OrgHierarchies(
			IDynamicsAxOrgHierarchies orgHierarchies, 
			DynamicsAx6AddOrgHierarchiesJobFactory addOrgHierarchiesJobFactory, 
			OrgHierarchyViewModelBuilder viewModelBuilder, 
			DynamicsAxOrgHierarchiesRefresher orgHierarchiesRefresher)
		{
			_orgHierarchies = orgHierarchies;
			_addOrgHierarchiesJobFactory = addOrgHierarchiesJobFactory;
			_viewModelBuilder = viewModelBuilder;
			_orgHierarchiesRefresher = orgHierarchiesRefresher;
		}

		public string DimensionType => SourceDimensionType.OrgHierarchy;

		public AddDimensionsJob CreateAddDimensionsJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection)
		{
			// Each selection string is parsed with the invariant culture, so "12" becomes 12L
			// whatever the thread culture is. A non-numeric or out-of-range entry throws before
			// any job is created.
			var selectedIdsAsLong = selection.Select(s => long.Parse(s, CultureInfo.InvariantCulture)).ToList();
			return _addOrgHierarchiesJobFactory.CreateAddOrgHierarchiesJob(dataSource, selectedIdsAsLong);
		}

		public async Task<IReadOnlyList<DimensionViewModel>> BuildDimensionViewModels(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
		{
			return await _viewModelBuilder.Build(dataSource, cancellationToken);
		}

		public void RefreshSourceDimensions(IConfiguredDataSource dataSource, IViewStateMessageSender messageSender)
		{
			// The cast throws InvalidCastException when called if the injected hierarchy service
			// does not also implement the refresher interface.
			_orgHierarchiesRefresher.RefreshOrgHierarchies((IDynamicsAxOrgHierarchiesRefresher)_orgHierarchies, dataSource, messageSender);
		}
	}
}
