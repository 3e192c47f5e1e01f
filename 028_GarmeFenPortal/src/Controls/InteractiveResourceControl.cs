/*
 * Base control for editable resource views that wraps each page lifecycle stage in InvokeSafe.
 * InvokeSafe logs any exception and shows it, then later stages go on, with subclasses adding work
 * through the virtual *Safe hooks. OnInitSafe takes its services from the state pocket's
 * injection, hooks Page.LoadComplete and Page.PreRender, and builds the child controls. Those
 * child controls are hidden fields: ControlElementStates is read from one on load and written back
 * on prerender, and the other reports the resource's unsaved changes. The theme and color ribbon
 * handlers edit the resource's local theme and share InvokeChanged to flag the change.
 * GetScriptDescriptors sends view mode, connection, navigation and ribbon-mapping data to the
 * client component.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using GarmeFen.Core.Security;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.StatusRibbons;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Portal.OptionItemTypes.Debug;
using GarmeFen.Portal.OptionItemTypes.Home;
using GarmeFen.Portal.OptionItemTypes.Home.Printing;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.Themes;
using Pelvazo.Exceptions;
using GarmeFen.Core;
using Pelvazo.Text;
using GarmeFen.Resources.Query;
using Pelvazo.Collections;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using GarmeFen.Core.Resources.DataSources;
using System.Web.UI.WebControls;
using GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Portal.Models.DimensionTree;
using Pelvazo.Query.Connections;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.JsonSerialization;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using Pelvazo.Web.Core.StyleSheets;
using Pelvazo.Collections.Trees;
using Pelvazo.Web.Core.Models;
using IStyleSheet = Pelvazo.Web.Core.StyleSheets.IStyleSheet;

namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// The lifecycle overrides are sealed, so subclasses hook in through the virtual *Safe methods,
	/// each of which runs inside InvokeSafe.
	/// </summary>
	public abstract class InteractiveResourceControl : ResourceControl, ICanHasStatePocket, IProvidesStatePocketKeys, IScriptControl
	{
		/// <summary>
		/// Created only when HasOwnErrorRibbon is true; while it is null, DisplayErrorMessage
		/// raises the global error event instead.
		/// </summary>
		private StatusRibbon _errorRibbon;
		/// <summary>
		/// Sits inside a hidden conditional update panel and holds the text of the resource's
		/// UnsavedChanges last sent to the browser.
		/// </summary>
		private HtmlInputHidden _unsavedChanges;
		/// <summary>
		/// Carries ControlElementStates as JSON: written in OnPreRender and read back in OnLoad
		/// when the browser posts it.
		/// </summary>
		private HtmlInputHidden _controlElementStates;
		/// <summary>
		/// Set by OnPostEvents so that OnPreRender does not run it a second time after
		/// Page.PreRender already has.
		/// </summary>
		private bool _postEventsFired;
		/// <summary>
		/// Used both as the state pocket key for the view mode and as the name of the matching
		/// client script property.
		/// </summary>
		internal const string DesiredViewModeKey = "DesiredViewMode";
		/// <summary>
		/// This and the fields below are assigned from the state pocket's injection in OnInitSafe
		/// and stay null until then.
		/// </summary>
		private IResourcePathFactory _resourcePathFactory;
		private StatePocketResourceContentStyleSheetFactory _styleSheetFactory;
		private IRichTextEvaluatorFactory _evaluatorFactory;
		private IResourceTypeInfoManager _resourceTypeInfoManager;
		private IStatePocketViewStateProvider _viewStateProvider;
		private IResourceControlBeforeSaveHandler _resourceControlBeforeSaveHandler;
		private IResourceInfoViewModelFactory _infoViewModelFactory;
		
		/// <summary>
		/// Set this to false to prevent the InteractiveResourceControl from rendering its own error ribbon when displaying messages.
		/// Implement your own UI on the server and call <see cref="DisplayErrorMessage"/>.
		/// </summary>
		internal bool HasOwnErrorRibbon { get; set; } = true;
		
		/// <summary>
		/// Causes the control to update itself from a populated ResourcePane.
		/// </summary>
		internal abstract void PopulateControlValues();
		public abstract IEnumerable<string> ResourceStyleSheets { get; }

		protected UnmappedQueryPartInReviewableResourceException UnmappedQueryPartException { get; set; }

		/// <summary>
		/// Adds or removes a theme component from the local theme to match the clicked theme.
		/// </summary>
		public void Ribbon_ApplyTheme(object sender, OptionItemEventArgs e)
		{
			// The cast assumes the resource implements IThemeable; any other resource throws
			// InvalidCastException here.
			var resource = (IThemeable) ResourceInstanceGeneric;
			// Clearing first means an empty-Guid selection, which yields a null theme, leaves the
			// local theme with no components at all.
			resource.LocalTheme.Clear();
			Theme selectedTheme = GetSelectedTheme(e);
			if (selectedTheme != null)
			{
				selectedTheme.StackOnto(resource.LocalTheme);
			}
			InvokeChanged();
		}

		/// <summary>
		/// If a color theme is selected, sets all the local theme's theme components to match the selected theme, including emptying any existing components.
		/// Otherwise, unsets all theme components.
		/// </summary>
		public void Ribbon_ApplyColor(object sender, OptionItemEventArgs e)
		{
			var resource = (IThemeable) ResourceInstanceGeneric;
			ApplyColorsToLocalTheme(GetSelectedTheme(e), resource);
			InvokeChanged();
		}

		/// <summary>
		/// Writes every swatch component; if theme is null, or gives null for a component, that
		/// component is set to the empty string, so no earlier color survives.
		/// </summary>
		private static void ApplyColorsToLocalTheme(ITheme theme, IThemeable themeResource)
		{
			foreach (BaseComponent variantType in GarmeFen.Resources.Themes.ThemeManager.SwatchComponents)
			{
				themeResource.LocalTheme[variantType] = theme?[variantType] ?? string.Empty;
			}
		}

		/// <summary>
		/// IdSuffix must be Guid text or the constructor throws FormatException; the empty Guid
		/// means no theme, and a resource that is not a Theme also yields null through the as cast.
		/// </summary>
		private static Theme GetSelectedTheme(OptionItemEventArgs e)
		{
			Guid selectedId = new Guid(e.Item.IdSuffix);
			if (selectedId == Guid.Empty)
			{
				return null;
			}
			return SecureResourceService.Static.GetResourceForWrite(selectedId, User.CurrentUser) as Theme;
		}

		/// <summary>
		/// Shared by both theme handlers so a theme change refreshes the resource style sheets of
		/// the current page and flags the resource unsaved, which OnPostEventsSafe later pushes to
		/// the client.
		/// </summary>
		private void InvokeChanged()
		{
			PortalThemeManager.StylesheetGroupCssHasChanged(PortalThemeManager.ResourceStyleSheetsLinkId, PageKey.Current);
			ResourceInstanceGeneric.MarkAsUnsaved();
			GlobalOptions.ForPageKey(PageKey.Current).MarkAdvertisingAsDirty();
			EventManager.Current.InvokeGlobalOptionsChanged(this);
			this.RequestUpdate();
		}

		/// <summary>
		/// The getter lazily stores a default instance, so it never returns null; the setter may
		/// store null, which the next get replaces with defaults.
		/// </summary>
		public ControlElementStates ControlElementStates
		{
			get
			{
				if(StatePocket["ControlElementStates"] == null)
				{
					StatePocket["ControlElementStates"] = new ControlElementStates();
				}
				return (ControlElementStates)StatePocket["ControlElementStates"];
			}
			set { StatePocket["ControlElementStates"] = value; }
		}

		/// <summary>
		/// Translates keys to URLs.
		/// </summary>
		protected IResourceUrlResolver ResourceUrlResolver { get; private set; }

		/// <summary>
		/// Raised when we want the control to notify JS that it wants to save.
		/// </summary>
		public event EventHandler RequestSave;
		/// <summary>
		/// Raises the event only when something has subscribed, so calling it with no listener does
		/// nothing.
		/// </summary>
		protected void InvokeRequestSave()
		{
			if (RequestSave != null) RequestSave(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raised when we want the control to notify JS that it wants to close.
		/// </summary>
		public event EventHandler RequestClose;
		public void InvokeRequestClose()
		{
			if (RequestClose != null) RequestClose(this, EventArgs.Empty);
		}

		public override Type DefaultRibbonTab
		{
			get { return typeof(Home); }
		}

		protected delegate void PageEventHandler(EventArgs e);
		/// <summary>
		/// A LocalizedException is shown with its own simple and advanced messages, any other
		/// exception with its Message and plain-text details; neither is rethrown, so the remaining
		/// lifecycle steps still run.
		/// </summary>
		protected void InvokeSafe(PageEventHandler handler, EventArgs e)
		{
			try
			{
				handler(e);
			}
			catch (LocalizedException exception)
			{
				Serilog.Log.Error(exception, "Error invoking InteractiveResourceControl's PageEventHandler");
				DisplayErrorMessage(exception.SimpleErrorMessage, exception.AdvancedErrorMessage);
			}
			catch (Exception exception)
			{
				Serilog.Log.Error(exception, "Error invoking InteractiveResourceControl's PageEventHandler");
				DisplayErrorMessage(exception.Message, exception.GetText(ExceptionTextFormatting.PlainText));
			}
		}

		/// <summary>
		/// The error ribbon goes to index 0 so it renders first; UpdateTitleHtml relies on this and
		/// places the title at index 1 when the ribbon exists.
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls();
		    if (HasOwnErrorRibbon)
		    {
                _errorRibbon = StatusRibbon.CreateInstance(this);
                _errorRibbon.ID = "ErrorRibbon";
                Controls.AddAt(0, _errorRibbon);
		    }
			
            _controlElementStates = new HtmlInputHidden { ID = "ControlElementStates" };
            _controlElementStates.Attributes["class"] = "ControlElementStates";
			Controls.Add(_controlElementStates);

			// The hidden panel only updates when asked, giving _unsavedChanges its own region that
			// can be refreshed without redrawing the whole control.
			PelvazoUpdatePanel ucPanel = new PelvazoUpdatePanel { ID = "UCPanel", UpdateMode = UpdatePanelUpdateMode.Conditional };
			ucPanel.Attributes["style"] = "display: none";
			Controls.Add(ucPanel);
			_unsavedChanges = new HtmlInputHidden { ID = "UnsavedChanges" };
			_unsavedChanges.Attributes["class"] = "unsavedChanges";
		    ucPanel.ContentTemplateContainer.Controls.AddAt(0, _unsavedChanges);
		}

		/// <summary>
		/// The base runs first, then the subclass hook inside InvokeSafe.
		/// </summary>
		protected sealed override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			InvokeSafe(OnInitSafe, e);
		}

		protected sealed override void OnInitWhenRendering(EventArgs e)
		{
			base.OnInitWhenRendering(e);
			InvokeSafe(OnInitWhenRenderingSafe, e);
		}

		protected sealed override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			InvokeSafe(OnLoadSafe, e);

			// Read after OnLoadSafe, so that hook still sees the states held in the state pocket;
			// an empty posted value, as on a first request, keeps the stored states.
			if (_controlElementStates.Value.IsNotEmpty())
			{
				ControlElementStates = _controlElementStates.Value.LegacyParseJson<ControlElementStates>();
			}
		}

		/// <summary>
		/// Subscribed to Page.LoadComplete in OnInitSafe.
		/// </summary>
		void Page_LoadComplete(object sender, EventArgs e)
		{
			InvokeSafe(OnLoadCompleteSafe, e);
		}

		protected sealed override void OnLoadWhenRendering(EventArgs e)
		{
			base.OnLoadWhenRendering(e);
			InvokeSafe(OnLoadWhenRenderingSafe, e);
		}

		/// <summary>
		/// Invoked LATE Page.PreRender AND IRC.PreRender, at the earliest moment we can determine that no new puppet postbacks are going to occur (i.e., late-loaded controls that trigger saves, via PreRender or whatever).
		/// </summary>
		protected void OnPostEvents(object sender, EventArgs e)
		{
			// The flag is set before the parent check, so a control no longer under the page also
			// skips the fallback call from OnPreRender.
			_postEventsFired = true;
			// Runs the hook only while this control is still somewhere beneath the page in the
			// control tree.
			if (this.Parents().Any(parent => parent == Page))
			{
				InvokeSafe(OnPostEventsSafe, e);
			}
		}

		protected sealed override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// Whichever of Page.PreRender and this control's PreRender comes first runs
			// OnPostEvents; the flag stops the other from running it again.
			if (!_postEventsFired)
			{
				OnPostEvents(this, e);
			}
			
			InvokeSafe(OnPreRenderSafe, e);
			
			// Serialized last, after OnPreRenderSafe, so changes made in any hook reach the
			// browser.
			_controlElementStates.Value = this.ControlElementStates.LegacyToJson();
		}

		protected sealed override void OnPreRenderWhenRendering(EventArgs e)
		{
			base.OnPreRenderWhenRendering(e);
			InvokeSafe(OnPreRenderWhenRenderingSafe, e);
		}

		protected virtual void OnInitSafe(EventArgs e)
		{
			// Services are resolved for this state pocket's key; only the view state provider is
			// required, and a missing one throws ArgumentNullException.
			FakeInjection.ForStatePocket(StatePocketKey).With(delegate(IResourcePathFactory resourcePathFactory, IResourceUrlResolver resourceUrlResolver, StatePocketResourceContentStyleSheetFactory styleSheetFactory, IRichTextEvaluatorFactory evaluatorFactory, IResourceTypeInfoManager resourceTypeInfoManager, IThemeManager themeManager, IStatePocketViewStateProvider statePocketViewStateProvider, IContentUrlResolver contentUrlResolver, IResourceControlBeforeSaveHandler resourceControlBeforeSaveHandler, IResourceInfoViewModelFactory viewModelFactory)
			{
				if (statePocketViewStateProvider == null)
				{
					throw new ArgumentNullException(nameof(statePocketViewStateProvider));
				}
				ResourceUrlResolver = resourceUrlResolver;
				_resourcePathFactory = resourcePathFactory;
				_styleSheetFactory = styleSheetFactory;
				_evaluatorFactory = evaluatorFactory;
				_resourceTypeInfoManager = resourceTypeInfoManager;
				ThemeManager = themeManager;
				_viewStateProvider = statePocketViewStateProvider;
				ContentUrlResolver = contentUrlResolver;
				_resourceControlBeforeSaveHandler = resourceControlBeforeSaveHandler;
				_infoViewModelFactory = viewModelFactory;
			});

			// Page.PreRender normally runs OnPostEvents ahead of this control's own PreRender.
			Page.LoadComplete += Page_LoadComplete;
			Page.PreRender += OnPostEvents;

			// Building the children here ensures the hidden fields exist before OnLoad reads
			// _controlElementStates.
			EnsureChildControls(); ;

			// Lets Current_ResourceDeleted react when this resource or one of its parents is
			// deleted.
			EventManager.Current.ResourceDeleted += Current_ResourceDeleted;

			// Stored in the state pocket under the same key that GetScriptDescriptors uses for the
			// client property.
			StatePocket[DesiredViewModeKey] = DesiredViewMode;
		}

		public IContentUrlResolver ContentUrlResolver { get; private set; }

		protected virtual void OnInitWhenRenderingSafe(EventArgs e)
		{
		}

		protected virtual void OnLoadSafe(EventArgs e)
		{
			// Only postbacks in design view call UpdateResource; first loads and other view modes
			// skip it.
			if (!FirstTimeLoaded && DesiredViewMode == ResourceControlType.Design)
			{
				UpdateResource();
			}
		}

		protected virtual void OnLoadCompleteSafe(EventArgs e)
		{
		}

		protected virtual void OnLoadWhenRenderingSafe(EventArgs e)
		{
		}

		
		protected virtual void OnPostEventsSafe(EventArgs e)
		{
			// Only a change from the value last sent raises the pane collection event and
			// refreshes the hidden field, so unchanged requests cause no partial update.
			string current = ResourceInstanceGeneric.UnsavedChanges.ToString();
			if (_unsavedChanges.Value != current)
			{
				_unsavedChanges.Value = current;
				EventManager.Current.InvokePortalPaneCollectionChanged(this);
				_unsavedChanges.RequestUpdate();
			}
		}

		protected virtual void OnPreRenderSafe(EventArgs e)
		{
		}

		protected virtual void OnPreRenderWhenRenderingSafe(EventArgs e)
		{
			// Registration happens only in the rendering pass; the ScriptManager then calls
			// GetScriptDescriptors to build the client component.
			ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
			ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
			// Titles are rendered only for resource view modes.
			if (DesiredViewMode.IsResourceViewMode())
			{
				UpdateTitleHtmlIfPresent();
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			// For example, a resource type named Report gives the classes
			// "InteractiveResourceControl ReportView " followed by the state pocket's class
			// restriction that scopes the content style sheets.
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "InteractiveResourceControl " + ResourceInstanceGeneric.ResourceTypeName + "View " + StatePocketResourceContentStyleSheetFactory.ClassRestriction(StatePocket.StatePocketKey));
			writer.AddAttribute(HtmlTextWriterAttribute.Style, Style.Value);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			base.Render(writer);
			writer.RenderEndTag();
		}

		public override IResourceReference ResourceReference
		{
			// Kept in the state pocket so it lasts across requests; the as cast yields null for a
			// missing entry or one of another type.
			get { return StatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey] as IResourceReference; }
			set { StatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey] = value; }
		}

		protected bool IsNew
		{
			get { return !ResourceInstanceGeneric.IsPersisted; }
		}

		protected IResourcePath ResourcePath
		{
			// Built anew from the resource's properties on every access, so it reflects the latest
			// property values.
			get { return _resourcePathFactory.Create(ResourceInstanceGeneric.Properties); }
		}

		internal virtual void OnSaveCompleted()
		{
		}

		internal virtual void ConnectionChanged()
		{
		}

		/// <summary>
		/// Overridable callback used to provide a ribbon item handler IOptionProvider for the control.
		/// Defaults to null.
		/// </summary>
		protected virtual IOptionProvider OptionProvider
		{
			get { return null; }
		}

		/// <summary>
		/// With its own ribbon the message is shown there, tied to this control's ClientID;
		/// otherwise the global error event lets an outer UI show it.
		/// </summary>
		protected void DisplayErrorMessage(string message, string details)
		{
		    if (_errorRibbon != null)
		    {
                _errorRibbon.DisplayMessage(message, details, ClientID);
                return;
		    }

		    EventManager.Current.InvokeErrorOccurred(this, message, details);
		}

		void Current_ResourceDeleted(object sender, ResourceDeletedEventArgs e)
		{
			// Collects ids along the Parent chain of this resource; if the deleted id is among
			// them, HandleDeletedResource runs.
			var upThePath = ResourceInstanceGeneric.Iterate(r => r.Parent).Select(r => r.Id).ToList();
			if (!upThePath.Contains(e.ResourceId))
			{
				return;
			}
			HandleDeletedResource();
		}

		/// <summary>
		/// Called when this control's resource has been detected as deleted.  Defaults to simply marking 
		/// this control's resource as unsaved, which should ensure that it gets recreated when saving.
		/// </summary>
		protected virtual void HandleDeletedResource()
		{
			ResourceInstanceGeneric.MarkAsUnsaved();
		}

		#region Ribbon properties

		public virtual bool CanSetColorPalette
		{
			get { return ResourceInstanceGeneric is IThemeable; }
		}

		
		#endregion

		#region Common/Internal

		public override bool CanBeSetAsHomepage
		{
			get { return true; }
		}

		public override bool CanBeSetAsFavorite
		{
			get { return true; }
		}

		public override bool CanViewReportingOptions
		{
			get { return true; }
		}

		#endregion

		#region Title handling

		/// <summary>
		/// Updates the title HTML from the resource's evaluated title, if it has one.
		/// </summary>
		private void UpdateTitleHtmlIfPresent()
		{
			var titleHolder = ResourceInstanceGeneric as IHasTitle;
			if (titleHolder != null && titleHolder.Title != null)
			{
				string evaluatedTitle = TitleEvaluator(titleHolder.Title).Evaluate(); // in case #presentationDate# macros, etc.
				UpdateTitleHtml(evaluatedTitle);
			}
		}

		/// <summary>
		/// Sets the title of the resource, if it's a titleholder.
		/// </summary>
		public void SetResourceTitle(RichTextObject newTitle)
		{
			var titleHolder = ResourceInstanceGeneric as IHasTitle;
			if (titleHolder == null)
			{
				return;
			}
			
			newTitle.RemoveUnusedResourceReferences();
			
			// Evaluate the title to see if there are any RichTextObjects behind the macros.
			// If there are, we'll create resource references for them and replace the macro's
			// text with the new reference.
			var title = new ResourceReference<RichTextObject>(newTitle);
			string evaluatedTitle = TitleEvaluator(title).Evaluate();
			// The stored title content becomes the evaluated HTML, so macro text is replaced by
			// its result.
			title.ResourceForWrite.ContentHtml = evaluatedTitle;

			titleHolder.Title = title;

			// Only the returned title div is asked to update, not the whole control.
			UpdateTitleHtml(evaluatedTitle).RequestUpdate();
		}

		private IRichTextEvaluator TitleEvaluator(ResourceReference<RichTextObject> title)
		{
			return _evaluatorFactory.CreateForStatePocket(StatePocketKey, title.ResourceForWrite, ResourceInstanceGeneric, false, 0, false);
		}

		private HtmlGenericControl UpdateTitleHtml(string title)
		{
			// Index 1 keeps the title after the error ribbon placed at 0 in CreateChildControls;
			// without a ribbon the title goes first.
			var titleHolder = this.FindOrAddAt("divTitle", "div", "resource-title rich-text", this.HasOwnErrorRibbon ? 1 : 0);
			titleHolder.FindOrAddAt("divTitleContent", "div", "rich-text-content").InnerHtml = title;

			// An empty title hides the div rather than removing it, so later calls find and reuse
			// it.
			if (title.IsNullOrEmpty())
			{
				titleHolder.Style[HtmlTextWriterStyle.Display] = "none";
			}
			else
			{
				titleHolder.Style.Remove(HtmlTextWriterStyle.Display);
			}
			return titleHolder;
		}

		/// <summary>
		/// Removes the title HTML/control from the control, if it's a title-holder.
		/// </summary>
		public void RemoveResourceTitle()
		{
			var titleHolder = ResourceInstanceGeneric as IHasTitle;
			if (titleHolder == null)
			{
				return;
			}
			// With the title null, UpdateTitleHtmlIfPresent skips rendering it on later passes.
			titleHolder.Title = null;
			this.RequestUpdate();
		}

		internal void NotifyPrintPageSizeChanged()
		{
			IHasPrintSettings printSettingsHolder = ResourceInstanceGeneric as IHasPrintSettings;
			if (printSettingsHolder != null)
			{
				// Sends the page size and pixel margins to the client; resources without print
				// settings send nothing.
				this.ClientSideTriggerOnControl(
					"PrintPageSizeChanged",
					PrintResolution.GetPageSize(printSettingsHolder),
					PrintResolution.GetMarginsPixels(printSettingsHolder.PrintSettings));
			}
		}

		#endregion

		#region IScriptControl Members

		protected virtual ExtractableScriptControlDescriptor ScriptControlDescriptor
		{
			get
			{
				// Names the client component type; subclasses can override this to use their own
				// script class.
				return new ExtractableScriptControlDescriptor(typeof (InteractiveResourceControl).FullName, ClientID);
			}
		}

		/// <summary>
		/// Built anew on each access; Save, SaveAs and SaveAndClose all map to the same client
		/// handler onSave.
		/// </summary>
		IEnumerable<ClientEventMapping> IRCMappings =>
			new List<ClientEventMapping>
			{
				new ClientEventMapping(this, "onToggleDesignControlsClick", typeof(ToggleDesignControls)),
				new ClientEventMapping(this, "onPrintResource", typeof(Print), typeof(ViewerPrint)),
				new ClientEventMapping(this, "undoCommand", typeof(Undo)),
				new ClientEventMapping(this, "redoCommand", typeof(Redo)),
				new ClientEventMapping(this, "onSave", typeof(Save)),
				new ClientEventMapping(this, "onSave", typeof(SaveAs)),
				new ClientEventMapping(this, "onSave", typeof(SaveAndClose)),
				new ClientEventMapping(this, "summary", typeof(Summary)),
				new ClientEventMapping(this, "onViewProperties", typeof(ViewProperties)),
				new ClientEventMapping(this, "onViewSecurity", typeof(ViewSecurity)),
				new ClientEventMapping(this, "downloadResourceXml", typeof(ViewResourceXml))
			};
		
		public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			ScriptControlDescriptor descriptor = ScriptControlDescriptor;
			descriptor.AddProperty("StatePocketKey", StatePocketKey);
			descriptor.AddProperty("ViewStateKey", ViewStateKey);
			// These lookups use ResourceReference's type name, so ResourceReference must be set
			// before descriptors are built.
			descriptor.AddProperty("IsActivityLoggable", _resourceTypeInfoManager.GetTypeInfo(ResourceReference.ResourceTypeName).IsActivityLoggable);
			descriptor.AddProperty(DesiredViewModeKey, DesiredViewMode);
			descriptor.AddProperty("AdvertisedViewModes", ResourceViewIndex.Static[ResourceReference.ResourceTypeName].AdvertisedViewModes.Select(m => m.ToString()));
			descriptor.AddScriptProperty("ResourceInfo", _infoViewModelFactory.Create(ResourceInstanceGeneric).PelvazoToClientJson());
			var connectionInfo = this.CubeConnectionInfo();
			if (connectionInfo != null)
			{
				connectionInfo.UpdateConnectionCaptions();
			}
			descriptor.AddScriptProperty("Connection", connectionInfo.DimensionTreeConnectionInfo().PelvazoToClientJson());
			// IsConnectionValid is true when there is no connection at all, and otherwise only
			// when the connection can query.
			descriptor.AddProperty("IsConnectionValid", connectionInfo == null || connectionInfo.CanQuery());
			descriptor.AddProperty("NavigationPaneConfig", CreateNavigationPaneConfig());
			if (UnmappedQueryPartException != null)
			{
				descriptor.AddScriptProperty("UnmappedQueryPartException", UnmappedQueryPartException.PelvazoToClientJson());
			}

			var eventMappings = IRCMappings;
			
			// Add mappings specific to IRCs
			if (OptionProvider is EventHandlingOptionProvider provider)
			{
				eventMappings = eventMappings.Concat(provider.GetClientEventMappings(this));
			}

			descriptor.AddScriptProperty("IRCRibbonEventMapping", LegacyWebFormsSerializer.LegacyToJson(eventMappings));

			descriptor.AddProperty("IRCRibbonItems", new
			{
				SetAsFavorite = PelvazoOptionItemBase.OptionId<SetAsFavorite>(),
				ToggleDesignControls = PelvazoOptionItemBase.OptionId<ToggleDesignControls>(),
				Undo = PelvazoOptionItemBase.OptionId<Undo>(),
				Redo = PelvazoOptionItemBase.OptionId<Redo>()
			});

			// As an iterator, none of the code above runs until the caller enumerates the result.
			yield return descriptor;
		}

		private string ViewStateKey
		{
			// GetOrCreate means that reading the key also creates view state for this state pocket
			// if none exists yet.
			get { return _viewStateProvider.GetOrCreate(StatePocketKey).ViewStateKey.Value; }
		}

		protected IResourceViewState ResourceViewState
		{
			get { return (IResourceViewState)_viewStateProvider.GetOrCreate(StatePocketKey); }
		}

		public override NavigationPaneConfig CreateNavigationPaneConfig()
		{
			var connection = CubeConnectionInfo();
			NavigationPaneConfig navigationPaneConfig = NavigationPaneConfig.ForResource(ResourceInstanceGeneric, StatePocketKey);
			// Only on a first load, when the query designer applies and design placeholders are
			// shown, does the navigation pane open on the cube explorer.
			if (FirstTimeLoaded && NavigationPaneConfig.CanDisplayQueryDesigner(ResourceInstanceGeneric) && ControlElementStates.DesignPlaceholdersVisible)
			{
				// It would be ideal if the naviPaneConfig could roll this default up into the model, but deep in the DOM this wpcAjax object exists as the model rather than the
				// serializable object vs the model, and in this case we don't care about POST semantics anyway, so the big W didn't feel worth it.
				navigationPaneConfig.ActivePane = NavigationPaneView.CubeExplorerPane;
			}
			// Without a connection the data source fields keep the values set by ForResource.
			if (connection != null)
			{
				navigationPaneConfig.DataSourceId = connection.ServerConnectionInfo.Id;
				navigationPaneConfig.ContextViewStateKey = ViewStateKey;
				navigationPaneConfig.DatabaseName = connection.DatabaseName;
				navigationPaneConfig.CubeId = connection.CubeId();
			}
			return navigationPaneConfig;
		}

		/// <summary>
		/// A multiple-connection view returns its current connection, even if that is null, before
		/// the resource's own connection is tried.
		/// </summary>
		protected virtual ICubeConnectionInfo CubeConnectionInfo()
		{
			var connectionControl = this as IMultipleConnectionView;
			if (connectionControl != null)
			{
				return connectionControl.CurrentConnection;
			}

			var requiresACubeConnection = ResourceInstanceGeneric as IRequiresACubeConnection;
			if (requiresACubeConnection != null && requiresACubeConnection.Connection != null)
			{
				return requiresACubeConnection.Connection;
			}
			return null;
		}

		public IEnumerable<ScriptReference> GetScriptReferences()
		{
			// Returns an empty sequence, so no script references are added by this control.
			yield break;
		}

		#endregion

		public virtual IEnumerable<IStyleSheet> ContentStyleSheets
		{
			// Maps each style sheet name to a sheet for this state pocket; the mapping runs lazily
			// when the result is enumerated.
			get { return ResourceStyleSheets.Select(s => _styleSheetFactory.Get(s, StatePocketKey)); }
		}

		public override bool ProceedWithSave()
		{
			// The before-save handler runs before the base decides whether to proceed, so it runs
			// even when the save does not go ahead.
			_resourceControlBeforeSaveHandler.OnBeforeSave(ResourceInstanceGeneric);
			return base.ProceedWithSave();
		}

		protected IThemeManager ThemeManager { get; private set; }

		#region Client resource info


		public void UpdateClientResourceInfo()
		{
			// Sends a freshly built resource info model, the same kind of data as the ResourceInfo
			// script property, to the client.
			this.ClientSideTriggerOnControl("ResourceInfoUpdated", _infoViewModelFactory.Create(ResourceInstanceGeneric));

		}
		#endregion
	}
}
