/*
 * Gathers the filters that slicer cells place on one dashboard cell, following chains of slicers
 * so that a slicer's own slicers also count. The abstract class holds the dashboard and the sliced
 * cell's id. For each slicer cell it yields that cell's slicer resource, its filter collection,
 * and whatever the subclass's CellResourceFilterProviders returns for it.
 * FilterComponentsForCatalog flattens their filters for one catalog, and RunDiagnostics runs every
 * provider against a connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls.Menus;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Query.Filters;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core.Resources;
using PelvazoOptionItemBase = Pelvazo.UI.OptionItems.PelvazoOptionItemBase;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
	[Serializable]
	internal abstract class InterCellFilterProvider : Pelvazo.Query.Filters.IFilterProvider
	{
		private readonly GarmeFen.Resources.Dashboards.Dashboard _dashboard;
		private readonly System.Guid _slicedCellInstanceId;

		protected InterCellFilterProvider(GarmeFen.Resources.Dashboards.Dashboard dashboard, System.Guid slicedCellInstanceId)
		{
			_dashboard = dashboard;
			_slicedCellInstanceId = slicedCellInstanceId;
		}

		/// <summary>
		/// Returns no filters when the sliced cell is no longer on the dashboard.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Pelvazo.Query.Filters.IFilter>
			FilterComponentsForCatalog(string catalog)
		{
			if (this.DashboardCell == null)
				return System.Array.Empty<Pelvazo.Query.Filters.IFilter>();
			return this.GetAllFilterProvidersAppliedToCell(this.DashboardCell)
				.SelectMany<Pelvazo.Query.Filters.IFilterProvider, Pelvazo.Query.Filters.IFilter>((System.Func<Pelvazo.Query.Filters.IFilterProvider, System.Collections.Generic.IEnumerable<Pelvazo.Query.Filters.IFilter>>) (fp => fp.FilterComponentsForCatalog(catalog)));
		}

		public void RunDiagnostics(GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo connection)
		{
			if (this.DashboardCell == null)
				return;
			foreach ( Pelvazo.Query.Filters.IFilterProvider allFilterProvidersAppliedToCell in this.GetAllFilterProvidersAppliedToCell(this.DashboardCell))
				allFilterProvidersAppliedToCell.RunDiagnostics(connection);
		}

		/// <summary>
		/// Walks depth first, so a slicer's inherited providers come before its own. Example: if A
		/// is sliced by B and B by C, the order is C's providers, then B's.
		/// </summary>
		private IEnumerable<Pelvazo.Query.Filters.IFilterProvider> GetAllFilterProvidersAppliedToCell(
			DashboardCell dashboardCell)
		{
			foreach (Guid slicerCellId in dashboardCell.SlicerInstanceIds)
			{
				GarmeFen.Resources.Dashboards.DashboardCell cell = this._dashboard.GetCell(slicerCellId);
				// Slicer ids with no matching cell on the dashboard are skipped.
				if (cell != null)
				{
					foreach (Pelvazo.Query.Filters.IFilterProvider appliedToCell in
						this.GetAllFilterProvidersAppliedToCell(cell))
						yield return appliedToCell;
					foreach (Pelvazo.Query.Filters.IFilterProvider filterProvider in
						this.SlicerCellFilterProviders(slicerCellId))
						yield return filterProvider;
				}
			}
		}

		/// <summary>
		/// The subclass supplies the providers that come from the slicer cell's own resource; these
		/// follow its attached slicers and filters.
		/// </summary>
		protected abstract IEnumerable<Pelvazo.Query.Filters.IFilterProvider> CellResourceFilterProviders(Guid slicerInstanceId);

		private IEnumerable<Pelvazo.Query.Filters.IFilterProvider> SlicerCellFilterProviders(Guid slicerCellId)
		{
			return this.SlicersAndFiltersAttachedToCell(slicerCellId)
				.Concat<Pelvazo.Query.Filters.IFilterProvider>(this.CellResourceFilterProviders(slicerCellId));
		}

		private IEnumerable<Pelvazo.Query.Filters.IFilterProvider> SlicersAndFiltersAttachedToCell(Guid slicerCellId)
		{
			DashboardCellInfo slicerCellInfo =
				this._dashboard.CellInformation.Get<Guid, DashboardCellInfo>(slicerCellId);
			if (slicerCellInfo.Slicers != null)
			{
				// The connections are worked out from the slicer cell's resource only when the
				// delegate is called.
				yield return (Pelvazo.Query.Filters.IFilterProvider) new SlicerFilterProvider(slicerCellInfo.Slicers.ResourceForWrite,
					new ConnectionsDelegate(() =>
						((IEnumerable<Resource>) slicerCellInfo.Resource.ToEnumerable<Resource>()).GetAllAccessibleConnections()));
			}

			if (slicerCellInfo.Filters != null)
				yield return (Pelvazo.Query.Filters.IFilterProvider) slicerCellInfo.Filters;
		}

		/// <summary>
		/// Looked up by id on each access rather than stored, so it is null once the cell is
		/// removed.
		/// </summary>
		private GarmeFen.Resources.Dashboards.DashboardCell DashboardCell
		{
			get { return this._dashboard.GetCell(this._slicedCellInstanceId); }
		}
	}
}
