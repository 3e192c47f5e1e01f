/*
 * Modal popups for the portal: one picks a resource from a tree, one picks a kind of new resource,
 * one picks a user or group, and one edits table-of-contents entries. Each popup receives its
 * settings through Prepare as a matching display-args object. Each reports its outcome by calling
 * InvokeClosed with a closed-event-args object whose Action string names what happened, or the
 * common Cancel action. Values needed after the first request are written to StatePocket. The
 * resource picker also keeps the ID of its tree population strategy there, so later requests reuse
 * the same strategy until CleanUp clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.TreeViews.ResourceExplorers;
using GarmeFen.Portal.Controls.UserControls.UserGroupSelector;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.DependencyResolution;
using GarmeFen.Portal.Pages;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controls.TreeViews;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    /// <summary>
    /// Resource picker: shows a ResourceTreeView, tracks the clicked node's ID, and closes with
    /// that ID once OnPreRender has enabled Ok.
    /// </summary>
    public class SelectResourcePopup : ModalPopupBase, ICanHasStatePocket, IProvidesStatePocketKeys, INeedStatePocketCleanup
    {
        /// <summary>
        /// Services set by the constructor and used only by CreatePopulationStrategy to build the
        /// tree's population strategy.
        /// </summary>
        private IResourceVisibilityFilters _resourceVisibilityFilters;
        private ResourceTreeHelper _resourceTreeHelper;
        private IResourceBlobUrlResolver _resourceBlobUrlResolver;
        private TreeViewChildLimit _treeViewChildLimit;

        protected ResourceTreeView SelectResourceExplorerTree;
        protected PelvazoUpdatePanel DisplayArea;
        protected Label SelectedLabel;
        protected TextBox SelectedTextBox;
        protected Button Ok;
        protected Button Remove;
        protected Button Cancel;

        public SelectResourcePopup()
        {
            // FakeInjection.Construct.With is given a lambda whose four parameters are copied into
            // the fields above.
            FakeInjection.Construct.With(
                (IResourceVisibilityFilters resourceVisibilityFilters, 
                ResourceTreeHelper resourceTreeHelper, 
                IResourceBlobUrlResolver resourceBlobUrlResolver, 
                TreeViewChildLimit treeViewChildLimit
                ) =>
            {
                _resourceVisibilityFilters = resourceVisibilityFilters;
                _resourceTreeHelper = resourceTreeHelper;
                _resourceBlobUrlResolver = resourceBlobUrlResolver;
                _treeViewChildLimit = treeViewChildLimit;
            });
        }

        public List<Type> ResourceTypes
        {
            // The cast assumes Initialize has stored a list; an empty list means OnPreRender
            // accepts any resource type.
            get { return (List<Type>) StatePocket["ResourceTypes"]; }
            private set { StatePocket["ResourceTypes"] = value; }
        }

        public bool HideSystemResources
        {
            // Unboxing a missing entry throws, so this depends on Initialize having stored a value
            // during the first load.
            get { return (bool) StatePocket["HideSystemResources"]; }
            private set { StatePocket["HideSystemResources"] = value; }
        }

        public Guid ResourceId
        {
            get
            {
                // Guid.Empty stands for no selection, and OnPreRender keeps Ok disabled in that
                // case.
                if (StatePocket["ResourceId"] != null)
                {
                    return (Guid) StatePocket["ResourceId"];
                }
                return Guid.Empty;
            }
            set { StatePocket["ResourceId"] = value; }
        }

        private Resource _resource;

        protected Resource Resource
        {
            get
            {
                // Loaded lazily and cached in _resource; ExplorerTree_ResourceSelected resets the
                // cache so the next read fetches the newly clicked resource.
                if (_resource == null && ResourceId != Guid.Empty)
                {
                    // The lookup runs inside a SystemUserContext while still passing
                    // User.CurrentUser to GetResourceForRead.
                    using (new SystemUserContext())
                    {
                        Resource = SecureResourceService.Static.GetResourceForRead(ResourceId, User.CurrentUser);
                    }
                }
                return _resource;
            }
            set { _resource = value; }
        }

		/// <summary>
		/// Held only as a plain property, not in StatePocket, so its values reach later requests
		/// only through what Initialize copies.
		/// </summary>
		private SelectResourceDisplayArgs DisplayArgs { get; set; }

        public override void Prepare(ModalPopupDisplayArgs displayArgs)
        {
            if (displayArgs == null)
            {
                // A non-null args object of any other type makes the cast below throw
                // InvalidCastException.
                throw new ArgumentNullException("displayArgs");
            }
            DisplayArgs = (SelectResourceDisplayArgs) displayArgs;
        }

        /// <summary>
        /// Precondition: Prepare has run, otherwise DisplayArgs is null and this throws. OnInit
        /// skips this method on later requests, so they see only the values stored in StatePocket
        /// here; ToList copies the args' list.
        /// </summary>
        private void Initialize()
        {
            HideSystemResources = DisplayArgs.HideSystemResources;
            ResourceId = DisplayArgs.SelectedResource;
            ResourceTypes = DisplayArgs.ResourceTypes.ToList();
            Remove.Visible = DisplayArgs.RemoveButtonEnabled;
        }

        private const string TreeViewPopulationStrategyIdKey = "TreeViewPopulationStrategyId";

        /// <summary>
        /// Only the strategy's ID is kept in StatePocket; the strategy object is looked up from it
        /// on each access.
        /// </summary>
        protected string TreeViewPopulationStrategyId
        {
            get
            {
				return StatePocket[TreeViewPopulationStrategyIdKey] as string;
			}
            set
            {
				StatePocket[TreeViewPopulationStrategyIdKey] = value;
			}
        }

        protected FilteredResourcePopulationStrategy TreeViewPopulationStrategy
        {
            get
            {
                FilteredResourcePopulationStrategy strategy;
				// Example: the first render finds no ID, builds a strategy and stores its
				// PopulationStrategyId; a later request reads that ID back and fetches the
				// strategy from TreeViewPopulationStrategies.
				if (TreeViewPopulationStrategyId == null)
                {
					strategy = CreatePopulationStrategy();
					TreeViewPopulationStrategyId = strategy.PopulationStrategyId;
				}
                else
                {
					strategy = (FilteredResourcePopulationStrategy)TreeViewPopulationStrategies.GetPopulationStrategy(TreeViewPopulationStrategyId);
					// A stored ID with no matching strategy is treated as an error rather than a
					// reason to build a new one.
					if (strategy == null)
                    {
						throw new InvalidOperationException("Couldn't find tree population strategy with ID " + TreeViewPopulationStrategyId + ".");
					}
				}
				return strategy;
			}
        }
        private FilteredResourcePopulationStrategy CreatePopulationStrategy()
        {
            // HideSystemResources picks the subclass that excludes system content; both get the
            // same services, ResourceViewIndex.Static and the allowed ResourceTypes.
            if (!HideSystemResources)
            {
                return new FilteredResourcePopulationStrategy(ResourceViewIndex.Static, _resourceBlobUrlResolver, _resourceVisibilityFilters, _resourceTreeHelper, _treeViewChildLimit, ResourceTypes);
            }
            return new SystemContentExcludingFilteredResourcePopulationStrategy(ResourceViewIndex.Static, _resourceBlobUrlResolver, _resourceVisibilityFilters, _resourceTreeHelper, _treeViewChildLimit, ResourceTypes);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Initialize runs only on first load, but the NodeClick handler is attached on every
            // request, because ASP.NET does not keep event wiring between requests and the click
            // postback needs it.
            if (FirstTimeLoaded)
            {
                Initialize();
            }
            SelectResourceExplorerTree.NodeClick += ExplorerTree_ResourceSelected;
        }

        public void CleanUp()
        {
            // Clearing the ID makes the next TreeViewPopulationStrategy read build a fresh
            // strategy.
            TreeViewPopulationStrategyId = null;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Set on every render so the tree always uses the strategy whose ID is stored.
            SelectResourceExplorerTree.PopulationStrategy = TreeViewPopulationStrategy;

            SelectedLabel.Text = ModalPopupText.Label_Selected + ":";
            SelectedTextBox.Text = Resource != null ? Resource.Properties.FolderPathWithName : string.Empty;
            // Ok needs a selection. When ResourceTypes is not empty, the loaded resource's exact
            // runtime type must also be in it. Contains compares Type objects, so a subclass of a
            // listed type does not match. Example: list holds type A and the clicked resource is
            // of type B, so Ok stays disabled.
            Ok.Enabled = ResourceId != Guid.Empty && (ResourceTypes.None() || Resource != null && ResourceTypes.Contains(Resource.GetType()));
        }

        protected void OnOkButton_Click(object sender, EventArgs e)
        {
            // Reports the ResourceId held in StatePocket under the ResourceSelected action.
            InvokeClosed(new SelectResourceClosedEventArgs
            {
                Action = SelectResourceClosedEventArgs.ResourceSelectedAction,
                SelectedResource = ResourceId
            });
        }

        protected void OnRemoveButton_Click(object sender, EventArgs e)
        {
            // No ID is set, so SelectedResource stays at its default, Guid.Empty.
            InvokeClosed(new SelectResourceClosedEventArgs
            {
                Action = SelectResourceClosedEventArgs.RemoveAction
            });
        }

        protected void OnCustomCancelButton_Click(object sender, EventArgs e)
        {
            InvokeClosed(new SelectResourceClosedEventArgs { Action = ModalPopupClosedEventArgs.CommonActions.Cancel });
        }

        protected void ExplorerTree_ResourceSelected(object sender, TreeViewEventArgs e)
        {
            // e.NodeId must be a GUID string, otherwise the Guid constructor throws
            // FormatException.
            ResourceId = new Guid(e.NodeId);
            // Clearing the cache forces Resource to reload for the new ID. DisplayArea.Update then
            // refreshes the panel so the label, text box and Ok state are rendered again.
            Resource = null;
            DisplayArea.Update();
        }
    }

    [Serializable]
    public class SelectResourceDisplayArgs : ModalPopupDisplayArgs
    {
        public Guid SelectedResource { get; set; }
        public bool RemoveButtonEnabled { get; set; }
        public bool HideSystemResources { get; set; }

        private readonly List<Type> _resourceTypes = new List<Type>();
        public IList<Type> ResourceTypes { get { return _resourceTypes; } }
        public Type ResourceType
        {
            // Returns the first entry of ResourceTypes, or null when the list is empty.
            get { return _resourceTypes.FirstOrDefault(); }
            set { _resourceTypes.ReplaceWith(value.ToEnumerable()); }
        }
    }

    [Serializable]
    public class SelectResourceClosedEventArgs : ModalPopupClosedEventArgs
    {
        /// <summary>
        /// Action values a caller checks on close; Cancel comes from
        /// ModalPopupClosedEventArgs.CommonActions.
        /// </summary>
        public const string ResourceSelectedAction = "ResourceSelected";
        public const string RemoveAction = "Remove";

        public Guid SelectedResource { get; set; }
    }

	/// <summary>
	/// Lets the user pick a kind of new resource from category tabs; the chosen
	/// IResourceSelectionItem is returned in ResourceTypeClosedEventArgs.
	/// </summary>
	public class SelectResourceTypePopup : ModalPopupBase, ICanHasStatePocket, IProvidesStatePocketKeys, IScriptControl
	{
		private IContentUrlResolver _urlGenerator;
		private AvailableNewResourcesTypeProvider _availableNewResourcesTypeProvider;

		protected System.Web.UI.HtmlControls.HtmlTable SelectResourceTypePopupContainer;
		protected ListView CategoryTabsListView;
		protected ListView ResourceTypeListView;

        public SelectResourceTypePopup()
        {
        }

        public Type ResourceType
		{
			get
			{
				// Returns null when StatePocket holds no type.
				if (StatePocket["ResourceType"] != null)
				{
					return (Type) StatePocket["ResourceType"];
				}
				return null;
			}
            set { StatePocket["ResourceType"] = value; }
        }

		private ResourceSelectionDisplayTargets DisplayType { get; set; }

		public override void Prepare(ModalPopupDisplayArgs displayArgs)
		{
			// Args of any other type are ignored, leaving DisplayType at its default value of 0.
			// Enum.HasFlag with a zero flag returns true, so every available item then passes
			// AvailableNewResourceItems.
			if (displayArgs is not SelectResourceTypeDisplayArgs selectResourceTypeDisplayArgs) return;
			DisplayType = selectResourceTypeDisplayArgs.DisplayType;
		}

		private class ResourceTypeDisplay
		{
			public string IconUrl { get; set; }
			public string ResourceTypeName { get; set; }
			public string LocalizedResourceTypeName { get; set; }
			public string Category { get; set; }
			public string LocalizedCategory { get; set; }
        }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Dependencies are resolved here, at the start of OnInit, because the list building
			// below uses them at once.
			FakeInjection.Construct.With((IContentUrlResolver urlResolver, AvailableNewResourcesTypeProvider availableNewResourcesTypeProvider) =>
			{
				_urlGenerator = urlResolver;
				_availableNewResourcesTypeProvider = availableNewResourcesTypeProvider;
			});

			var newResourceTypeItems = new List<ResourceTypeDisplay>();

			// Items are sorted by localized text. Each one is added twice, once under its own
			// category and once under Favourite, so the Favourite tab lists every item.
			foreach (var newResourceItem in AvailableNewResourceItems.OrderBy(i => i.Text))
			{
				newResourceTypeItems.Add(new ResourceTypeDisplay
					{
						IconUrl = _urlGenerator.Create(newResourceItem.Icon),
						ResourceTypeName = newResourceItem.Name,
						LocalizedResourceTypeName = newResourceItem.Text,
						Category = newResourceItem.Category.ToString(),
						LocalizedCategory = newResourceItem.Category.GetLocalized()
                    });

				newResourceTypeItems.Add(new ResourceTypeDisplay
					{
						IconUrl = _urlGenerator.Create(newResourceItem.Icon),
						ResourceTypeName = newResourceItem.Name,
						LocalizedResourceTypeName = newResourceItem.Text,
						Category = ResourceCategory.Favourite.ToString(),
						LocalizedCategory = ResourceCategory.Favourite.GetLocalized()
					});
			}

            ResourceTypeListView.DataSource = newResourceTypeItems;
			ResourceTypeListView.DataBind();

			// Builds one tab per localized category name, sorted by that name; each key maps to
			// the unlocalized Category of the first item in its group.
			CategoryTabsListView.DataSource =
					newResourceTypeItems.GroupBy(r => r.LocalizedCategory).OrderBy(g => g.Key).ToDictionary(g => g.Key, g => g.First().Category);

			CategoryTabsListView.DataBind();
		}
		
        /// <summary>
        /// Keeps items whose DisplayTargets include every bit of DisplayType; the filter runs again
        /// on each enumeration.
        /// </summary>
        private IEnumerable<IResourceSelectionItem> AvailableNewResourceItems =>
            _availableNewResourcesTypeProvider.AvailableItems.Where(i => i.DisplayTargets.HasFlag(DisplayType));

	    protected void ListViewItemDataBound(object sender, ListViewItemEventArgs e)
		{
			if (e.Item.ItemType == ListViewItemType.DataItem)
			{
				var item = (ListViewDataItem) e.Item;
				var dataItem = (ResourceTypeDisplay) item.DataItem;
				// Category plus type name gives each row a distinct ID even though every item is
				// listed twice: its own-category row and its Favourite row differ only in the
				// category prefix.
				item.ID = dataItem.Category + dataItem.ResourceTypeName;
			}
		}

		protected override void OnPreRenderWhenRendering(EventArgs e)
		{
			base.OnPreRenderWhenRendering(e);

			// Registers this control and its descriptors with the page's ScriptManager; GetCurrent
			// returns null when the page has none.
			ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
			ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
		}

		protected void ResourceTypeListView_Click(object sender, CommandEventArgs e)
		{
			// The command argument is matched against item names; First throws
			// InvalidOperationException when no available item has that name.
			InvokeClosed(new ResourceTypeClosedEventArgs
				{
					Action = ResourceTypeClosedEventArgs.TypeSelectedAction,
                    SelectionItem = AvailableNewResourceItems.First(i => i.Name == e.CommandArgument.ToString())
				});
        }

		protected void Close_Click(object sender, EventArgs e)
		{
            InvokeClosed(new ResourceTypeClosedEventArgs { Action = ModalPopupClosedEventArgs.CommonActions.Cancel });

		}

		public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			// Yields one client descriptor, named by this type's full name and bound to the
			// container table's client ID.
			yield return new EscapedScriptControlDescriptor(typeof (SelectResourceTypePopup).FullName, SelectResourceTypePopupContainer.ClientID);
		}

		public IEnumerable<ScriptReference> GetScriptReferences()
		{
			// No script files are added by this control.
			yield break;
		}
	}

    [Serializable]
    public class ResourceTypeClosedEventArgs : ModalPopupClosedEventArgs
    {
        public const string TypeSelectedAction = "TypeSelected";

        public IResourceSelectionItem SelectionItem { get; set; }
    }

    [Serializable]
    public class SelectResourceTypeDisplayArgs : ModalPopupDisplayArgs
    {
        /// <summary>
        /// Fills the base Title and TitleImagePath; DisplayType can only be set here.
        /// </summary>
        public SelectResourceTypeDisplayArgs(string title, ContentPath titleImagePath, ResourceSelectionDisplayTargets displayType)
        {
            Title = title;
            TitleImagePath = titleImagePath;
            DisplayType = displayType;
        }

        public ResourceSelectionDisplayTargets DisplayType { get; }
    }

    /// <summary>
    /// Lets the user search for users or groups and returns the first selected security principal.
    /// </summary>
    public class SelectSecurityPrincipalPopup : ModalPopupBase, ICanHasStatePocket, IProvidesStatePocketKeys
    {
		private readonly string _memberType = "MemberType";

		protected PelvazoUpdatePanel selectSecurityPrincipalUpdatePanel;
		protected UserGroupSearch UserGroupSearcher;
		protected Button Ok;
		protected Button Cancel;

		public MemberType MemberType
		{
			// Falls back to MemberType.Both when StatePocket holds no MemberType value.
			get { return StatePocket[_memberType] as MemberType? ?? MemberType.Both; }
			set { StatePocket[_memberType] = value; }
		}

	    public SelectMemberDisplayArgs DisplayArgs { get; set; }

		public override void Prepare(ModalPopupDisplayArgs displayArgs)
		{
			// The as cast leaves DisplayArgs null for other args types, and OnInit then keeps the
			// stored or default MemberType.
			DisplayArgs = displayArgs as SelectMemberDisplayArgs;
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Only the first load copies MemberType from the args. The searcher's member type and
			// organization are set again on every request.
			if (FirstTimeLoaded && DisplayArgs != null) MemberType = DisplayArgs.MemberType;

			UserGroupSearcher.MemberType = MemberType;
			UserGroupSearcher.Organization = Organization.Current;
		}

        protected void OnOkButton_Click(object sender, EventArgs e)
        {
	        // Only the first of the searcher's selected members is returned; with none selected,
	        // Ok closes as Cancel.
	        var member = UserGroupSearcher.SelectedMembers.FirstOrDefault();
	        if (member != null)
	        {
		        InvokeClosed(new SelectMemberClosedEventArgs
		        {
			        Action = SelectMemberClosedEventArgs.MemberSelectedAction,
			        Member = member
		        });
	        }
	        else
	        {
		        InvokeClosed(new SelectMemberClosedEventArgs { Action = ModalPopupClosedEventArgs.CommonActions.Cancel });
	        }
        }

        protected void OnCancelButton_Click(object sender, EventArgs e)
        {
            InvokeClosed(new SelectMemberClosedEventArgs { Action = ModalPopupClosedEventArgs.CommonActions.Cancel });
        }
    }

    [Serializable]
    public class SelectMemberDisplayArgs : ModalPopupDisplayArgs
    {
        public MemberType MemberType { get; set; } = MemberType.Both;
    }

    [Serializable]
    public class SelectMemberClosedEventArgs : ModalPopupClosedEventArgs
    {
        public const string MemberSelectedAction = "MemberSelected";

        public SecurityPrincipal Member { get; set; }
	}

	/// <summary>
	/// Shows table-of-contents entries with a checkbox and an editable value each, and returns what
	/// the user entered.
	/// </summary>
	public class TableOfContentsPopup : ModalPopupBase
	{
		private readonly List<TocEntry> _entries = new List<TocEntry>();

		protected Repeater TOC;
		protected Button OkButton;
		protected Button CancelButton;

		public List<TocEntry> Entries
		{
			get { return _entries; }
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Binds whatever Entries holds when OnInit runs.
			TOC.DataSource = Entries;
			TOC.DataBind();
		}

		public override void Prepare(ModalPopupDisplayArgs displayArgs)
		{
			// Appends, so each Prepare call adds to entries already present. The cast throws for
			// other args types, and AddRange throws ArgumentNullException when the args' Entries
			// is null.
			Entries.AddRange(((TocDisplayArgs)displayArgs).Entries);
		}

		protected void Ok_Click(object sender, EventArgs e)
		{
			var entries = new List<TocEntry>();
			// Rebuilds the entries from each repeater row's controls named Id, Included and
			// TocValue; the Id value must parse as a GUID.
			foreach (RepeaterItem item in TOC.Items)
			{
				var id = new Guid(((HiddenField)item.FindControl("Id")).Value);
				var included = ((CheckBox)item.FindControl("Included")).Checked;
				var value = ((TextBox)item.FindControl("TocValue")).Text;
				// The three-argument constructor leaves ResourceName null in the returned entries.
				entries.Add(new TocEntry(id, included, value));
			}

			InvokeClosed(new TocClosedEventArgs{Action = TocClosedEventArgs.EntryCompleteAction, Entries = entries}); 
		}

		protected void Cancel_Click(object sender, EventArgs e)
		{
			InvokeClosed(new TocClosedEventArgs { Action = ModalPopupClosedEventArgs.CommonActions.Cancel });
		}
	}

	[Serializable]
	public class TocClosedEventArgs : ModalPopupClosedEventArgs
	{
		public const string EntryCompleteAction = "EntryComplete";

		public List<TocEntry> Entries { get; set; }
	}

	[Serializable]
	public class TocDisplayArgs : ModalPopupDisplayArgs
	{
		public List<TocEntry> Entries { get; set; }
	}

	[Serializable]
	public class TocEntry
	{
		public TocEntry(Guid id, string resourceName, bool included, string tocValue)
		{
			Id = id;
			ResourceName = resourceName;
			Included = included;
			TocValue = tocValue;
		}
		/// <summary>
		/// Chains to the full constructor with a null ResourceName.
		/// </summary>
		public TocEntry(Guid id, bool included, string tocValue) : this(id, null, included, tocValue) { }

		public Guid Id { get; set; }
		public string ResourceName { get; set; }
		public bool Included { get; set; }
		public string TocValue { get; set; }
	}
}
