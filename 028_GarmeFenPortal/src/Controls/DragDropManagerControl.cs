using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using System.Web.UI.HtmlControls;
using Serilog;
using GarmeFen.Portal.Controls.DragDropManager;
using GarmeFen.Portal.Controls.UserControls;
using Pelvazo.Text;


namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// This class is a Web control implementation of the idea of
	/// drag/drop. Requires jqueryUI.js script reference
	/// and draggables.js file to work correctly
	/// </summary>
	public class DragDropManagerControl : BaseControl, IScriptControl
	{
		public class DragHelperCssClasses
		{
			public static string Resources
			{
				get { return "ResourceDragHelper"; }
			}

			public static string Dimensions
			{
				get { return "DimensionDragHelper"; }
			}
		}

		/// <summary>
		/// The key is the drop target's client id. Registering again for the same id replaces the
		/// earlier handler.
		/// </summary>
		private Dictionary<string, IDropTarget> _dropHandlers = new Dictionary<string, IDropTarget>();

		/// <summary>
		/// Client scripts that call RegisterServerSideDropTarget,
		/// rendered once the page has been prerendered.
		/// </summary>
		private List<string> _scriptsToRegister = new List<string>();

		/// <summary>
		/// This method alone calls 'RegisterServerSideDropTarget' for you
		/// and registers the drop handler using 'RegisterDropTargetHandler'
		/// on the client. Note that you can not call this method more than once
		/// per drop target, but you can bypass it and call RegisterDropTargetHandler
		/// and RegisterServerSideDropTarget manually.
		/// </summary>
		/// <param name="dropTarget"></param>
		/// <param name="dropHandler"></param>
		public void RegisterDropTarget(Control dropTarget, IDropTarget dropHandler, bool hasOwnClientSideHandler)
		{
			if (dropTarget == null)
				throw new ArgumentNullException("dropTarget");
			if (dropHandler == null)
				throw new ArgumentNullException("dropHandler");

			// Targets with their own client-side handler skip the generated script, but their
			// server-side handler is still registered below.
			if (!hasOwnClientSideHandler)
			{
				// simple script registeration
				string script = this.JavaScriptObjectName() +
					".RegisterServerSideDropTarget('" + dropTarget.ClientID + "', '"
					+ dropHandler.AcceptSelector + "');";
				// Scripts are only collected here and emitted together at PreRenderComplete. A
				// second registration of the same target queues its script twice.
				_scriptsToRegister.Add(script);
			}

			// your registeration
			RegisterDropTargetHandler(dropTarget.ClientID, dropHandler);
			// The update panel is refreshed so that scripts registered during an async postback
			// are rendered.
			_dragDropUpdatePanel.Update();
		}

		private PelvazoUpdatePanel _dragDropUpdatePanel;
		HiddenField _dragInfoField;
		HiddenField _dragSourceIdField;
		HiddenField _dropTargetIdField;
		Button _fakeSubmitButton;

		/// <summary>
		/// This is necessary because registering the needed script for
		/// making a drop target in C# awakes before the CreateChildControls is called
		/// and naturally there is no handler for the _submitButton.
		/// </summary>
		/// <param name="dropTargetClientId"></param>
		/// <param name="dropHandler"></param>
		public void RegisterDropTargetHandler(string dropTargetClientId, IDropTarget dropHandler)
		{
			_dropHandlers[dropTargetClientId] = dropHandler;
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			_dragDropUpdatePanel = new PelvazoUpdatePanel() { ID = "dragDropUpdatePanel", ChildrenAsTriggers = true };
			_dragInfoField = new HiddenField() { ID = "dragInfo" };
			_dragSourceIdField = new HiddenField() { ID = "dragSourceId" };
			_dropTargetIdField = new HiddenField() { ID = "dropTargetId" };
			_fakeSubmitButton = new Button() { ID = "fakeSubmitButton" };
			// The button is hidden and clicked from the client script. Its postback carries the
			// hidden field values into HandleDrop.
			_fakeSubmitButton.Style.Add("display", "none");
			_fakeSubmitButton.Click += FakeSubmitButton_Click;

			_dragDropUpdatePanel.ContentTemplateContainer.Controls.Add(_dragSourceIdField);
			_dragDropUpdatePanel.ContentTemplateContainer.Controls.Add(_dropTargetIdField);
			_dragDropUpdatePanel.ContentTemplateContainer.Controls.Add(_dragInfoField);
			_dragDropUpdatePanel.ContentTemplateContainer.Controls.Add(_fakeSubmitButton);

			Controls.Add(_dragDropUpdatePanel);
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Child controls must exist early so the hidden fields and the button's Click handler
			// are in place before postback data and events are processed.
			EnsureChildControls();
			Page.PreRenderComplete += OnPagePreRenderComplete;
		}

		protected void OnPagePreRenderComplete(object sender, EventArgs e)
		{
			// The script is registered against the update panel and only when it renders.
			// Otherwise a partial postback would ignore it.
			if(this._dragDropUpdatePanel.CheckWillBeRendered() == true)
			{
				// All queued registrations run in one init callback. With nothing queued, the
				// callback body is empty.
				var script = "Sys.Application.add_init(function() { " + _scriptsToRegister.Join(string.Empty) + "});";
				var key = ClientID + "_RegisterServerSideDropTargets";
				ScriptManager.RegisterStartupScript(_dragDropUpdatePanel, _dragDropUpdatePanel.GetType(), key, script, true);
			}			
		}

		protected override void OnPreRenderWhenRendering(EventArgs e)
		{
			base.OnPreRenderWhenRendering(e);
			ScriptManager.GetCurrent(this.Page).RegisterScriptControl(this);
			ScriptManager.GetCurrent(this.Page).RegisterScriptDescriptors(this);
		}

		void FakeSubmitButton_Click(object sender, EventArgs e)
		{
			HandleDrop();
		}

		/// <summary>
		/// Forwards the drop the the registered target object
		/// </summary>
		private void HandleDrop()
		{
			string dragId = _dragSourceIdField.Value;
			string dropId = _dropTargetIdField.Value;
			string dragInfo = _dragInfoField.Value;

			// A drop on an unregistered target is logged with the active pane type and the drag
			// info, then ignored without an exception.
			if (!_dropHandlers.ContainsKey(dropId))
			{
				string resouceType = (PaneController.ActivePane as ResourcePane)?.ResourceTypeName;
				Log.ForContext("ActivePaneResourceType", resouceType).ForContext("DragInfo", dragInfo)
							.Warning("Failed to drop {SourceClientId} on {TargetClientId}: target is not a drop target", dragId, dropId);
				return;
			}

			_dropHandlers[dropId].DropHandler(this, new DropEventArgs(dragId, dropId, dragInfo));
		}

		#region IScriptControl Members

		public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			ScriptComponentDescriptor descriptor = new ScriptComponentDescriptor(typeof(DragDropManagerControl).FullName);
			descriptor.ID = this.ClientID;

			descriptor.AddProperty("SubmitButtonId", this._fakeSubmitButton.ClientID);
			descriptor.AddProperty("DragSourceIdFieldId", this._dragSourceIdField.ClientID);
			descriptor.AddProperty("DropTargetIdFieldId", this._dropTargetIdField.ClientID);
			descriptor.AddProperty("DragInfoFieldId", this._dragInfoField.ClientID);

			descriptor.AddProperty("MoreText", DragDropText.Label_More);
			yield return descriptor;
		}

		public IEnumerable<ScriptReference> GetScriptReferences()
		{
			// registered at layout pages
			return new ScriptReference[]
			{
			};
		}

		#endregion
	}
}
