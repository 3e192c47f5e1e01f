/*
 * Stores a report pack editor's selected item id and control type in the state pocket passed to
 * the base constructor. The other two properties look up the resource's items using that state.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.ReportPacks;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks
{
	public class ReportPackController : ResourceController<ReportPack>
	{
		public ReportPackController( string statePocketKey )
			: base( statePocketKey )
		{
		}

		public Guid SelectedReportPackItemId
		{
			// When the key is absent or holds no Guid, the as cast yields null and this returns
			// Guid.Empty.
			get { return ( StatePocket["SelectedReportPackItemId"] as Guid? ).GetValueOrDefault(); }
			set { StatePocket["SelectedReportPackItemId"] = value; }
		}

		public ReportPackItem SelectedReportPackItem
		{
			// Returns null when no item has the stored id, as with the Guid.Empty default.
			get { return ResourceInstance.Items.Find( p => p.Id == SelectedReportPackItemId ); }
		}

		public int TocPosition
		{
			// Gives -1 if the pack has no table-of-contents item.
			get { return ResourceInstance.Items.FindIndex( item => item is TocReportPackItem ); }
		}

		public ResourceControlType ControlType
		{
			// The unboxing cast requires ControlType to have been set first.
			get { return (ResourceControlType) StatePocket["ControlType"]; }
			set { StatePocket["ControlType"] = value; }
		}
	}
}
