/*
 * A user control base class. It runs extra "when rendering" hooks only once the control is known
 * to be rendered, and it can wrap its output in its own tag. Controls that implement
 * ICanHasStatePocket also get a state pocket. The pocket key comes from the nearest ancestor that
 * implements IProvidesStatePocketKeys, and the pocket itself comes from StaticStatePocketProvider.
 * A FirstTimeLoaded flag is kept in that pocket: it reads true until the page render complete
 * event stores false. The init, load and prerender overrides catch up on hooks that an earlier
 * stage skipped, relying on the flags that the base hook implementations set.
 */
using System;
using System.Reactive.Concurrency;
using System.Resources;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Pages;
using GarmeFen.Resources;
using Pelvazo.Text;
using Pelvazo.Threading;
using System.Threading;

namespace GarmeFen.Portal.Controls
{
	public class BaseControl : UserControl, IBaseControl
	{
		private System.Web.UI.CssStyleCollection _style;
		private IStatePocket _statePocket;
		private string _statePocketKey;
		/// <summary>
		/// Latched by WillBeRendered: once true it never goes back to false for this instance.
		/// </summary>
		private bool _willBeRendered;
		/// <summary>
		/// Set only by the base implementations of the hooks, so an override that skips the base
		/// call will have its hook run again at a later stage.
		/// </summary>
		private bool _invokedOnInitWhenRendering, _invokedOnLoadWhenRendering;

		private readonly object _styleMutex = new object();

		public BaseControl()
		{
			EnableViewState = true;
		}

		/// <summary>
		/// In sub-types, it is OK to access this property only from OnLoad or later stages. 
		/// ClientID is not initialized earlier.
		/// </summary>
		public virtual string JavaScriptVariableName
		{
			get { return ClientID; }
		}

		protected virtual bool RenderTag
		{
			get { return false; }
		}

		protected System.Web.UI.CssStyleCollection Style
		{
			get
			{
				if (_style == null)
				{
					using (PelvazoLock.Lock(_styleMutex))
					{
						if (_style == null)
						{
							// CssStyleCollection has no public constructor, so its first
							// non-public instance constructor is invoked through reflection; the
							// check inside the lock under _styleMutex makes sure only one instance
							// is created.
							_style = (System.Web.UI.CssStyleCollection)typeof(System.Web.UI.CssStyleCollection).GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)[0].Invoke(null);
						}
					}
				}

				return _style;
			}
		}

		#region Implementation of ICanHasStatePocket, IProvidesStatePocketKeys

		protected IStatePocket StatePocket
		{
			// Stays null for controls without ICanHasStatePocket or with an empty key, and a null
			// result is not cached. Reading StatePocketKey can already set _statePocket through
			// InitializeStatePocket; the GetOrCreate result then replaces it.
			get { return _statePocket ?? (_statePocket = (this is ICanHasStatePocket && StatePocketKey.IsNotEmpty() ? StaticStatePocketProvider.GetOrCreate(StatePocketKey) : null)); }
		}

		[CanBeNull]
		protected string AskParentForStatePocketKey(System.Web.UI.Control child)
		{
			if (child == null)
				throw new ArgumentNullException("child");

			string statePocketKey = null;
			// The walk starts at this control's Parent, not at the child's, and stops at the first
			// ancestor implementing IProvidesStatePocketKeys even if that ancestor returns null.
			for (System.Web.UI.Control parent = Parent; parent != null; parent = parent.Parent)
			{
				IProvidesStatePocketKeys cacheAware = parent as IProvidesStatePocketKeys;
				if (cacheAware != null)
				{
					statePocketKey = cacheAware.GetChildStatePocketKey(child);
					break;
				}
			}

			return statePocketKey;
		}

		public virtual string StatePocketKey
		{
			get
			{
				// A null key is not cached, so the ancestor lookup repeats on each read until some
				// ancestor supplies a key; the first non-null key also creates the pocket.
				if (_statePocketKey == null)
				{
					_statePocketKey = AskParentForStatePocketKey(this);
					if (_statePocketKey != null)
						InitializeStatePocket(_statePocketKey);
				}

				return _statePocketKey;
			}
			protected set { _statePocketKey = value; }
		}

		public void ClearStatePocket()
		{
			if (this is ICanHasStatePocket)
				StatePocket.ClearRecursively();
		}

		public bool FirstTimeLoaded
		{
			// A missing value reads as true. Controls without ICanHasStatePocket always read
			// false.
			get { return this is ICanHasStatePocket && ((bool?)StatePocket["FirstTimeLoaded"] ?? true); }
			protected internal set
			{
				if (this is ICanHasStatePocket)
					StatePocket["FirstTimeLoaded"] = value;
			}
		}


		public void ClearFirstTimeLoaded()
		{
			if (this is ICanHasStatePocket)
				StatePocket["FirstTimeLoaded"] = null;
		}

		#endregion

