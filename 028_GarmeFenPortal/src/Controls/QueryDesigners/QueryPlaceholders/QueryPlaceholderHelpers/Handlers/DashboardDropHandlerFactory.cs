/*
 * Before choosing a handler for a dashboard slicer drop, creates a slicer cell when exactly one
 * dashboard cell is selected and that cell has no resource yet. It then defers to the slicer
 * factory.
 */
using System.Linq;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using Pelvazo.Collections;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Localization;
using Pelvazo.Query.Connections;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	internal class DashboardDropHandlerFactory : SlicerDropHandlerFactory
	{
		#region Private Fields

		private readonly DashboardSlicerPlaceholderHelper _dashboardSlicerPlaceholderHelper;
		private readonly DashboardController _dashboardController;

		#endregion

		public DashboardDropHandlerFactory(DashboardSlicerPlaceholderHelper dashboardSlicerPlaceholderHelper, DashboardController dashboardController) 
			: base(dashboardSlicerPlaceholderHelper)
		{
			_dashboardSlicerPlaceholderHelper = dashboardSlicerPlaceholderHelper;
			_dashboardController = dashboardController;
		}

		#region Public Overrides

		public override IDropHandler CreateDropHandler(TabDropInfo dropInfo, TypedQueryPlaceholder placeholder)
		{
			IResourceReference newResourceReference = null;
			var cellIds = _dashboardController.SelectedCellIds;

			// The && short-circuits, so Single() is reached only once IsSingular holds.
			if (cellIds.IsSingular() && _dashboardController.ResourceInstance.GetCellInfo(cellIds.Single()).ResourceReference == null)
			{
				newResourceReference = _dashboardController.CreateSlicerCell(cellIds.Single(),
					_dashboardController.CurrentConnection);
				// Both helpers are pointed at the new cell, its connection and its available set
				// query before the base factory builds a handler with them.
				_dashboardSlicerPlaceholderHelper.ResourceReference = newResourceReference;
				PlaceholderHelper.Connection = _dashboardController.CurrentConnection;
				PlaceholderHelper.Query = _dashboardSlicerPlaceholderHelper.ResourceInstance.GetAvailableSetQuery(_dashboardController.CurrentConnection.Key());
			}

			if (newResourceReference != null)
			{
				// Only a cell created in this call gets the default dashboard cell title; existing
				// cells keep their names.
				newResourceReference.ResourceForWrite.Name = new LocalizableString(DashboardText.DefaultCellTitle);
			}

			return base.CreateDropHandler(dropInfo, placeholder);
		}

		#endregion
	}
}
