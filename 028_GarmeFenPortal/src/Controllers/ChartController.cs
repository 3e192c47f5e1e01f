/*
 * Serves chart data for the resource held in the injected cell-set view state. It returns a
 * formatted chart snapshot as JSON, a PNG image of the resource, and the member property names for
 * one member or for the minor axis. Snapshot requests first cancel earlier query batches and then
 * tag this request with its batch id while the snapshot is generated. Property lookups take a
 * member from the chart view state's snapshot, resolve its level in the cube definition, and
 * return an empty list whenever a step finds nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers.Attachments;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation.Charts;
using GarmeFen.Resources.Olap.QueryTracking;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using GarmeFen.Resources.Olap;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
	[ResourceController]
	public class ChartController : Controller
	{
		private readonly ChartImageAttachmentGenerator _attachmentGenerator;
		private readonly CellSetResourceViewState _viewState;
		private readonly ICanQueryService _chartManager;
		private readonly IChartSnapshotGenerator _chartSnapshotGenerator;

		public ChartController(
			[NotNull] CellSetResourceViewState viewState,
			[NotNull] ChartImageAttachmentGenerator attachmentGenerator,
			IChartSnapshotGenerator chartSnapshotGenerator,
			ICanQueryService canQueryService)
		{
			_chartSnapshotGenerator = chartSnapshotGenerator;
			_chartManager = canQueryService;
			_attachmentGenerator = attachmentGenerator ?? throw new ArgumentNullException(nameof(attachmentGenerator));
			_viewState = viewState ?? throw new ArgumentNullException(nameof(viewState));
		}

		[PelvazoRoute(OrganizationRoute = true, AllowViewer = true), Lock(LockType.None)]
		public JsonNetResult<IFormattedChartSnapshot> ChartDefinition(bool forceQuery, int? queryBatchId)
		{
			// Uses the same batch id that the scope below sets, and runs before that scope is
			// opened.
			BannerService.CancelQueriesBefore(queryBatchId);
			// The batch id stays set only inside this using block, and the scope is disposed even
			// if generation throws.
			using (QueryBatchIdHelper.SetBatchIdForRequest(queryBatchId))
			{
				return JsonNetResult.CreateForTypeScript(_chartSnapshotGenerator.Generate(forceQuery));
			}
		}

		[HttpGet, PelvazoRoute(OrganizationRoute = true, AllowViewer = true)]
		public FileResult Png(int width, int height)
		{
			// Width and height go straight to the generator without any checks here.
			var file = _attachmentGenerator.Create(_viewState.Resource, width, height);
			return File(file.Data, file.MimeType, file.FileName);
		}

		public JsonNetResult<IEnumerable<string>> AvailableMemberProperties(string memberHash)
		{
			// When the service reports that the connection cannot be queried, no member lookup
			// happens and an empty list is returned.
			return JsonNetResult.Create(_chartManager.CanQuery(_viewState.Resource.Connection) ? MemberPropertyNames(memberHash) : Enumerable.Empty<string>());
		}

		private IEnumerable<string> MemberPropertyNames(string memberHash)
		{
			// A hash that names no member in the current snapshot yields an empty list rather than
			// an error.
			var member = _viewState.ChartViewState.Snapshot.GetMember(NodeMemberHash.Parse(memberHash));
			if (member == null)
			{
				return Enumerable.Empty<string>();
			}

			// The cube definition can be null, which the null-conditional on the next line turns
			// into a null level and so an empty list.
			var cubeDef = CubeDefinitionFactory.GetCubeDef(_viewState.Resource.Connection);
			var level = cubeDef?.GetLevelForMember(member);
			if (level == null)
			{
				return Enumerable.Empty<string>();
			}

			// The property names are projected lazily, so the cube definition is read when the
			// JSON result is serialized.
			return cubeDef.GetLevelMemberProperties(level.UniqueName).Select(p => p.PropertyName);
		}

		public JsonNetResult<IEnumerable<string>> AvailableMinorAxisMemberProperties()
		{
			var member = FirstMinorAxisLeafMember();
			// Unlike AvailableMemberProperties, this action runs no CanQuery check and reads the
			// resource's CubeDef directly rather than going through the factory.
			var level = member == null ? null : CubeDef.GetLevelForMember(member);
			var properties = level == null ? Enumerable.Empty<IPelvazoMemberProperty>() : CubeDef.GetLevelMemberProperties(level.UniqueName);
			return JsonNetResult.Create(properties.Select(p => p.PropertyName));
		}

		private IPelvazoMember FirstMinorAxisLeafMember()
		{
			// Gives null when the minor tree has no leaves, which leads to an empty property list.
			return _viewState.ChartViewState.Snapshot.MinorTree.TreeLeaves().FirstOrDefault()?.Member;
		}

		private ICubeDefinition CubeDef => _viewState.Resource.CubeDef;
	}
}
