/*
 * Keeps the server-side state for a group of query placeholders and turns user actions on their
 * tabs into query changes plus a list of client actions. Those actions are drops, tab clicks,
 * context-menu choices, bin drops, typed input, renames, and applying or discarding
 * template-instance edits. All state lives in one PlaceholderHelperState stored in an IStatePocket
 * under a fixed key, so a helper can be found again by its pocket key. Several edits go to
 * DesignerQuery, a clone of Query; ApplyDesignerQueryToBaseQuery copies it back and
 * ClearDesignerChanges resets every designer field. Each action ends in
 * BuildDesignPlaceholderResponse, which turns a QueryModificationResult into tab, repopulate,
 * editor, error, context-menu and view-update actions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Web.UI;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Caching;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Portal.Controls.QueryPlaceholders;
using GarmeFen.Portal.Controls.TreeViews.DimensionTrees;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.DesignPlaceholderContextMenu;
using GarmeFen.Portal.QueryDesign;
using GarmeFen.Presentation;
using GarmeFen.Resources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Utilities;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;
using GarmeFen.Portal.OptionItemTypes.Folder;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Abstract base class. Subclasses supply the drop handler factory and the lookup of the
    /// placeholder that contains a query part, and register their placeholders through
    /// AddQueryPlaceholder.
    /// </summary>
    public abstract class PlaceholderHelper
    {
        /// <summary>
        /// Cached cube definition for the current Connection. The Connection setter sets it back to
        /// null, so the next CubeDefinition read loads it again for the new connection.
        /// </summary>
        private ICubeDefinition _cubeDefinition;


        /// <summary>
        /// In-memory cache only: State keeps just the controller's pocket key, and the getter
        /// rebuilds the controller from that key whenever this field is empty.
        /// </summary>
        private TemplateInstanceStackController _stackController;

        /// <summary>
        /// Optional factory set from outside; while it is null, QueryPartFactory builds a new
        /// factory from Connection on every read and does not store it.
        /// </summary>
        private IQueryPartFactory _queryPartFactory;

        /// <summary>
        /// Filled by FakeConstructor and read only on the UsingQueryDesignPanel paths, to build tab
        /// models and template-instance editor models.
        /// </summary>
        private IQueryViewModelBuilder _viewModelBuilder;
        /// <summary>
        /// Filled by FakeConstructor; Drop uses it to build the error payload when a
        /// LocalizedException carries an advanced message.
        /// </summary>
        private DisplayErrorInfoFactory _errorInfoFactory;

        /// <summary>
        /// Key under which the constructor stores the concrete helper type in the state pocket.
        /// </summary>
        public const string HelperTypeKey = "PlacholderHelperType";
        /// <summary>
        /// Key of the single PlaceholderHelperState object in the pocket; every state-backed
        /// property reads and writes through it.
        /// </summary>
        const string StateKey = "PlaceholderHelperState";
        /// <summary>
        /// Input name sent with ShowUserInputAction when a rename starts. TypedApplyTabUserInput
        /// and TypedCancelTabUserInput compare incoming names against it to tell a rename apart
        /// from a constant edit, whose input name is a template instance Guid.
        /// </summary>
        const string TabRename = "TabRename";
        /// <summary>
        /// Every access reads the pocket and casts the stored value. The full constructor creates
        /// the state object; the pocket-only constructor does not, so that helper works on whatever
        /// state the pocket already holds.
        /// </summary>
        private PlaceholderHelperState State { get { return (PlaceholderHelperState)StatePocket[StateKey]; } set { StatePocket[StateKey] = value; } }

        [CanBeNull]
        public abstract TypedQueryPlaceholder FindPlaceholderContainingQueryPart(Guid queryPartId);


        /// <summary>
        /// The committed query. Drops, renames and clicks read it directly, and the designer copy
        /// is cloned from it.
        /// </summary>
        public MdxQuery Query { get { return State.Query; } set { State.Query = value; } }

        /// <summary>
        /// Working copy used while a designer edit is in progress; null when no designer session is
        /// active.
        /// </summary>
        internal MdxQuery DesignerQuery { get { return State.DesignerQuery; } set { State.DesignerQuery = value; } }

        /// <summary>
        /// The designer copy while one exists, otherwise the committed query. Unwrapping and the
        /// lookup of a typed constant input both go through it, so they see uncommitted designer
        /// edits.
        /// </summary>
        internal MdxQuery DisplayQuery { get { return DesignerQuery ?? Query; } }

        /// <summary>
        /// Supplied by subclasses. Drop and PasteQueryParts ask it for a handler for the target
        /// placeholder.
        /// </summary>
        protected abstract DropHandlerFactory DropHandlerFactory { get; }

        /// <summary>
        /// A list of the query placeholders used to modify the query.
        /// </summary>
        protected IList<TypedQueryPlaceholder> QueryPlaceholders { get { return State.QueryPlaceholders; } }

        /// <summary>
        /// Linear search over the registered placeholders by PlaceholderGuid; returns null when
        /// none matches. Drop and DropOnBin turn that null into an ArgumentException.
        /// </summary>
        public TypedQueryPlaceholder FindPlaceholderById(Guid placeholderId)
        {
            return QueryPlaceholders.FirstOrDefault(p => p.PlaceholderGuid.Equals(placeholderId));
        }
        /// <summary>
        /// Wraps the state pocket that contains the state of the placeholder helper.
        /// </summary>
        protected IStatePocket StatePocket { get; }
        /// <summary>
        /// Key of the backing pocket. It is written into drop and menu info so that another helper
        /// can reach this one through FromStatePocketKey.
        /// </summary>
        public string StatePocketKey => StatePocket.StatePocketKey;

        /// <summary>
        /// Setting a connection also clears the cached cube definition, so the definition always
        /// belongs to the current connection.
        /// </summary>
        public ICubeConnectionInfo Connection { get { return State.Connection; } set { State.Connection = value; _cubeDefinition = null; } }

        [CanBeNull]
        public ICubeDefinition CubeDefinition
        {
            get
            {
                // Loaded once from CubeDefinitionFactory and cached until Connection changes; the
                // result may be null.
                return _cubeDefinition ??
                (_cubeDefinition = CubeDefinitionFactory.GetCubeDef(Connection));
            }
        }


        public TemplateInstanceStackController StackController
        {
            get
            {
                // Rebuilds the controller from the pocket key saved in State when the field is
                // empty, for example on a helper restored from its pocket.
                return _stackController ??
                (_stackController = new TemplateInstanceStackController(State.StackControllerStatePocketKey));
            }
            private set
            {
                _stackController = value;
                // Saving the controller's pocket key lets a restored helper rebuild the same
                // controller. The constructor goes through this setter, so its controller argument
                // must not be null.
                State.StackControllerStatePocketKey = _stackController.StatePocket.StatePocketKey;
            }
        }

        /// <summary>
        /// Tells us this placeholders height ie. 100 (%), 0 (max = 100%) OR 120 (compressed/min = 51px)
        /// Size is identified by way of a placeholder each being identified by a unique id.
        /// </summary>
        private IDictionary<Guid, int> PlaceholderSizes { get { return State.PlaceholderSizes; } }

        /// <summary>
        /// The Id of the tab on which this placeholder is opening the Designer.
        /// Is null when designer state is NOT active.
        /// </summary>
        internal Guid? DesignerTabGuid { get { return State.DesignerTabGuid; } set { State.DesignerTabGuid = value; } }

        /// <summary>
        ///  The guid(s) of the tabs from which we are opening the Designer.
        ///  If <see cref="DesignerTabGuid"/> is null, this list will be empty.
        ///  If the <see cref="DesignerTabGuid"/> is not null, this list might also be empty when a
        ///  a TemplateInstance is opening in the designer, in which case it will have to save it's editor state.
        /// </summary>
        private IEnumerable<Guid> DesignerTabOriginalGuids { get { return State.DesignerTabOriginalGuids; } set { State.DesignerTabOriginalGuids = value; } }

        /// <summary>
        /// Is Guid.Empty when no state (<see cref="DesignerQuery"/>)
        /// or <see cref="DesignerTabGuid"/> is active.
        /// </summary>
        internal Guid DesignerPlaceholderGuid { get { return State.DesignerPlaceholderGuid; } set { State.DesignerPlaceholderGuid = value; } }

        internal bool IsTopPlaceholder
        {
            get
            {
                // True only while no designer tab is open and the stack controller reports this
                // helper as its top one. Drop, TabClick, DropOnBin and PasteQueryParts return an
                // empty action list when it is false.
                return DesignerTabGuid == null
                        && StackController.IsTopHelper(this);
            }
        }

        /// <summary>
        /// When true, Drop, DropOnBin, ApplyDesignerChanges and PasteQueryParts force
        /// RebuildOptionItems on their result, which makes the response mark advertising dirty and
        /// send OptionItemsChanged.
        /// </summary>
        internal bool RebuildOptionItemsOnChange
        {
            get { return State.RebuildOptionItemsOnChange; }
            set { State.RebuildOptionItemsOnChange = value; }
        }

        /// <summary>
        /// Set by FakeConstructor. The copy command stores parts on it; paste reads its Operation
        /// and clears it after a successful paste.
        /// </summary>
        public IQueryClipboardService Clipboard { get; private set; }

        /// <summary>
        /// Chooses between two output forms for tabs and editors: view models built by the
        /// view-model builder, or rendered controls extracted as HTML and scripts.
        /// </summary>
        public bool UsingQueryDesignPanel => StackController.UsingQueryDesignPanel;
        /// <summary>
        /// Overridden by slicer helpers. BuildDesignPlaceholderResponse sends
        /// UpdateSlicerPanelAction when either this helper or the drag-source helper returns true.
        /// </summary>
        protected virtual bool IsSlicerPlaceholderHelper => false;

        internal IQueryPartFactory QueryPartFactory
        {
            get
            {
                // Returns the injected factory if one was set. Otherwise it returns a new factory
                // built from the current user resource service and Connection, without storing it.
                return _queryPartFactory ?? CreateQueryPartFactory();
            }
            set { _queryPartFactory = value; }
        }

        private IQueryPartFactory CreateQueryPartFactory()
        {
            return new QueryPartFactory(CurrentUserResourceService.Static, Connection);
        }

        /// <summary>
        /// Optional. AddMeasureGroupActions falls back to ActiveMeasureGroupsInfo.Build on
        /// Connection and Query when it is null.
        /// </summary>
        protected IActiveMeasureGroupsProvider MeasureGroupsProvider
        {
            get { return State.MeasureGroupsProvider; }
            set { State.MeasureGroupsProvider = value; }
        }

        /// <summary>
        /// Builds a brand-new helper around the pocket. It rejects a null query, pocket or size
        /// map, records the concrete type, creates fresh state, sets the stack controller and
        /// resolves services.
        /// </summary>
        protected PlaceholderHelper([NotNull] MdxQuery query, [NotNull] IStatePocket statePocket, [CanBeNull] ICubeConnectionInfo connection, TemplateInstanceStackController tiesController, [NotNull] IDictionary<Guid, int> placeholderSizes)
        {
            if (query == null)
                throw new ArgumentNullException(nameof(query));
            if (statePocket == null)
                throw new ArgumentNullException(nameof(statePocket));
            if (placeholderSizes == null)
                throw new ArgumentNullException(nameof(placeholderSizes));

            StatePocket = statePocket;
            // Stores the runtime subclass type, not PlaceholderHelper, under HelperTypeKey.
            StatePocket[HelperTypeKey] = GetType();

            // State must exist before StackController is assigned, because the setter writes the
            // controller's pocket key into it.
            State = new PlaceholderHelperState
            {
                Query = query,
                Connection = connection,
                PlaceholderSizes = placeholderSizes
            };

            StackController = tiesController;
            // Runs last, after the state is in place.
            FakeConstructor();
        }

        /// <summary>
        /// Reattaches to an existing pocket without creating state. All state-backed members then
        /// read what the pocket already holds; only services are resolved again.
        /// </summary>
        protected PlaceholderHelper(IStatePocket statePocket)
        {
            StatePocket = statePocket;
            FakeConstructor();
        }

        /// <summary>
        /// Hands a callback to FakeInjection.Construct.With that receives the view-model builder,
        /// the error info factory and the clipboard service, and stores them in this instance.
        /// </summary>
        private void FakeConstructor()
        {
            FakeInjection.Construct.With<IQueryViewModelBuilder, DisplayErrorInfoFactory, IQueryClipboardService>(
                (viewModelBuilder, errorInfoFactory, clipboardService) =>
                {
                    _viewModelBuilder = viewModelBuilder;
                    _errorInfoFactory = errorInfoFactory;
                    Clipboard = clipboardService;
                });
        }

        /// <summary>
        /// Resolves a helper by pocket key through PlaceholderHelperProvider.Static. It is used to
        /// reach the source helper when a drag or action starts in a different helper.
        /// </summary>
        public static PlaceholderHelper FromStatePocketKey(string placeholderHelperKey)
        {
            return PlaceholderHelperProvider.Static.ForStatePocket(placeholderHelperKey);
        }

        /// <summary>
        /// Does nothing when the connection cannot query. Otherwise it binds every placeholder to
        /// this helper and highlights the designer tab on the placeholder that opened the designer.
        /// </summary>
        public void BindPlaceholders()
        {
            if (!Connection.CanQuery())
                return;

            foreach (var placeholder in QueryPlaceholders)
            {
                placeholder.Bind(this);

                if (placeholder.PlaceholderGuid == DesignerPlaceholderGuid)  // Is the placeholder referencing the tab we're going to be designing
                    placeholder.QueryPlaceholder.HighlightedTab = DesignerTabGuid.Value;
            }
        }

        internal IQueryPart FindQueryPart(Guid queryPartId)
        {
            IQueryPart queryPart = null;

            if (DesignerQuery != null)
            {

                // The false argument is passed the same way on every FindQueryPart call in this
                // class.
                queryPart = DesignerQuery.FindQueryPart(queryPartId, false);

                // A lookup miss here has a side effect: it ends the whole designer session,
                // throwing away its edits and pending remappings, before falling back to the
                // committed query.
                if (queryPart == null)
                {
                    // If the placeholder was not found in the DesignerQuery then it is no longer in use.
                    ClearDesignerChanges();
                }
            }

            // Also reached when no designer copy exists, so the committed query is always the last
            // place searched.
            if (queryPart == null)
            {
                queryPart = Query.FindQueryPart(queryPartId, false);
            }

            return queryPart;
        }

        /// <summary>
        /// Unwraps against DisplayQuery, so references held only in an open designer copy also
        /// count.
        /// </summary>
        public IReadOnlyList<IQueryPart> UnwrapQueryParts(IReadOnlyList<IQueryPart> queryParts)
        {
            return UnwrapQueryParts(queryParts, DisplayQuery);
        }

        private static IReadOnlyList<IQueryPart> UnwrapQueryParts(IReadOnlyList<IQueryPart> queryParts, MdxQuery query)
        {
            // Set components are unwrapped first, and the formula test below runs on that
            // unwrapped list.
            queryParts = QueryPart.UnwrapSetComponents(queryParts);
            // All or nothing: a part is swapped for its single formula component only when every
            // part is a formula member with one numeric template instance and none is referenced.
            // Example: [fm1(a), fm2(b)] unreferenced gives [a, b]; if fm2 is referenced, both
            // formula members stay. An empty list passes All and comes back empty.
            if (queryParts.All(qp => QueryPart.IsFormulaMemberContainingSingleNumericTemplateInstance(qp) && IsNotReferenced(query, qp)))
            {
                return
                    queryParts.Cast<FormulaMember>() //I've lost my strong type, so cast...
                        .Select(fm => fm.Formula.Components.Single())
                        .ToList();
            }
            return queryParts;
        }

        /// <summary>
        /// True when there is no query, or when no ReferenceQueryPart anywhere in the query has a
        /// ReferenceId equal to the part's Guid.
        /// </summary>
        private static bool IsNotReferenced(MdxQuery query, IQueryPart queryPart)
        {
            return query == null || query.RecurseOnQuery(qp => qp.IfIs<ReferenceQueryPart>(reference => reference.ReferenceId == queryPart.Guid))
                                                .None();
        }

        /// <summary>
        /// Always edits the designer copy, cloning Query first if no copy exists, and returns
        /// whatever DesignerQuery.ReplaceQueryPart yields.
        /// </summary>
        internal IEnumerable<IQueryPart> ReplaceQueryPart(IQueryPart queryPart, IQueryPart replaceWithQueryPart)
        {
            EnsureDesignerQueryState(true, false);
            return DesignerQuery.ReplaceQueryPart(queryPart, replaceWithQueryPart, Connection);
        }

        /// <summary>
        /// Acts on the committed query, not on the designer copy; TypedDropOnBin calls it with
        /// maintainReferences set to true.
        /// </summary>
        public virtual void RemoveQueryPart(Guid id, bool maintainReferences)
        {
            RemoveQueryPart(Query, id, maintainReferences);
        }

        /// <summary>
        /// Same removal, applied to the designer copy, which is cloned from Query first when
        /// absent.
        /// </summary>
        public void RemoveQueryPartFromDesignQuery(Guid id, bool maintainReferences)
        {
            EnsureDesignerQueryState(true, false);
            RemoveQueryPart(DesignerQuery, id, maintainReferences);
        }

        private void RemoveQueryPart(MdxQuery queryToModify, Guid id, bool maintainReferences)
        {
            // The ancestry is read before the removal below, while the id is still present in the
            // query; its first element is marked modified.
            var layoutPart = QueryPartTraversal.GetAncestry(queryToModify, id).FirstOrDefault();
            layoutPart?.SetModified();
            queryToModify.RemoveQueryPart(id, Connection, maintainReferences, true);
        }

        /// <summary>
        /// With designerWant true, makes sure a designer copy exists; forceClone re-clones Query
        /// and replaces any earlier designer edits. With designerWant false it discards all
        /// designer state, so calling with the defaults clears the designer.
        /// </summary>
        internal void EnsureDesignerQueryState(bool designerWant = false, bool forceClone = false)
        {
            if (designerWant)
            {
                if (DesignerQuery == null || forceClone)
                    DesignerQuery = Query.Clone();
            }
            else if (!designerWant)
                ClearDesignerChanges();
        }

        /// <summary>
        /// Resets every designer field and the pending unique-id remappings. Afterwards
        /// DisplayQuery is the committed query again and DesignerTabGuid is null.
        /// </summary>
        public void ClearDesignerChanges()
        {
            DesignerQuery = null;
            DesignerTabGuid = null;
            DesignerTabOriginalGuids = Enumerable.Empty<Guid>();
            DesignerPlaceholderGuid = Guid.Empty;
            State.PendingUniqueIdRemappings.Clear();
        }

        /// <summary>
        /// Requires an open designer copy and throws InvalidOperationException without one. The
        /// instance is validated and then replaces its match in the designer copy only; Query
        /// changes only when ApplyDesignerQueryToBaseQuery runs.
        /// </summary>
        public virtual void ApplyTemplateInstance(TypedTemplateInstance templateInstance)
        {
            if (DesignerQuery == null)
                throw new InvalidOperationException("Cannot apply template instance without a designer query.");

            ValidateTemplate(templateInstance);

            DesignerQuery.ReplaceQueryPart(templateInstance, Connection);
        }

        private void ValidateTemplate(TypedTemplateInstance templateInstance)
        {
            // Only template instances with a drill-through override are checked. Their override
            // field value is cast to SetList and passed with CubeDefinition to the drop handler's
            // assertion.
            if (!templateInstance.HasDrillThroughOverride)
                return;

            var setList = (SetList)templateInstance.GetInstanceValue(templateInstance.DrillThroughOverrideField);
            DrillthroughOverrideSetTemplateFieldDropHandler.AssertSetListHasNoUnsupportedQueryPartsForOverrideSet(setList, CubeDefinition);
        }

        /// <summary>
        /// Commits the designer copy into Query, strips wrapper layers, then resets designer state.
        /// The order matters: clearing first would null DesignerQuery before it could be copied.
        /// </summary>
        public virtual void ApplyDesignerQueryToBaseQuery()
        {
            Query.CopyFrom(DesignerQuery);
            RemoveQueryPartWrappers();
            ClearDesignerChanges();
        }

        private void RemoveQueryPartWrappers()
        {
            // For each top-level part, takes the last element of its ancestry in Query, drops
            // nulls and duplicates, and calls MdxQuery.SafeRemove with a predicate that matches
            // QueryPartWrapper.
            Query.QueryParts.Select(qp => QueryPartTraversal.GetAncestry(Query, qp.Guid).LastOrDefault()).
                NotNull().
                Distinct().
                ForEach(aqp => MdxQuery.SafeRemove(aqp, qp => qp is QueryPartWrapper, null));
        }

        /// <summary>
        /// Merges into the pending map by key. A key already present is overwritten, so the latest
        /// remapping for an id wins.
        /// </summary>
        public virtual void AddPendingUniqueIdRemappings(IReadOnlyDictionary<Guid, Guid> remappedUniqueIds)
        {
            foreach (var remappedUniqueId in remappedUniqueIds)
            {
                State.PendingUniqueIdRemappings[remappedUniqueId.Key] = remappedUniqueId.Value;
            }
        }

        public void UpdateQueryPlaceholders(params QueryPlaceholder[] queryPlaceholders)
        {
            foreach (var placeholder in queryPlaceholders)
            {
                // Controls are matched to registered placeholders by ClientID; a control that
                // belongs to no registered placeholder throws ArgumentException.
                var typedPlaceholder = QueryPlaceholders.FirstOrDefault(p => p.PlaceholderClientId == placeholder.ClientID)
                                       ?? throw new ArgumentException($"Query placeholder with ClientID {placeholder.ClientID} is not in helper's list of placeholders.");
                // Reattaches the control with this pocket key and the stored size for the
                // placeholder, or the default size when none was recorded.
                typedPlaceholder.UpdatePlaceholderControl(placeholder, StatePocketKey, PlaceholderSizes.GetOrDefault(typedPlaceholder.PlaceholderGuid));
                InitializeInlineTemplates(typedPlaceholder);
            }
        }

        private void InitializeInlineTemplates(TypedQueryPlaceholder typedPlaceholder)
        {
            // The factory is always created with UsingQueryDesignPanel false here, whatever the
            // helper's own setting.
            var factory = new PlaceholderTemplateInformationFactory { UsingQueryDesignPanel = false };

            var items = factory.InlineTemplateInformation(typedPlaceholder.InlineTemplateType).ToList();
            var width = typedPlaceholder.InlineTemplateType.IsOneOf(InlineTemplateType.Formula, InlineTemplateType.CalculationFormula) ? 100 : 900;
            // The count passed is the number of items clamped to the range 1 to 4: 0 items gives
            // 1, 3 gives 3, 7 gives 4. The width is 100 for the Formula and CalculationFormula
            // inline types and 900 for every other type.
            typedPlaceholder.QueryPlaceholder.RegisterTemplates(items, Math.Max(1, Math.Min(4, items.Count)), width);
        }

        /// <summary>
        /// Appends to the state-backed list. Outside the query design panel it also attaches the
        /// control and inline templates right away; base placeholders have their client id recorded
        /// on the stack controller.
        /// </summary>
        protected void AddQueryPlaceholder(TypedQueryPlaceholder typedPlaceholder, bool isBasePlaceholder = true)
        {
            QueryPlaceholders.Add(typedPlaceholder);

            if (!UsingQueryDesignPanel)
            {
                //The placeholder is now associated with the state pocket and so we attach the placeholder control information now.
                typedPlaceholder.UpdatePlaceholderControl(typedPlaceholder.QueryPlaceholder, StatePocketKey, PlaceholderSizes.Get(typedPlaceholder.PlaceholderGuid));
                InitializeInlineTemplates(typedPlaceholder);
            }

            if (isBasePlaceholder)
                StackController.BasePlaceholderIds.Add(typedPlaceholder.PlaceholderClientId);
        }

        public ActionCollection Drop(TabDropInfo dropInfo)
        {
            // Drops are ignored unless this helper is the top placeholder, for example while a
            // designer tab is open.
            if (!IsTopPlaceholder)
                return new ActionCollection();

            // An unknown target placeholder id throws ArgumentException before any handler runs.
            var targetPlaceholder = FindPlaceholderById(dropInfo.TargetPlaceholderId)
                                    ?? throw new ArgumentException("Placeholder not found", nameof(dropInfo));

            QueryModificationResult modificationResult;
            try
            {
                modificationResult = DropHandlerFactory.CreateDropHandler(dropInfo, targetPlaceholder).HandleDrop();
            }
            catch (UnmappedQueryPartInReviewableResourceException unmappedQueryPartInReviewableResourceException)
            {
                // An unmapped part in a reviewable resource becomes a prompt action carrying the
                // exception's message and resource id, instead of propagating.
                var info = new DisplayUnmappedQueryPartPromptInfo
                {
                    Message = unmappedQueryPartInReviewableResourceException.Message,
                    ResourceId = unmappedQueryPartInReviewableResourceException.ResourceId
                };
                return new ActionCollection { { ClientAction.DisplayUnmappedQueryPartPromptAction, info } };
            }
            catch (LocalizedException ex)
            {
                // Only localized errors with an advanced message become an error action on the
                // target placeholder, tied to the first source id, or its default when there is
                // none. Any other localized error is rethrown.
                if (ex.AdvancedErrorMessage.IsNotEmpty())
                {
                    var info = _errorInfoFactory.ErrorInfo(ex, dropInfo.SourceIds.FirstOrDefault().ToString());
                    info.PlaceholderId = targetPlaceholder.PlaceholderGuid;
                    return new ActionCollection { { ClientAction.DisplayErrorAction, info } };
                }
                throw;
            }

            if (RebuildOptionItemsOnChange)
                modificationResult.RebuildOptionItems = true;

            // Reached only after a successful handler call, so modificationResult is assigned
            // here.
            return BuildDesignPlaceholderResponse(dropInfo, modificationResult);
        }

        public ActionCollection TabClick(TabDropInfo clickInfo)
        {
            if (!IsTopPlaceholder)
                return new ActionCollection();

            // A null result from TypedTabClick makes BuildDesignPlaceholderResponse return an
            // empty action list.
            var modificationResult = TypedTabClick(clickInfo);
            return BuildDesignPlaceholderResponse(clickInfo, modificationResult);
        }

        private QueryModificationResult TypedTabClick(TabDropInfo clickInfo)
        {
            // Single throws unless the click carries exactly one tab id. The part is resolved in
            // the committed query and past any reference before the type test.
            var tabQueryPart = Query.FindQueryPart(clickInfo.TargetTabIds.Single(), false)
                .UnwrapPastReferencedQueryPart(true) as TypedTemplateInstance;

            // Only a typed template instance with at least one field opens an editor. The designer
            // copy is force-cloned first, so earlier designer edits are replaced by a fresh copy
            // of Query.
            if (tabQueryPart != null && tabQueryPart.Fields.Any())
            {
                // Open TIE for QueryPartTab with more than one field
                EnsureDesignerQueryState(true, true);
                return new QueryModificationResult { NewTemplateInstance = tabQueryPart };
            }
            return null;
        }

        /// <summary>
        /// Wraps the menu call in a TabDropInfo whose source and target are both this helper and
        /// the given placeholder, then dispatches on the item type.
        /// </summary>
        public ActionCollection ContextMenuItemSelected(Guid placeholderId, IEnumerable<Guid> tabIds, PelvazoOptionItemBase item, int index) // no [NotNull] here, must be mapper friendly
        {
            var placeholder = FindPlaceholderById(placeholderId);
            var actionInfo = new TabDropInfo
            {
                SourcePlaceholderId = placeholderId,
                SourcePlaceholderStatePocketKey = StatePocketKey,
                TargetPlaceholderId = placeholderId,
                TargetPlaceholderStatePocketKey = StatePocketKey,
                TargetTabIds = tabIds
            };
            return TypedContextMenuItemSelected(placeholder, item, actionInfo, index);
        }

        /// <summary>
        /// Dispatches on the menu item's Name type. The If template is checked before the generic
        /// branch, and any item that matches no branch is treated as a template selection.
        /// </summary>
        protected virtual ActionCollection TypedContextMenuItemSelected(TypedQueryPlaceholder placeholder, PelvazoOptionItemBase contextMenuItem, TabDropInfo actionInfo, int tabIndex)
        {
            ActionCollection response;
            var itemType = contextMenuItem.Name;

            if (itemType == typeof(Rename))
                response = ContextMenuRename(actionInfo);
            else if (itemType == typeof(Remove))
                response = ContextMenuRemove(placeholder, actionInfo);
            else if (itemType == typeof(Unwrap))
                response = ContextMenuUnWrap(placeholder, actionInfo, tabIndex);
            else if (itemType == typeof(InlineResourceDisplayType))
                response = InlineResource(contextMenuItem, actionInfo);
            else if (itemType == typeof(Dereference))
                response = DereferenceQueryParts(placeholder, actionInfo);
            else if (itemType == typeof(Copy))
                response = CopyQueryParts(actionInfo);
            else if (itemType == typeof(DragCopy))
                response = DragCopyQueryParts(placeholder, actionInfo, tabIndex);
            else if (itemType == typeof(Paste))
                response = PasteQueryParts(placeholder, actionInfo);
            else if (IsIfTemplate(contextMenuItem))
                response = AddIfThenElse(placeholder);
            else
                response = ApplyTemplate(placeholder, contextMenuItem, actionInfo, tabIndex);

            return response;
        }

        public ActionCollection DropOnBin(TabDropInfo actionInfo)
        {
            if (!IsTopPlaceholder)
                return new ActionCollection();

            // The placeholder is looked up by the source id, or Guid.Empty when it is unset; an
            // unknown id throws ArgumentException. The dragged SourceIds are what gets removed.
            var placeholder = FindPlaceholderById(actionInfo.SourcePlaceholderId.GetValueOrDefault()) ?? throw new ArgumentException("Placeholder not found", nameof(actionInfo));
            var modificationResult = TypedDropOnBin(placeholder, actionInfo.SourceIds);

            if (RebuildOptionItemsOnChange)
                modificationResult.RebuildOptionItems = true;

            return BuildDesignPlaceholderResponse(actionInfo, modificationResult);
        }

        private ActionCollection ContextMenuRemove(TypedQueryPlaceholder placeholder, TabDropInfo actionInfo)
        {
            // Reuses the bin-drop removal for the menu's target tabs, but without the
            // top-placeholder check and without applying RebuildOptionItemsOnChange.
            return BuildDesignPlaceholderResponse(actionInfo, TypedDropOnBin(placeholder, actionInfo.TargetTabIds));
        }

        protected virtual QueryModificationResult TypedDropOnBin(TypedQueryPlaceholder placeholder, IEnumerable<Guid> tabIds)
        {
            // For a QueryPartQueryPlaceholder, each tab's first ancestor in Query is marked
            // modified and the placeholder's assignment is set to null. Other placeholders remove
            // each tab from the committed query, keeping references.
            if (placeholder is QueryPartQueryPlaceholder placeholderWithSetOverride)
            {
                foreach (var tabId in tabIds)
                {
                    var parent = QueryPartTraversal.GetAncestry(Query, tabId).FirstOrDefault();
                    parent?.SetModified();

                    placeholderWithSetOverride.AssignQueryPart(this, null);
                }
            }
            else
            {
                foreach (var tabId in tabIds)
                    RemoveQueryPart(tabId, true);
            }

            // Every path asks the response to remove the source tabs.
            return new QueryModificationResult { RemoveSourceTabs = true };
        }

        /// <summary>
        /// Commits the open template-instance editor. All response data is gathered before
        /// ApplyDesignerQueryToBaseQuery, because that call clears DesignerTabGuid and
        /// DesignerPlaceholderGuid.
        /// </summary>
        public ActionCollection ApplyDesignerChanges(TemplateInstanceInfo templateInfo)
        {
            // Get information useful for constructing response
            var actionInfo = new TabDropInfo { TargetPlaceholderId = DesignerPlaceholderGuid };            // this will get overwritten if there was a TargetTab

            if (DesignerTabGuid != null)
                actionInfo.TargetTabIds = DesignerTabGuid.Value.ToEnumerable();                             // If a tab was open, prepare to replace it

            // Marks the edited instance modified before the commit copies the designer query into
            // Query.
            templateInfo.TypedTemplateInstance.SetModified();

            // Pulls the editor helper's pending remappings into this helper's map before the
            // commit runs ClearDesignerChanges.
            AddPendingUniqueIdRemappings(templateInfo.PlaceholderHelper.State.PendingUniqueIdRemappings);

            var modificationResult = new QueryModificationResult
            {
                RemovedTemplateInstance = true // We aren't actually removing it, but...it does the "Filter:" thing that we want to do
            };

            // Selects every CalculationFormula placeholder plus the designer placeholder while
            // DesignerPlaceholderGuid still holds its value.
            modificationResult.RepopulatePlaceholders.AddRange(QueryPlaceholders.Where(p => p.FieldType == FieldType.CalculationFormula || p.PlaceholderGuid == DesignerPlaceholderGuid).Select(p => p.PlaceholderGuid));   // Update the dimensionality of the formulas in the formula placeholders

            ApplyDesignerQueryToBaseQuery();

            if (RebuildOptionItemsOnChange)
                modificationResult.RebuildOptionItems = true;

            return BuildDesignPlaceholderResponse(actionInfo, modificationResult);
        }

        /// <summary>
        /// Builds action info that points at the designer placeholder and, when a tab was open, at
        /// that tab as both source and target. This happens before TypedDiscardDesignerChanges
        /// clears those fields.
        /// </summary>
        public ActionCollection DiscardDesignerChanges()
        {
            var actionInfo = new TabDropInfo
            {
                SourcePlaceholderId = DesignerPlaceholderGuid,
                SourcePlaceholderStatePocketKey = StatePocketKey,
                TargetPlaceholderId = DesignerPlaceholderGuid
            };
            if (DesignerTabGuid != null)
            {
                actionInfo.SourceIds = DesignerTabGuid.Value.ToEnumerable();
                actionInfo.TargetTabIds = DesignerTabGuid.Value.ToEnumerable();
            }

            var modificationResult = TypedDiscardDesignerChanges();

            return BuildDesignPlaceholderResponse(actionInfo, modificationResult);
        }

        private QueryModificationResult TypedDiscardDesignerChanges()
        {
            // Every path suppresses the unsaved-changes mark. With no designer tab, the result
            // carries nothing else and only designer state is cleared.
            var modificationResult = new QueryModificationResult { SuppressUnsavedChanges = true };
            if (DesignerTabGuid != null)
            {
                var queryPart = Query.FindQueryPart(DesignerTabGuid.Value, false); // Look for the original version of the tab
                if (queryPart != null)
                {
                    var unreferenced = queryPart.UnwrapPastReferencedQueryPart(false);  // Was that tab a reference to something else (by referenceid in .UnwrapPastReference)
                    var templateInstance = unreferenced as TypedTemplateInstance;
                    if (templateInstance != null && templateInstance.IsConstant())     // Is the tab [derived?] from a template instance
                    {
                        // From the point of view of the DesignerPlaceholder, this tab is newly added and should be undone
                        modificationResult.NewTabs.Add(queryPart);
                        modificationResult.RemoveSourceTabs = true;
                    }
                    else
                    {
                        // Better do a brute force and ugly restoration of all the tabs
                        modificationResult.RemovedTemplateInstance = true;
                    }
                }
                else if (DesignerTabOriginalGuids.IsSingular())
                {
                    // Fall back to non-derived tabs with a simple replacement strategy
                    var previousQueryPart = Query.FindQueryPart(DesignerTabOriginalGuids.Single(), false); // Look for the original version of the tab
                    // Exactly one original tab id was recorded when the editor opened over
                    // replaced tabs; if it still exists in Query it is re-added to replace the
                    // edited tab.
                    if (previousQueryPart != null)
                    {
                        modificationResult.NewTabs.Add(previousQueryPart);
                        modificationResult.RemoveSourceTabs = true;
                    }
                    else
                    {
                        // The original is gone as well, so the edited tab is only removed.
                        modificationResult.RemoveSourceTabs = true;
                    }
                }
                else
                {
                    // With zero or several originals recorded, the whole designer placeholder is
                    // rebuilt from the committed query.
                    modificationResult.RepopulatePlaceholders.Add(DesignerPlaceholderGuid);
                }
            }

            // Runs after the lookups above, which read DesignerTabGuid and
            // DesignerTabOriginalGuids.
            ClearDesignerChanges();
            return modificationResult;
        }

        public ActionCollection ApplyTabUserInput(Guid placeholderId, Guid tabId, string inputName, string newValue)
        {
            // The action info is built after the input is applied; a null result yields an empty
            // action list.
            var modificationResult = TypedApplyTabUserInput(tabId, inputName, newValue);

            var actionInfo = new TabDropInfo
            {
                TargetType = TabDropTarget.Tab,
                TargetTabIds = tabId.ToEnumerable(),
                TargetPlaceholderId = placeholderId
            };
            return BuildDesignPlaceholderResponse(actionInfo, modificationResult);
        }

        protected virtual QueryModificationResult TypedApplyTabUserInput(Guid tabId, string inputName, string newValue)
        {
            // A rename changes the committed query directly, returns the renamed part as a
            // replacement tab and ends designer mode.
            if (inputName == TabRename)
            {
                // Modified rename part

                var queryPart = Query.FindQueryPart(tabId, false);
                // The new name is applied as given; the part is found in the committed query by
                // the tab id.
                queryPart.SetName(newValue);

                var modificationResult = new QueryModificationResult();
                modificationResult.NewTabs.Add(queryPart);
                modificationResult.RemoveSourceTabs = true;
                ClearDesignerChanges();

                return modificationResult;
            }

            // Update value of constant (maybe)

            var templateInstance = DisplayQuery.FindQueryPart(new Guid(inputName), false) as TypedTemplateInstance;
            // Any other input name is parsed as the Guid of a template instance in DisplayQuery;
            // new Guid throws FormatException when the name is not a Guid.
            if (templateInstance == null)
                return null;                                                                    // The template didn't have any user-configurable inputs

            var modificationResult2 = new QueryModificationResult();
            // Only constants are updated; a non-constant instance still ends designer mode and
            // returns an empty result. Input containing % is read as a percentage and anything
            // else as a double. A non-empty reply from ReadUserInput returns the invalid-double
            // message and leaves designer state untouched.
            if (templateInstance.IsConstant())
            {

                // We have received a pre-approved type-able input value
                if (TemplateInstanceEditorController.ReadUserInput(templateInstance, "@Constant", newValue.Contains("%") ? UserInputType.Percentage : UserInputType.Double, newValue, false).IsNotEmpty())
                {
                    modificationResult2.ErrorMessage = TemplateInstanceEditorText.ErrorMessage_InvalidDouble;
                    return modificationResult2;
                }

                // The caption becomes the parsed value with up to 15 decimals in the current
                // formatting culture; trailing zeros are dropped, so 3 shows as 3 and 0.25 as
                // 0.25, with that culture's decimal separator.
                templateInstance.Name = new LocalizableString(templateInstance.GetConstantValue().Value.ToString("0.###############", GarmeFen.Core.Cultures.CurrentCultures.Formatting));
                // Dimensionality is reset to the Measures dimension alone.
                templateInstance.Dimensionality.Init("[Measures]".ToEnumerable());
                templateInstance.SetModified();
                // With a designer tab open, the edit is committed to Query here; the
                // ClearDesignerChanges call below would otherwise discard the designer copy.
                if (DesignerTabGuid != null)
                    ApplyDesignerQueryToBaseQuery();


                modificationResult2.NewTabs.Add(templateInstance);
                modificationResult2.RemoveSourceTabs = true;
            }
            ClearDesignerChanges();
            return modificationResult2;
        }

        public ActionCollection CancelTabUserInput(Guid placeholderId, Guid tabId, string inputName)
        {
            ActionCollection response;
            // When the cancel produces no result but a designer tab is open, the whole designer
            // session is discarded. Otherwise the result is built against the given tab.
            var modificationResult = TypedCancelTabUserInput(tabId, inputName);
            if (modificationResult == null && DesignerTabGuid != null)
            {
                response = DiscardDesignerChanges();
            }
            else
            {
                var actionInfo = new TabDropInfo
                {
                    TargetType = TabDropTarget.Tab,
                    TargetTabIds = tabId.ToEnumerable(),
                    TargetPlaceholderId = placeholderId
                };

                response = BuildDesignPlaceholderResponse(actionInfo, modificationResult);
            }

            // ToArray copies the matching entries first, so removing them does not change the list
            // being enumerated; every UpdateViewAction is dropped from both paths.
            response
                .Actions
                .Where(a => a.Key == ClientAction.UpdateViewAction).ToArray()
                .ForEach(a => response.Actions.Remove(a));

            return response;
        }

        protected virtual QueryModificationResult TypedCancelTabUserInput(Guid tabId, string inputName)
        {
            // A cancelled rename ends designer mode and re-adds the committed part to replace the
            // tab, reverting what the client shows. Other inputs return null, which makes
            // CancelTabUserInput discard designer changes when a designer tab is open.
            if (inputName == TabRename)
            {
                // Refresh the tab, which reverts any accidental changes we made while renaming
                ClearDesignerChanges();
                var queryPart = Query.FindQueryPart(tabId, false);
                return new QueryModificationResult
                {
                    NewTabs = { queryPart },
                    RemoveSourceTabs = true
                };
            }
            return null;
        }

        public void ResizePlaceholder(Guid placeholderId, bool compressed)
        {
            // Compressed stores 120 and expanded stores 0 under the placeholder id;
            // UpdateQueryPlaceholders and AddQueryPlaceholder read the value back.
            PlaceholderSizes[placeholderId] = compressed ? 120 : 0;
        }

        /// <summary>
        /// Translates a result into client actions in a fixed order. First come tab changes, then
        /// the parameter update, repopulation, option items and the slicer panel. Next come editor
        /// close or open, the rename prompt and the error; last is either a context menu or the
        /// view and measure-group updates. A null result gives an empty collection.
        /// </summary>
        protected virtual ActionCollection BuildDesignPlaceholderResponse(TabDropInfo actionInfo, [CanBeNull] QueryModificationResult modificationResult)
        {
            var targetPlaceholder = FindPlaceholderById(actionInfo.TargetPlaceholderId);
            var response = new ActionCollection();
            if (modificationResult == null)
                return response;

            // Build actions
            if (TabsReplacedInPlace(actionInfo, modificationResult))                                                                       // If we are replacing tabs 1:1 we have better ways to do that
            {
                // Each pair of a target tab id and a new part becomes one ReplaceTabAction on the
                // target placeholder.
                foreach (var tuple in actionInfo.TargetTabIds.PairWith(modificationResult.NewTabs))                    // Pair up left over drop target tabs with the newly added tabs
                    ReplaceTab(tuple.Item1, tuple.Item2, targetPlaceholder, response);
            }
            else
            {
                if (modificationResult.RemoveSourceTabs)                                                                       // If we are removing drag source tabs and they are different from the drop targets, do that
                    RemoveTabs(actionInfo, targetPlaceholder, modificationResult, response);

                if (targetPlaceholder != null && !modificationResult.RepopulatePlaceholders.Contains(targetPlaceholder.PlaceholderGuid)) // If we have a target and we're not going to repopulate it anyway, add new tabs
                    AddNewTabs(targetPlaceholder, modificationResult, response);
            }

            // Parameters are refreshed after any removal, or when a new tab or a repopulated
            // placeholder's part holds a parameterized template instance.
            if (modificationResult.RemoveSourceTabs ||
                ChangedQueryPartsAreParameterized(modificationResult))
            {
                response.Add(ClientAction.UpdateParametersAction);
            }

            RepopulatePlaceholders(modificationResult, response);
            if (modificationResult.RebuildOptionItems)
            {
                // GlobalOptions must be set before any result asks for option items to be rebuilt,
                // because it is dereferenced here.
                this.GlobalOptions.MarkAdvertisingAsDirty();
                response.Add(ClientAction.OptionItemsChanged);
            }

            // The source helper is resolved through its pocket key only when this helper is not
            // itself a slicer helper and a source key is present.
            if (IsSlicerPlaceholderHelper || (actionInfo.SourcePlaceholderStatePocketKey != null && FromStatePocketKey(actionInfo.SourcePlaceholderStatePocketKey).IsSlicerPlaceholderHelper))
            {
                response.Add(ClientAction.UpdateSlicerPanelAction);
            }

            // Closing takes priority: a result that flags a removed template instance never opens
            // a new editor, even if NewTemplateInstance is set.
            if (modificationResult.RemovedTemplateInstance)
            {
                CloseTemplateInstanceEditor(actionInfo, targetPlaceholder, response);
            }
            else if (modificationResult.NewTemplateInstance != null)                                                               // If we have a new template instance, open it up
            {
                OpenTemplateInstanceEditor(actionInfo, targetPlaceholder, modificationResult, response);
            }

            if (modificationResult.RenameTargetTab)                                                                                // If we are to rename a tab, send along the info and then let the client figure out what to do
            {
                RenameTab(actionInfo, targetPlaceholder, response);
            }

            if (modificationResult.ErrorMessage.IsNotEmpty())                                                                      // If we were supposed to present an error message to the user
            {
                DisplayErrorMessage(actionInfo, modificationResult.ErrorMessage, response);
            }

            if (modificationResult.OpenContextMenu)                                                                                // If we are to open the context menu, open it
            {
                OpenContextMenu(actionInfo, modificationResult, response);
            }
            else
            {
                // The view and the measure-group filter are updated only when no context menu is
                // opening.
                UpdateResourceView(actionInfo, modificationResult, targetPlaceholder, response);

                AddMeasureGroupActions(response);
            }

            return response;
        }

        /// <summary>
        /// Must be set before a response rebuilds option items; BuildDesignPlaceholderResponse
        /// marks its advertising dirty.
        /// </summary>
        public GlobalOptions GlobalOptions { get; set; }

        /// <summary>
        /// Example: two new parts replacing two target tabs, with source removal and no insert
        /// index, return true and produce two ReplaceTabActions. Any InsertIndex, even 0, returns
        /// false, so the tabs are removed and added separately.
        /// </summary>
        private static bool TabsReplacedInPlace(TabDropInfo actionInfo, QueryModificationResult modificationResult)
        {
            return modificationResult.NewTabs.Any()                                                                            // If we have new tabs
                    && modificationResult.NewTabs.Count == actionInfo.TargetTabIds.Count()                                     // and they match number of tabs we are dropping onto
                    && modificationResult.RemoveSourceTabs                                                                     // and we are removing all source tabs
                    && modificationResult.InsertIndex == null;                                                                 // and the new tabs are not inserted, but appended
        }

        /// <summary>
        /// Formula validation of the target and the source placeholder can require a client
        /// rebuild. The view update is skipped in that case, when a context menu or input box is
        /// opening, or while any template-instance editor is open.
        /// </summary>
        private void UpdateResourceView(TabDropInfo actionInfo, QueryModificationResult modificationResult,
            TypedQueryPlaceholder targetPlaceholder, ActionCollection response)
        {
            var clientMustRebuild = false;

            if (targetPlaceholder != null)
            {
                clientMustRebuild = DetermineFormulaPlaceholderValidationState(response, targetPlaceholder); //If the client must rebuild the placeholder, there is no point in making a pass for the UpdateViewAction
            }

            TypedQueryPlaceholder sourcePlaceholder = null;
            if (actionInfo.SourcePlaceholderId.GetValueOrDefault() != Guid.Empty)
            {
                // The source helper is this one when the pocket keys match; otherwise it is
                // resolved from the source pocket key.
                sourcePlaceholder = (actionInfo.SourcePlaceholderStatePocketKey == StatePocketKey ? this : FromStatePocketKey(actionInfo.SourcePlaceholderStatePocketKey)).FindPlaceholderById(
                                                  actionInfo.SourcePlaceholderId.GetValueOrDefault());

                if (sourcePlaceholder != null)
                {
                    clientMustRebuild |= DetermineFormulaPlaceholderValidationState(response, sourcePlaceholder); //If the client must rebuild the placeholder, there is no point in making a pass for the UpdateViewAction
                }
            }

            if (response.Actions.None(a => a.Key == ClientAction.OpenContextMenuAction || a.Key == ClientAction.ShowUserInputAction)
                && StackController.TemplateInstanceEditors.None())                                         // There is no point in sending an UpdateValueAction for each placeholder if a tie is open
            {
                // Unsaved changes are marked unless the result suppresses them, as discarding
                // designer changes does.
                if (!modificationResult.SuppressUnsavedChanges)                                   // If we aren't telling the placeholder to go into unsaved changes mode
                    response.Add(ClientAction.MarkAsUnsavedChangesAction);                                 // into unsaved changes mode (For now, always go into unsaved changes mode)

                if (!clientMustRebuild)
                {
                    // Inserted at the front of the list, so it comes before every other action;
                    // with no target placeholder the payload is Guid.Empty.
                    response.Actions.Insert(0, new KeyValuePair<string, object>(ClientAction.UpdateViewAction, targetPlaceholder?.PlaceholderGuid ?? Guid.Empty));
                    // The source placeholder gets its own update only when it is a different
                    // placeholder from the target.
                    if (sourcePlaceholder != null && sourcePlaceholder != targetPlaceholder)
                    {
                        response.Add(ClientAction.SourcePlaceholderUpdateViewAction, sourcePlaceholder.PlaceholderClientId);
                    }
                }
            }
        }

        protected virtual void AddMeasureGroupActions(ActionCollection response)
        {
            // Sends the provider's info when a provider is set; otherwise the info is computed
            // from Connection and the committed Query.
            response.Add(ClientAction.MeasureGroupFilterAction, MeasureGroupsProvider?.GetMeasureGroupsInfo() ?? ActiveMeasureGroupsInfo.Build(Connection, Query));
        }

        private void ReplaceTab(Guid tabId, IQueryPart queryPart, TypedQueryPlaceholder placeholder, ActionCollection response)
        {
            // Renders the new part for the placeholder and pairs it with the id of the tab it
            // replaces.
            var addInfo = GenerateTab(placeholder, queryPart);
            var replaceInfo = new ReplaceTabInfo(tabId, placeholder.PlaceholderClientId, placeholder.PlaceholderGuid, addInfo);
            response.Add(ClientAction.ReplaceTabAction, replaceInfo);
        }

        private void RemoveTabs(TabDropInfo actionInfo, TypedQueryPlaceholder placeholder, QueryModificationResult modificationResult, ActionCollection response)
        {
            // Dragged tabs, meaning non-empty SourceIds, are removed from where they came from;
            // menu-style actions with no sources remove the target tabs instead.
            if (actionInfo.SourceIds.Any())                                                                                        // If we're dragging the tabs, remove the source
            {
                RemoveSourceTabs(actionInfo, placeholder, modificationResult, response);
            }
            else
            {
                RemoveTargetTabs(actionInfo, response);
            }
        }

        private void RemoveSourceTabs(TabDropInfo actionInfo, TypedQueryPlaceholder placeholder, QueryModificationResult modificationResult, ActionCollection response)
        {
            // Moved tabs are new tabs whose ids are among the source ids; they count as moves only
            // when source and target are the same placeholder.
            var movedTabs = modificationResult.NewTabs.Where(t => actionInfo.SourceIds.Contains(t.Guid)).ToList();
            var ids = actionInfo.SourceIds;
            if (movedTabs.Any() && SourcePlaceholderIsSameAsTarget(actionInfo))
            {
                // Computed before MoveTabs strips the moved parts from NewTabs; afterwards those
                // ids would no longer be excluded and would be removed. Example: sources {A,B},
                // new tabs {A,C}, same placeholder: A is moved, B removed, C added later.
                ids = actionInfo.SourceIds.Except(modificationResult.NewTabs.Select(t => t.Guid)).ToList();                        // don't remove these source tabs
                MoveTabs(placeholder, modificationResult, response, movedTabs);
            }
            foreach (var id in ids)
            {
                RemoveSourceTab(actionInfo, response, id);
            }
        }

        private void MoveTabs(TypedQueryPlaceholder placeholder, QueryModificationResult modificationResult, ActionCollection response, IEnumerable<IQueryPart> movedTabs)
        {
            // The move action carries the placeholder's full current tab id list, not a single
            // position.
            var moveInfo = new MoveTabsInfo(placeholder.PlaceholderClientId, placeholder.PlaceholderGuid, placeholder.GetTabIds(this));
            response.Add(ClientAction.MoveTabAction, moveInfo);
            // Removed from NewTabs so AddNewTabs does not add the moved tabs a second time.
            movedTabs.ForEach(tab => modificationResult.NewTabs.Remove(tab));
        }

        private static bool SourcePlaceholderIsSameAsTarget(TabDropInfo actionInfo)
        {
            // A null source id never counts as the same placeholder.
            return actionInfo.SourcePlaceholderId != null && actionInfo.SourcePlaceholderId == actionInfo.TargetPlaceholderId;
        }

        private void RemoveSourceTab(TabDropInfo actionInfo, ActionCollection response, Guid tabId)
        {
            // The source placeholder is looked up in this helper or in the helper that owns the
            // source pocket key.
            var queryPlaceholder = (actionInfo.SourcePlaceholderStatePocketKey == StatePocketKey
                                                ? this
                                                : FromStatePocketKey(actionInfo.SourcePlaceholderStatePocketKey)).FindPlaceholderById
                (actionInfo.SourcePlaceholderId.GetValueOrDefault());

            response.Add(ClientAction.RemoveTabAction, new IdentifyTabInfo(tabId, queryPlaceholder.PlaceholderClientId,
                queryPlaceholder.PlaceholderGuid));
        }

        private void RemoveTargetTabs(TabDropInfo actionInfo, ActionCollection response)
        {
            // Every target tab is removed from the target placeholder, which must be registered.
            var remove = FindPlaceholderById(actionInfo.TargetPlaceholderId);
            foreach (var tabId in actionInfo.TargetTabIds)
                response.Add(ClientAction.RemoveTabAction, new IdentifyTabInfo(tabId, remove.PlaceholderClientId, remove.PlaceholderGuid));
        }

        private void AddNewTabs(TypedQueryPlaceholder placeholder, QueryModificationResult modificationResult, ActionCollection response)
        {
            // A missing InsertIndex becomes -1, which IsPlacedAtEnd treats as appending.
            var insertIndex = modificationResult.InsertIndex.GetValueOrDefault(-1);
            foreach (var tabInfo in GenerateTabs(modificationResult.NewTabs, placeholder, insertIndex))     // Generate new tabs for the new query parts
            {
                response.Add(ClientAction.AddTabAction, tabInfo);
            }
        }

        internal AddTabInfo GenerateTab(TypedQueryPlaceholder placeholder, IQueryPart queryPart)
        {
            // With the design panel the tab is a view model; otherwise the tab control is created
            // and rendered to HTML and scripts.
            if (UsingQueryDesignPanel)
            {
                var model = _viewModelBuilder.QueryPartModel(this, queryPart, StackController.ThemeManager);
                return new AddTabInfo { PlaceholderId = placeholder.PlaceholderGuid, Model = model };
            }

            var tab = placeholder.CreateTab(this, queryPart);
            // Operator template instances get SuppressTextRotation set; every other part has it
            // cleared.
            tab.SuppressTextRotation = queryPart is OperatorTemplateInstance; //Design first iteration: Suppress rotation of text on tabs for resource tiles for the measure group picker.

            return GenerateTabInfo(tab, placeholder.PlaceholderClientId);
        }

        public static AddTabInfo GenerateTabInfo(Control tabControl, string placeholderClientId)
        {
            // Extracts the tab's rendered HTML and scripts using the placeholder's client id.
            var tabRenderData = tabControl.ExtractControlContent(placeholderClientId);
            var addInfo = new AddTabInfo { Html = tabRenderData.Html };
            addInfo.Scripts.AddRange(tabRenderData.Scripts);
            return addInfo;
        }

        /// <summary>
        /// Yields lazily. Each tab gets the current index, which then goes up by one unless
        /// appending: insertIndex 2 with three parts gives 2, 3, 4; -1 gives -1 for all three.
        /// </summary>
        private IEnumerable<AddTabInfo> GenerateTabs(IEnumerable<IQueryPart> tabsToAdd, TypedQueryPlaceholder placeholder, int insertIndex)
        {
            foreach (var queryPart in tabsToAdd)
            {
                var addInfo = GenerateTab(placeholder, queryPart);
                addInfo.Index = insertIndex;
                yield return addInfo;

                if (!IsPlacedAtEnd(insertIndex))
                    insertIndex++;
            }
        }

        private static bool IsPlacedAtEnd(int insertIndex)
        {
            return insertIndex == -1;
        }

        private bool ChangedQueryPartsAreParameterized(QueryModificationResult modificationResult)
        {
            // Scans the new tabs plus the query part of each placeholder to be repopulated; every
            // repopulated id must belong to a registered placeholder.
            return
                QueryParameterFinder.FindParameterizedTemplateInstances(modificationResult.NewTabs.Concat(
                        modificationResult.RepopulatePlaceholders.Select(p => FindPlaceholderById(p).GetPlaceholderQueryPart(this))))
                                     .Any();
        }

        private void RepopulatePlaceholders(QueryModificationResult modificationResult, ActionCollection response)
        {
            // One repopulate action per requested id is appended after the tab actions already in
            // the response.
            foreach (var placeholderId in modificationResult.RepopulatePlaceholders)
                response.Actions.Add(RepopulatePlaceholder(placeholderId));
        }

        public ActionCollection RepopulateAllPlaceholders()
        {
            var response = new ActionCollection();
            // Rebuilds every registered placeholder, in registration order.
            foreach (var placeholderId in QueryPlaceholders.Select(p => p.PlaceholderGuid))
                response.Actions.Add(RepopulatePlaceholder(placeholderId));
            return response;
        }

        public KeyValuePair<string, object> RepopulatePlaceholder(Guid placeholderId)
        {
            // Regenerates all tabs of the placeholder from its current tab parts.
            var placeholderToRepopulate = FindPlaceholderById(placeholderId);
            var tabQueryParts = placeholderToRepopulate.GetTabQueryParts(this);
            // The created tabs feed only the compression decision below.
            var allTabs = placeholderToRepopulate.CreateAllTabs(this);

            // Compressed is null with the design panel or when auto-compress is off; otherwise
            // DesignPlaceholder.ShouldBeCompressed decides from the created tabs.
            var info = new RepopulatePlaceholderInfo
            {
                PlaceholderClientId = placeholderToRepopulate.PlaceholderClientId,
                PlaceholderId = placeholderToRepopulate.PlaceholderGuid,
                NewTabs = tabQueryParts.Select(qp => GenerateTab(placeholderToRepopulate, qp)).ToList(),
                Compressed = UsingQueryDesignPanel || !placeholderToRepopulate.AutoCompress ? (bool?)null : DesignPlaceholder.ShouldBeCompressed(allTabs)
            };
            return new KeyValuePair<string, object>(ClientAction.RepopulatePlaceholderAction, info);
        }

        public KeyValuePair<string, object> SetPlaceholderState(Guid placeholderId, bool enabled)
        {
            // Only reads the placeholder to build an enabled-state action; the id must belong to a
            // registered placeholder.
            var placeholderToRepopulate = FindPlaceholderById(placeholderId);
            return new KeyValuePair<string, object>(ClientAction.SetPlaceholderStateAction,
                new SetPlaceholderStateInfo
                {
                    PlaceholderClientId = placeholderToRepopulate.PlaceholderClientId,
                    PlaceholderId = placeholderId,
                    StateEnabled = enabled,
                    StateName = SetPlaceholderStateInfo.EnabledState
                });
        }

        private static void CloseTemplateInstanceEditor(TabDropInfo actionInfo, TypedQueryPlaceholder placeholder, ActionCollection response)
        {
            // Closing passes false to HighlightTabInfo for the first target tab, while opening
            // passes true; with no target tabs nothing is sent.
            if (actionInfo.TargetTabIds.Any())
            {
                response.Add(ClientAction.HighlightTabAction, new HighlightTabInfo(actionInfo.TargetTabIds.First(), placeholder.PlaceholderClientId, placeholder.PlaceholderGuid, false));
            }
        }

        private void OpenTemplateInstanceEditor(TabDropInfo actionInfo, TypedQueryPlaceholder placeholder, QueryModificationResult modificationResult, ActionCollection response)
        {
            // Enters designer mode. The designer tab is the first new tab or, when there are none,
            // the first target tab.
            DesignerTabGuid = modificationResult.NewTabs.Any() ? modificationResult.NewTabs.First().Guid : actionInfo.TargetTabIds.First();
            // Original target ids are kept only when source tabs are removed;
            // TypedDiscardDesignerChanges uses a single kept id to restore the tab.
            if (modificationResult.RemoveSourceTabs)
            {
                DesignerTabOriginalGuids = actionInfo.TargetTabIds;
            }
            DesignerPlaceholderGuid = placeholder.PlaceholderGuid;

            if (modificationResult.NewTemplateInstance.IsConstant())
            {
                //If the template is a constant, we present an input box rather than a template instance editor
                var value = modificationResult.NewTemplateInstance.GetConstantValue();

                // Constants get an inline input box instead of an editor. The prefill uses the
                // invariant culture with up to 15 decimals, so 1.5 becomes 1.5 with a dot, and it
                // is empty when the constant has no value. The input name is the instance Guid
                // that TypedApplyTabUserInput parses back.
                response.Add(ClientAction.ShowUserInputAction, new ShowUserInputInfo
                {
                    PlaceholderClientId = placeholder.PlaceholderClientId,
                    PlaceholderId = placeholder.PlaceholderGuid,
                    TabId = DesignerTabGuid.Value,
                    InputName = modificationResult.NewTemplateInstance.Guid.ToString(),
                    InputValue = value.HasValue ? value.Value.ToString("0.###############", CultureInfo.InvariantCulture) : string.Empty
                });
            }
            else
            {
                // Other templates highlight the designer tab and open an editor carrying the
                // result's message.
                response.Add(ClientAction.HighlightTabAction, new HighlightTabInfo(DesignerTabGuid.Value, placeholder.PlaceholderClientId, placeholder.PlaceholderGuid, true));
                response.Add(ClientAction.AddTemplateInstanceEditorAction,AddTemplateInstanceEditor(modificationResult.NewTemplateInstance, placeholder, modificationResult.TemplateInstanceMessage));
            }
        }

        internal AddTemplateInstanceEditorInfo AddTemplateInstanceEditor(TypedTemplateInstance templateInstance, TypedQueryPlaceholder placeholder, string templateInstanceMessage)
        {
            // With the design panel, the stack controller adds editor info and a model is built
            // from the editor's pocket key. Otherwise a rendered editor is added, given the
            // message, and extracted; a null placeholder there gives an empty client id.
            if (UsingQueryDesignPanel)
            {
                var editor = StackController.AddTemplateInstanceEditorInfo(templateInstance.Guid, this);
                var model = _viewModelBuilder.TemplateInstanceModel(editor.StatePocket.StatePocketKey, editor.Template, StackController.ThemeManager);
                return new AddTemplateInstanceEditorInfo {SourcePlaceholderId = placeholder.PlaceholderGuid, Model = model};
            }

            var info = StackController.AddTemplateInstanceEditor(templateInstance.Guid, this);
            info.Controller.TemplateInstanceMessage = templateInstanceMessage;
            return ExtractAddEditorInfo(info, placeholder?.PlaceholderClientId ?? string.Empty, StackController.StackControlClientId);
        }

        internal static AddTemplateInstanceEditorInfo ExtractAddEditorInfo(TemplateInstanceEditor editor, string placeholderClientId, string stackControlClientId)
        {
            // Renders the editor against the stack control's client id, while the source
            // placeholder's client id is sent alongside.
            var tabRenderData = editor.ExtractControlContent(stackControlClientId);
            var info = new AddTemplateInstanceEditorInfo { Html = tabRenderData.Html, SourcePlaceholderClientId = placeholderClientId };
            info.Scripts.AddRange(tabRenderData.Scripts);
            return info;
        }

        private void RenameTab(TabDropInfo actionInfo, TypedQueryPlaceholder targetPlaceholder, ActionCollection response)
        {
            // Enters rename mode on the single target tab; Single throws unless there is exactly
            // one. TypedApplyTabUserInput or TypedCancelTabUserInput ends the mode.
            DesignerTabGuid = actionInfo.TargetTabIds.Single();
            DesignerPlaceholderGuid = targetPlaceholder.PlaceholderGuid;
            // The input is prefilled with the tab's caption, computed from the committed Query and
            // the cube definition.
            response.Add(ClientAction.ShowUserInputAction, new ShowUserInputInfo
            {
                InputName = TabRename,
                InputValue = Query.FindQueryPart(actionInfo.TargetTabIds.Single(), false).
                    GetCaption(CubeDefinition, Query),
                PlaceholderClientId = targetPlaceholder.PlaceholderClientId,
                PlaceholderId = targetPlaceholder.PlaceholderGuid,
                TabId = actionInfo.TargetTabIds.Single()
            });
        }

        private static void DisplayErrorMessage(TabDropInfo actionInfo, string errorMessage, ActionCollection response)
        {
            // The error points at the first target tab only when the action targeted a tab;
            // otherwise it attaches to the placeholder alone.
            var tabId = actionInfo.TargetType == TabDropTarget.Tab ? actionInfo.TargetTabIds.First().ToString() : null;
            response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(errorMessage, tabId)
            {
                PlaceholderId = actionInfo.TargetPlaceholderId
            });
        }

        private void OpenContextMenu(TabDropInfo actionInfo, QueryModificationResult modificationResult, ActionCollection response)
        {
            // InsertIndex must be set, because .Value throws without it. Menu items are loaded
            // from the option provider only with the design panel; otherwise an empty list is
            // sent.
            response.Add(ClientAction.OpenContextMenuAction, new OpenContextMenuInfo
            {
                TabId = Guid.Empty,
                PlaceholderId = actionInfo.TargetPlaceholderId,
                InsertIndex = modificationResult.InsertIndex.Value,
                Items = UsingQueryDesignPanel
                        ? OptionProviderService.FromStatePocketKey<DesignPlaceholderOptionProvider>(StatePocketKey)
                                               .GetContextItems(new TabMenuItemsArgs
                                               {
                                                   PlaceholderId = actionInfo.TargetPlaceholderId,
                                                   PlaceholderClientId = actionInfo.TargetPlaceholderClientId,
                                                   TabIds = Guid.Empty.ToEnumerable()
                                               }).ToList()
                        : new List<PelvazoOptionItemBase>()
            });
        }

        /// <summary>
        /// Only formula-field placeholders of the two formula placeholder types are validated. Each
        /// validation adds a formula-error state action, and the method returns true when the
        /// formula is invalid so the caller skips the view update.
        /// </summary>
        private bool DetermineFormulaPlaceholderValidationState(ActionCollection response, TypedQueryPlaceholder placeholder)
        {
            // Runs the given validation against this helper, reports the state to the client and
            // returns whether the formula is invalid.
            bool DetermineValidationState(Func<PlaceholderHelper, FormulaValidationReport> validationStrategy)
            {
                var validationReport = validationStrategy(this);

                response.Add(ClientAction.SetPlaceholderStateAction,
                    new SetPlaceholderStateInfo
                    {
                        PlaceholderClientId = placeholder.PlaceholderClientId,
                        PlaceholderId = placeholder.PlaceholderGuid,
                        StateName = SetPlaceholderStateInfo.FormulaErrorState,
                        StateEnabled = !validationReport.IsValid,
                        ErrorMessage = validationReport.Message
                    });

                return !validationReport.IsValid;
            }

            return placeholder.FieldType.IsFormulaField()
                   && (placeholder is FormulaQueryPlaceholder formulaPlaceholder ? DetermineValidationState(formulaPlaceholder.Validate)
                       : placeholder is TemplateInstanceQueryPlaceholder templatePlaceholder ? DetermineValidationState(templatePlaceholder.ValidateFormulaPlaceholder)
                       : false);
        }

        public virtual IPlaceholderTabContext GetTabContext(TabMenuItemsArgs request)
        {
            // The requested placeholder must be registered with this helper.
            var placeholder = FindPlaceholderById(request.PlaceholderId);
            return placeholder.GetTabContextForPlaceholder(this, request);
        }

        private ActionCollection ContextMenuRename(TabDropInfo actionInfo)
        {
            // No query change; the flag makes the response show the rename input for the target
            // tab.
            return BuildDesignPlaceholderResponse(actionInfo, new QueryModificationResult { RenameTargetTab = true });
        }

        private ActionCollection ContextMenuUnWrap(TypedQueryPlaceholder placeholder, TabDropInfo actionInfo, int tabIndex)
        {
            // Only the first target tab is unwrapped. If it is not a typed template instance,
            // nothing is unwrapped and the tab is only removed.
            var ifTemplate = Query.FindQueryPart(actionInfo.TargetTabIds.First(), false).UnwrapPastReferencedQueryPart(false) as TypedTemplateInstance;

            IReadOnlyList<IQueryPart> unwrappedQueryParts = Array.Empty<IQueryPart>();

            if (ifTemplate != null)
            {
                try
                {
                    unwrappedQueryParts = new QueryPartUnwrapper(new QueryPartBuilder(Query, Connection)).UnwrapQueryPart(placeholder.FieldType, ifTemplate);
                }
                catch (LocalizedException e)
                {
                    // A localized unwrapping error becomes an error-message result, with no tab
                    // changes.
                    return BuildDesignPlaceholderResponse(actionInfo, new QueryModificationResult { ErrorMessage = e.AdvancedErrorMessage });
                }
            }
            unwrappedQueryParts.ForEach(qp => qp.SetModified());

            // Setting InsertIndex rules out the one-to-one replace path; the target tab is removed
            // and the unwrapped parts are inserted at tabIndex.
            var modificationResult = new QueryModificationResult { RemoveSourceTabs = true, InsertIndex = tabIndex };
            modificationResult.NewTabs.AddRange(unwrappedQueryParts);

            return BuildDesignPlaceholderResponse(actionInfo, modificationResult);
        }

        private ActionCollection InlineResource(PelvazoOptionItemBase contextMenuItem, TabDropInfo actionInfo)
        {
            // Each target tab is resolved through FindQueryPart and past references; the cast
            // throws for any part that is not a ResourcePart.
            var resourceQueryParts = actionInfo.TargetTabIds.Select(FindQueryPart).Select(qp => qp.UnwrapPastReferencedQueryPart(true)).Cast<ResourcePart>();
            // The menu item's Value is parsed as an InlineResourceDisplay member; Enum.Parse
            // throws when it does not match.
            var setTo = (InlineResourceDisplay)Enum.Parse(typeof(InlineResourceDisplay), contextMenuItem.Value);
            foreach (var queryPart in resourceQueryParts)
                queryPart.DisplayType = setTo;

            // The empty result only refreshes the view and the measure-group filter.
            return BuildDesignPlaceholderResponse(actionInfo, new QueryModificationResult());
        }

        protected internal static bool ShouldShowTemplateInstanceEditor(TypedTemplateInstance typedTemplateInstance)
        {
            // The editor is shown when the template resource always prompts, when the instance is
            // not fully qualified, or when it is completely unqualified.
            return (typedTemplateInstance.TemplateInstance?.TemplateResource.ResourceForWrite.AlwaysPrompt ?? false) ||
                                      !typedTemplateInstance.IsFullyQualified() ||
                                      typedTemplateInstance.CompletelyUnqualified();
        }


        private ActionCollection CopyQueryParts(TabDropInfo actionInfo)
        {
            // FindQueryPart can discard designer state when a target is missing from the designer
            // copy; the copy returns no actions.
            var queryParts = actionInfo.TargetTabIds.Select(FindQueryPart).ToList();
            Clipboard.CopyQueryParts(Query, queryParts);
            return new ActionCollection();
        }

        private ActionCollection PasteQueryParts(TypedQueryPlaceholder placeholder, TabDropInfo actionInfo)
        {
            // Pasting needs a stored clipboard operation and the top placeholder; otherwise
            // nothing happens.
            if (Clipboard.Operation == null || !IsTopPlaceholder)
                return new ActionCollection();

            try
            {
                var dropHandler = DropHandlerFactory.CreateDropHandler(actionInfo, placeholder);
                var queryParts = Clipboard.Operation.GetQueryPartsToPaste(Query);
                var modificationResult = dropHandler.HandlePaste(queryParts);

                if (RebuildOptionItemsOnChange)
                    modificationResult.RebuildOptionItems = true;

                // Cleared only after a successful paste, so after a failure the clipboard content
                // stays available.
                Clipboard.Clear();

                return BuildDesignPlaceholderResponse(actionInfo, modificationResult);
            }
            catch (LocalizedException ex)
            {
                // As in Drop, only errors with an advanced message become an error action; here it
                // carries no tab id.
                if (ex.AdvancedErrorMessage.IsNotEmpty())
                {
                    var info = new DisplayErrorInfo(ex.AdvancedErrorMessage, null)
                    {
                        PlaceholderId = placeholder.PlaceholderGuid
                    };
                    return new ActionCollection { { ClientAction.DisplayErrorAction, info } };
                }
                throw;
            }
        }

        private ActionCollection DragCopyQueryParts(TypedQueryPlaceholder placeholder, TabDropInfo actionInfo, int tabIndex)
        {
            // Copies keep their source tabs: the result sets an insert index and does not remove
            // sources.
            return DereferenceAndCloneQueryParts(placeholder, actionInfo, new QueryModificationResult { InsertIndex = tabIndex });
        }

        private ActionCollection DereferenceQueryParts(TypedQueryPlaceholder placeholder, TabDropInfo actionInfo)
        {
            // Dereferencing removes the source tabs and lets the new local copies take their
            // place.
            return DereferenceAndCloneQueryParts(placeholder, actionInfo, new QueryModificationResult { RemoveSourceTabs = true });
        }

        private ActionCollection DereferenceAndCloneQueryParts(TypedQueryPlaceholder placeholder, TabDropInfo actionInfo, QueryModificationResult result)
        {
            // Target parts are collected before the designer copy is ensured, since FindQueryPart
            // may itself clear the designer.
            var tabs = actionInfo.TargetTabIds.Select(FindQueryPart).ToList();
            EnsureDesignerQueryState(true, false);

            foreach (var tab in tabs)
            {
                // Tabs whose unwrapped part has no reference template reference part, or whose
                // base reference is missing from Query, are skipped.
                var refPart = tab.UnwrapPastReferencedQueryPart(false).UnwrapPastQueryPartWrapper().GetReferenceTemplateReferencePart();
                if (refPart == null)
                    continue;

                var originalPart = refPart.GetBaseReference(Query.QueryParts);
                if (originalPart == null)
                    continue;

                var clonePart = originalPart.Clone<IQueryPart>();
                // New guids keep the clone distinct from the original part, which is still in the
                // query.
                QueryPart.UpdateGuids(new[] { clonePart });

                // A formula member that is not a single numeric template instance becomes a custom
                // formula template instance, named from the member's name or, without one, from
                // its caption.
                if (clonePart is FormulaMember formulaMember && !clonePart.IsFormulaMemberContainingSingleNumericTemplateInstance())
                {
                    var templateInstance = SystemTemplate.CustomFormula(formulaMember);
                    templateInstance.Name = formulaMember.Name?.Clone() ?? new LocalizableString(formulaMember.Caption);
                    clonePart = templateInstance;
                }

                // The designer copy receives the wrapped clone, while NewTabs gets the unwrapped
                // one.
                ReplaceQueryPart(tab, placeholder.WrapForPlaceholder(clonePart));
                result.NewTabs.Add(clonePart);
            }

            // Commits the designer edits into Query and ends designer mode before the response is
            // built.
            ApplyDesignerQueryToBaseQuery();
            return BuildDesignPlaceholderResponse(actionInfo, result);
        }

        private static bool IsIfTemplate(PelvazoOptionItemBase contextMenuItem)
        {
            // True only for a Template item whose Value parses as a Guid equal to
            // SystemResources.If.
            return contextMenuItem.Name == typeof(Template)
                    && Guid.TryParse(contextMenuItem.Value, out var templateId)
                    && templateId == SystemResources.If;
        }

        private ActionCollection AddIfThenElse(TypedQueryPlaceholder placeholder)
        {
            // Reuses Drop as if the If template were dragged from the template explorer onto the
            // placeholder, so the same top-placeholder check and error handling apply.
            return Drop(new TabDropInfo
            {
                Source = TabDropSource.TemplateExplorer,
                ResourceIds = SystemResources.If.ToEnumerable(),
                TargetPlaceholderId = placeholder.PlaceholderGuid,
                TargetPlaceholderStatePocketKey = StatePocketKey
            });
        }

        private ActionCollection ApplyTemplate(TypedQueryPlaceholder placeholder, PelvazoOptionItemBase contextMenuItem, TabDropInfo actionInfo, int tabIndex)
        {
            // The selection is handled by TemplateContextMenuSelectionHandler against this helper,
            // and its result goes through the common response builder.
            var result = new TemplateContextMenuSelectionHandler(this).HandleSelection(contextMenuItem, placeholder, actionInfo.TargetTabIds, tabIndex);
            return BuildDesignPlaceholderResponse(actionInfo, result);
        }
    }
}
