/*
 * Web Forms control for a slicer resource. In design mode, init builds a query-placeholder helper
 * for the slicer's connection. In other modes it hides the placeholder area. Child creation takes
 * the slicer and parameter views from the filter pane and sets them up for this resource.
 * Pre-render binds the placeholders in design mode, a connection change rebuilds the helper, and
 * the client script descriptor receives the slicer's client id and drop-down info for the current
 * connection.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Resources.Slicers;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Slicers
{
	public partial class SlicerView : InteractiveResourceControl<Slicer>, IExpressionTemplateEditor, IHasPlaceholders, IRefreshableView
	{
		public static IEnumerable<string> StyleSheets
		{
			get { return Array.Empty<string>(); }
		}

		public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

		private SlicerQueryPlaceholderHelper _placeholderHelper;

		private WebFormSimpleSlicer slicer;
		private SimpleParameterView parameters;

		protected override void OnInitSafe(EventArgs e)
		{
			base.OnInitSafe(e);

			// The placeholder helper exists only in design mode, and later steps rely on this same
			// check.
			if (DesiredViewMode == ResourceControlType.Design)
			{
				InitializePlaceholderHelper();
			}
			else
			{
				divQueryPlaceholders.Visible = false;
			}

			// The new controller is not stored. Only its construction with allowInitialize set to
			// true is needed here.
			new SlicerController(StatePocketKey, true);
		}

		private void InitializePlaceholderHelper()
		{
			// On a first load with no helper yet, the helper is built from the resource, its
			// connection and its placeholder sizes, and the layers placeholder is added. Any other
			// call, including a connection change, rebuilds the helper from the state pocket and
			// updates the existing placeholders.
			if (FirstTimeLoaded && _placeholderHelper == null)
			{
				_placeholderHelper = new SlicerQueryPlaceholderHelper(ResourceReference, StatePocket, ResourceInstance.Connection, TemplateInstanceStack.Controller, (IDictionary<Guid, int>) ResourceInstance.PlaceholderSizes);
				_placeholderHelper.AddLayersQueryPlaceholder(slicerPlaceholder);
			}
			else
			{
				_placeholderHelper = new SlicerQueryPlaceholderHelper(StatePocket);
				_placeholderHelper.UpdateQueryPlaceholders(slicerPlaceholder);

			}

			// Both branches then receive the current connection and the available-set query for
			// that connection's key.
			_placeholderHelper.Connection = ResourceInstance.Connection;
			_placeholderHelper.Query = ResourceInstance.GetAvailableSetQuery(ResourceInstance.Connection.Key());
		}

		protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
		{
			// Guarded by the same design-mode check as init, because outside design mode
			// _placeholderHelper is never assigned.
			if (DesiredViewMode == ResourceControlType.Design)
			{
				_placeholderHelper.BindPlaceholders();
			}

			base.OnPreRenderWhenRenderingSafe(e);
		}

		internal override void ConnectionChanged()
		{
			// The helper is rebuilt so that its connection and query follow the new connection
			// before the update is requested.
			InitializePlaceholderHelper();
			this.RequestUpdate();
		}

		public override void UpdateResource()
		{
			//default
		}

		internal override void PopulateControlValues()
		{
			//default
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			// These fields are set only here. ScriptControlDescriptor reads slicer.ClientID, so
			// child controls must be created before the descriptor is built.
			slicer = filterPane.SimpleSlicer;
			parameters = filterPane.SimpleParameterView;

			slicer.DisplayEmptyMessage = true;
			SimpleSlicerController.SetupSlicer(this, slicer, ResourceInstance);

			SimpleParameterController.SetupParameters(this, parameters);
		}

		public TemplateInstanceStackController TemplateInstanceStackController => TemplateInstanceStack.Controller;

		/// <summary>
		/// Passes the helper built in InitializePlaceholderHelper, so the faulty query part can be
		/// shown among the placeholders.
		/// </summary>
		public void ExposeFaultyQueryPart(QueryPartDiagnosisException diagnosis ) => TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, _placeholderHelper);

		public bool AllowTogglePlaceholders => false;

		/// <summary>
		/// The resource content is refreshed first so that the requested update renders the new
		/// data.
		/// </summary>
		public void RefreshDataContent()
		{
			ResourceInstance.RefreshResourceContent();
			this.RequestUpdate();
		}

		protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
		{
			get
			{
				ExtractableScriptControlDescriptor scriptControlDescriptor = new ExtractableScriptControlDescriptor(typeof (SlicerView).FullName, ClientID);

				scriptControlDescriptor.AddProperty("SimpleSlicerId", slicer.ClientID);
				scriptControlDescriptor.AddProperty("PopulateDropDownInfo", ResourceInstance.Connections.GetPopulateDropDownInfo(ResourceInstance.Connection));
				return scriptControlDescriptor;
			}
		}
	}
}
