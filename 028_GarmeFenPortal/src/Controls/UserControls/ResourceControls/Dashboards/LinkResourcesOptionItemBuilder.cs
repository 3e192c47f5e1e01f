/*
 * Builds the client-side menu option items for one dashboard cell: items that open or drill across
 * to the cell's own stored resource, and one item per usable linked resource. The constructor
 * takes its services from an injection callback and records whether the dashboard is being
 * designed. Each public method gathers items into a list and hands it to the dashboard option
 * provider to set client owner ids before returning it. Security checks decide which items appear.
 * The item factories fill in the text, tooltip, icon and a "resourceId|cellId" value that the
 * client handler receives.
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
	/// <summary>
	/// Holds per-dashboard state, so one instance serves every cell of the same dashboard in the
	/// same view mode.
	/// </summary>
	internal class LinkResourcesOptionItemBuilder
	{
		private readonly GarmeFen.Resources.Dashboards.Dashboard _resourceInstance;
		private readonly bool _inDesignMode;
		private readonly DashboardOptionProvider _dashboardOptionProvider;
		/// <summary>
		/// The five service fields are set only by the injection callback in the constructor, and
		/// the methods below use them without null checks.
		/// </summary>
		private GarmeFen.Core.Security.ISecurityService _securityService;
		private GarmeFen.Core.Security.IUserProvider _user;
		private Pelvazo.Web.Core.Resources.IResourceViewIndex _resourceViewIndex;
		private GarmeFen.Core.Resources.IResourceTypeInfoManager _resourceTypeInfoManager;
		private GarmeFen.Core.Security.IDrillThroughSecurityChecker _drillThroughSecurityChecker;

		public LinkResourcesOptionItemBuilder(
			GarmeFen.Resources.Dashboards.Dashboard resourceInstance,
			Pelvazo.Web.Core.Resources.ResourceControlType dashboardViewMode,
			DashboardOptionProvider dashboardOptionProvider)
		{
			// The callback runs the assignments, so these fields hold whatever services the
			// injection helper passes in.
			FakeInjection.Construct.With<ISecurityService, IUserProvider, IResourceViewIndex,
				IResourceTypeInfoManager, IDrillThroughSecurityChecker>(new Action<ISecurityService, IUserProvider, IResourceViewIndex,
				IResourceTypeInfoManager, IDrillThroughSecurityChecker>((securityService, user, resourceViewIndex,
				resourceTypeInfoManager, drillAcrossSecurityChecker) =>
			{
				this._securityService = securityService;
				this._user = user;
				this._resourceViewIndex = resourceViewIndex;
				this._resourceTypeInfoManager = resourceTypeInfoManager;
				this._drillThroughSecurityChecker = drillAcrossSecurityChecker;
			}));
			this._resourceInstance = resourceInstance;
			// Only the Design view mode counts as design mode, and only design mode can allow link
			// removal.
			this._inDesignMode = dashboardViewMode == ResourceControlType.Design;
			this._dashboardOptionProvider = dashboardOptionProvider;
		}

		public IEnumerable<PelvazoOptionItemBase> GetLinkResourcesOptionItems(
			Guid cellInstanceId,
			DashboardCellInfo cellInfo)
		{
			List<PelvazoOptionItemBase> pelvazoOptionItemBaseList = new List<PelvazoOptionItemBase>();
			// Items come back lazily, so this AddRange is where the security checks and item
			// construction actually run.
			pelvazoOptionItemBaseList.AddRange(this.GetLinkedResourceItems((IDashboardCellInfo) cellInfo, cellInstanceId));
			// Runs once over the finished list, after every item has been added.
			this._dashboardOptionProvider.SetClientOwnerIdRecursive(pelvazoOptionItemBaseList);
			return (IEnumerable<PelvazoOptionItemBase>) pelvazoOptionItemBaseList;
		}

		public IEnumerable<PelvazoOptionItemBase> GetCellResourceOptionItems(
			Guid cellInstanceId,
			DashboardCellInfo cellInfo)
		{
			List<PelvazoOptionItemBase> pelvazoOptionItemBaseList = new List<PelvazoOptionItemBase>();
			// Only a persisted reference to a resource that exists yields items; otherwise the
			// list stays empty but is still passed to the provider.
			if (LinkResourcesOptionItemBuilder.IsCellResourceInPersistence(cellInfo))
				pelvazoOptionItemBaseList.AddRange(this.GetCellResourceItems((IDashboardCellInfo) cellInfo,
					cellInstanceId));
			this._dashboardOptionProvider.SetClientOwnerIdRecursive(pelvazoOptionItemBaseList);
			return (IEnumerable<PelvazoOptionItemBase>) pelvazoOptionItemBaseList;
		}

		private static bool IsCellResourceInPersistence(DashboardCellInfo info)
		{
			return info.ResourceReference != null &&
			       info.ResourceReference.ReferenceType == ResourceReferenceType.Persisted &&
			       info.ResourceReference.ResourceExists;
		}

		private IEnumerable<Pelvazo.UI.OptionItems.PelvazoOptionItemBase> GetCellResourceItems(
			IDashboardCellInfo cellInfo,
			Guid cellInstanceId)
		{
			// The callers reach this only after IsCellResourceInPersistence, so ResourceReference
			// is non-null here.
			ResourceProperties resourceProperties = cellInfo.ResourceReference.ResourceProperties;
			if (this.CanOpen(resourceProperties))
				yield return this.OpenResourceItem(cellInstanceId, false, false, resourceProperties);
			// Source and target are the same properties, so the resource's type must be both
			// IFilterable and IDrillTarget. It can yield both an open item and a drill item, which
			// get distinct ids.
			if (this.CanDrillAcrossTo(resourceProperties, resourceProperties))
				yield return this.OpenResourceItem(cellInstanceId, false, true, resourceProperties);
		}

		private IEnumerable<Pelvazo.UI.OptionItems.PelvazoOptionItemBase> GetLinkedResourceItems(
			IDashboardCellInfo cellInfo,
			Guid cellInstanceId)
		{
			// Computed once per call and shared by every linked item. Deletion also needs the user
			// to have design rights on the dashboard resource.
			bool canDeleteLinks = this._inDesignMode &&
			                      this._securityService.CanDesignType((Resource) this._resourceInstance,
				                      (SecurityPrincipal) this._user.User);
			// Unusable references are skipped, and links for which BuildLinkMenuItem returns null
			// are removed by NotNull.
			return cellInfo.LinkedResources.Where<IResourceReference>((Func<IResourceReference, bool>) (r => r.IsUsable))
				.Select<IResourceReference, Pelvazo.UI.OptionItems.PelvazoOptionItemBase>((Func<IResourceReference, PelvazoOptionItemBase>) (r =>
					this.BuildLinkMenuItem(cellInstanceId, cellInfo.ResourceReference.ResourceProperties,
						canDeleteLinks, r.ResourceProperties))).NotNull<Pelvazo.UI.OptionItems.PelvazoOptionItemBase>();
		}

		private PelvazoOptionItemBase BuildLinkMenuItem(
			Guid cellInstanceId,
			ResourceProperties cellResourceProperties,
			bool canDeleteLinks,
			ResourceProperties linkResourceProperties)
		{
			// At most one item per link, chosen in this order: drill across, then open, then
			// remove. For example, a link the user can neither drill to nor open yields a remove
			// item in design mode and nothing otherwise.
			if (this.CanDrillAcrossTo(cellResourceProperties, linkResourceProperties))
				return this.OpenResourceItem(cellInstanceId, canDeleteLinks, true, linkResourceProperties);
			if (this.CanOpen(linkResourceProperties))
				return this.OpenResourceItem(cellInstanceId, canDeleteLinks, false, linkResourceProperties);
			return !canDeleteLinks
				? (PelvazoOptionItemBase) null
				: (PelvazoOptionItemBase) this.RemoveLinkedResourceItem(cellInstanceId, linkResourceProperties);
		}

		private bool CanDrillAcrossTo(
			ResourceProperties sourceProperties,
			ResourceProperties targetProperties)
		{
			if (sourceProperties == null || targetProperties == null)
				return false;
			// Both types are resolved through the type info manager. The drill-through checker is
			// asked about the target only.
			return typeof (IFilterable).IsAssignableFrom(
				       this._resourceTypeInfoManager.GetType(sourceProperties.ResourceType)) &&
			       typeof (IDrillTarget).IsAssignableFrom(
				       this._resourceTypeInfoManager.GetType(targetProperties.ResourceType)) &&
			       this._drillThroughSecurityChecker.CanDrillThrough(targetProperties);
		}

		private Pelvazo.UI.OptionItems.PelvazoOptionItemBase OpenResourceItem(
			Guid cellInstanceId,
			bool canDelete,
			bool drillAcross,
			ResourceProperties resourceProperties)
		{
			// When deletion is allowed, the open or drill item itself is made removable instead of
			// adding a separate remove item.
			PelvazoOptionItemBase pelvazoOptionItemBase = canDelete
				? (PelvazoOptionItemBase) new RemovableOptionItem(EventHandlerLocation.Client)
				: new PelvazoOptionItemBase(EventHandlerLocation.Client);
			string format = drillAcross
				? (string) DrillThroughText.Label_DrillAcrossToResource
				: (string) ControlText.Label_OpenResource;
			pelvazoOptionItemBase.Name = typeof (GarmeFen.Portal.OptionItemTypes.Cell.OpenLinkedResource);
			// The "drill"/"open" prefix keeps the ids distinct when the same resource gets both
			// items.
			pelvazoOptionItemBase.IdSuffix =
				(drillAcross ? "drill" : "open") + resourceProperties.Id.ToString();
			// Drill items carry the cell instance id. Open items carry Guid.Empty, so the value
			// reads "id|00000000-0000-0000-0000-000000000000".
			pelvazoOptionItemBase.Value =
				resourceProperties.Id.ToString() + "|" + (drillAcross ? cellInstanceId : Guid.Empty).ToString();
			pelvazoOptionItemBase.Text = format.FormatWith((object) resourceProperties.Name.Value);
			pelvazoOptionItemBase.ToolTip = resourceProperties.Description.Value;
			pelvazoOptionItemBase.SortOrder = 0;
			pelvazoOptionItemBase.Enabled = true;
			pelvazoOptionItemBase.ImageContentPath =
				this._resourceViewIndex[resourceProperties.ResourceType].IconPath(resourceProperties);
			pelvazoOptionItemBase.Size = OptionItemSize.VerySmall;
			return pelvazoOptionItemBase;
		}

		private PelvazoOptionItemBase RemoveLinkedResourceItem(
			Guid cellInstanceId,
			ResourceProperties resourceProperties)
		{
			PelvazoOptionItemBase pelvazoOptionItemBase = new PelvazoOptionItemBase(EventHandlerLocation.Client);
			pelvazoOptionItemBase.Name = typeof (GarmeFen.Portal.OptionItemTypes.Cell.RemoveLinkedResource);
			pelvazoOptionItemBase.Text =
				((string) DashboardText.Label_RemoveLinkedResource).FormatWith((object) resourceProperties
					.Name.Value);
			pelvazoOptionItemBase.ToolTip = resourceProperties.Description.Value;
			pelvazoOptionItemBase.SortOrder = 0;
			pelvazoOptionItemBase.Enabled = true;
			pelvazoOptionItemBase.ImageContentPath =
				this._resourceViewIndex[resourceProperties.ResourceType].IconPath(resourceProperties);
			pelvazoOptionItemBase.Size = OptionItemSize.VerySmall;
			// Unlike open items, the remove value always carries the real cell instance id, which
			// identifies the cell whose link is removed.
			pelvazoOptionItemBase.Value = string.Format("{0}|{1}", (object) resourceProperties.Id, (object) cellInstanceId);
			return pelvazoOptionItemBase;
		}

		private bool CanOpen(ResourceProperties resourceProperties)
		{
			// Null properties count as not openable, which also covers a cell or link with no
			// properties.
			return resourceProperties != null &&
			       this._securityService.CanOpen(resourceProperties, (SecurityPrincipal) this._user.User);
		}
	}
}
