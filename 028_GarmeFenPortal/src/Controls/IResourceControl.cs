/*
 * Control bound to a settable resource reference, extending IBaseControl. It exposes the resource
 * instance, the desired view mode, the default ribbon tab type and capability flags, and it offers
 * a save check, a resource update and navigation pane config creation.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls;

namespace GarmeFen.Portal.Controls
{
	public interface IResourceControl : IBaseControl
	{
		IResourceReference ResourceReference { get; set; }

		Pelvazo.Web.Core.Resources.ResourceControlType DesiredViewMode { get; set; }

		Resource ResourceInstanceGeneric { get; }

		bool CanBeSetAsHomepage { get; }

		bool CanBeSetAsFavorite { get; }

		bool CanViewReportingOptions { get; }

		Type DefaultRibbonTab { get; }

		bool ProceedWithSave();
		void UpdateResource();
		NavigationPaneConfig CreateNavigationPaneConfig();
	}
}