		protected bool WillBeRendered
		{
			get
			{
				// For example, if CheckWillBeRendered is false at init but true at load, load and
				// every later read return true.
				_willBeRendered = _willBeRendered || this.CheckWillBeRendered();

				return _willBeRendered;
			}
		}

		public DragDropManagerControl DragDropManager
		{
			// Throws InvalidCastException if the hosting page is not a BasePage.
			get { return ((BasePage)Page).DragDropManager; }
		}

		protected static MultipaneViewController PaneController
		{
			get { return MultipaneViewController.ForPageKey(PageKey.Current); }
		}

		#region Event handler overrides

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Each init subscribes the handler that clears FirstTimeLoaded once the page render
			// completes.
			EventManager.Current.PageRenderComplete += Current_PageRenderComplete;

			if (WillBeRendered && WillBeRendered)
				OnInitWhenRendering(e);
		}

		protected virtual void OnInitWhenRendering(EventArgs e)
		{
			_invokedOnInitWhenRendering = true;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (WillBeRendered)
			{
				// If rendering became known only at load, the init hook runs first so that
				// subclasses still see init before load.
				if (WillBeRendered && !_invokedOnInitWhenRendering)
					OnInitWhenRendering(e);

				if (WillBeRendered)
					OnLoadWhenRendering(e);
			}
		}

		protected virtual void OnLoadWhenRendering(EventArgs e)
		{
			_invokedOnLoadWhenRendering = true;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			if (WillBeRendered)
			{
				// Same catch-up at prerender: init and load hooks run first if neither earlier
				// stage ran them.
				if (WillBeRendered && !_invokedOnInitWhenRendering)
					OnInitWhenRendering(e);

				if (WillBeRendered && !_invokedOnLoadWhenRendering)
					OnLoadWhenRendering(e);

				if (WillBeRendered)
					OnPreRenderWhenRendering(e);
			}
		}

		protected virtual void OnPreRenderWhenRendering(EventArgs e) { }

		#endregion

		protected override void Render(HtmlTextWriter writer)
		{
			// RenderTag is false by default, so the base output is unwrapped. When it is true,
			// ClientID, UniqueID, every entry in Attributes and every Style entry are written on a
			// TagName element around it.
			if (RenderTag)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
				writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);

				// add HTML attributes
				foreach (string strAttributeKey in Attributes.Keys)
				{
					writer.AddAttribute(strAttributeKey, Attributes[strAttributeKey]);
				}

				// add any CSS style attributes
				foreach (string writtenStyleAttributeName in Style.Keys)
				{
					writer.AddStyleAttribute(writtenStyleAttributeName, Style[writtenStyleAttributeName]);
				}

				writer.RenderBeginTag(TagName);
			}

			base.Render(writer);

			if (RenderTag)
				writer.RenderEndTag();
		}

		/// <summary>
		/// The type of HTML tag to render.
		/// </summary>
		protected virtual HtmlTextWriterTag TagName
		{
			get { return HtmlTextWriterTag.Div; }
		}

		private void Current_PageRenderComplete(object sender, EventArgs e)
		{
			// After the first rendered request the flag is stored as false, and it stays false
			// until ClearFirstTimeLoaded removes it, which makes it read true again.
			if (this is ICanHasStatePocket && StatePocketKey != null)
			{
				FirstTimeLoaded = false;
			}
		}


		#region Implementation of IProvidesStatePocketKeys

		public string GetChildStatePocketKey(System.Web.UI.Control child)
		{
			if (child == null)
				throw new ArgumentNullException("child");

			// The child's key is derived from its server ID, so a child without an ID cannot be
			// given a pocket key.
			if (child.ID.IsNullOrEmpty())
				throw new ArgumentException("Control 'child' has no server ID set!");

			return GetChildStatePocketKey(child.ID);
		}

		[CanBeNull]
		// returns null if StatePocket is null
		protected string GetChildStatePocketKey(string childId)
		{
			// Returns null when this control has no pocket, for example when no ancestor supplied
			// a key.
			return StatePocket != null ? StatePocket.GetChildStatePocketKey(childId) : null;
		}

		public void RemoveChildStatePocket(string childId)
		{
			if (childId.IsNullOrEmpty())
				throw new ArgumentNullException("childId");

			if (this is ICanHasStatePocket)
				StatePocket.RemoveChildStatePocket(childId);
		}

		public void InitializeStatePocket(string statePocketKey)
		{
			// Throws once any pocket exists, including one created lazily by the StatePocket
			// property.
			if (_statePocket != null)
				throw new InvalidOperationException("StatePocket has already been created.");

			if (this is ICanHasStatePocket)
			{
				_statePocketKey = statePocketKey;
				_statePocket = StaticStatePocketProvider.GetOrCreate(statePocketKey);
			}
		}

		#endregion

		#region Implementation of IBaseControl

		string IBaseControl.Id
		{
			get { return ID; }
			set { ID = value; }
		}

		string IBaseControl.ClientId
		{
			get { return ClientID; }
		}

		#endregion
	}
}
