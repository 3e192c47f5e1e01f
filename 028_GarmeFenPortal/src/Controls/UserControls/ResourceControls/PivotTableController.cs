/*
 * Renders a pivot table resource to HTML and turns ribbon, context-menu and client requests into
 * changes on ResourceInstance. Those requests cover expanding, hiding, sorting, reordering,
 * resizing, styling, number formats, annotations, renames and paging. Small values that must
 * survive between requests live in StatePocket under the key constants, and rendered data comes
 * from the CellSetSnapshot objects that ViewState holds. Most edits follow one path: the client
 * selections are resolved against the existing snapshot into tree nodes, the change is written
 * into PivotTableAppearance dictionaries or the resource theme, and then the stylesheet group or
 * the snapshot formatting is refreshed. Read-back methods rebuild a SelectionFormatting for the
 * ribbon from the same stores. Rendering takes the slicer controller's mutex first so that slicer
 * queries and cube analysis never run at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Controls.UserControls.RibbonHelpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.PivotTableContextMenu;
using GarmeFen.Presentation;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.CellSets.Snapshots;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.CellSets.ExpandCollapses;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Resources.Themes.ThemeComponents.Portal;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Exceptions;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.UI.OptionItems;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Resources;
using Pelvazo.XpressionGrid;
using Enum = System.Enum;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    // The ribbon's spin edit, not the Web control UserControls.SpinEdit (found first from this namespace).
    using SpinEdit = GarmeFen.Portal.ClientControls.Ribbon.SpinEdit;

    public partial class PivotTableController : CellSetController, IPivotTableOptionContext
    {
        /// <summary>
        /// Matches a closing tag, any whitespace including newlines, then the start of the next
        /// opening tag. The two tags are captured as $1 and $2 so the replacement can join them.
        /// The pattern is compiled once and shared by all instances.
        /// </summary>
        private static readonly Regex WhitespaceBetweenTags = new Regex(@"(</\w+>)\s+(<\w+)", RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// The constructor fills these five injected services from the state pocket's injection
        /// scope. They are only read afterwards.
        /// </summary>
        private InlineResourceEvaluator _inlineResourceEvaluator;
        private CellSetResourceFormattingCleaner _formattingCleaner;
        private IOrganizationScopedProfile _profile;
        private DefaultHorizontalPageSize _defaultHorizontalPageSize;
        private DefaultVerticalPageSize _defaultVerticalPageSize;

        // StatePocket Keys
        private const string PivotTableClientObjectNameKey = "PivotTableClientObjectName";
        /// <summary>
        /// StatePocket keys for values that must outlive a single request. The matching properties
        /// below read them back with "as" casts, so a missing entry yields null or the type
        /// default.
        /// </summary>
        private const string RequestedPivotTableOptionsKey = "PivotTableOptions";
        private const string RequestedEnabledModulesKey = "EnabledModules";
        private const string HideDesignComponentsKey = "HideDesignComponents";
        private const string ContentBlockIdKey = "ContentBlockId";
        private const string StyleComponentHelperKey = "StyleComponentHelper";

        /// <summary>
        /// Lazily created per controller instance and kept for its lifetime; see
        /// PivotTableViewOptionProvider and HeaderTooltips.
        /// </summary>
        private PivotTableViewOptionProvider _optionProvider;
        private PivotTableHeaderTooltips _headerTooltips;

        /// <summary>
        /// Records whether the query contained resource parts at the previous render.
        /// RenderPivotTable compares against it to detect a transition in either direction.
        /// </summary>
        private const string HadResourcePartsPreviouslyKey = "HadResourcePartsPreviously";

        /// <summary>
        /// The key selects both the base controller's state pocket and the injection scope used to
        /// fetch this controller's services.
        /// </summary>
        public PivotTableController(string statePocketKey)
            : base(statePocketKey)
        {
            // The callback receives the five resolved dependencies and stores each in its field.
            // Methods that use _formattingCleaner, _profile, _inlineResourceEvaluator or the page
            // size defaults rely on this having run.
            FakeInjection.ForStatePocket(statePocketKey).With<InlineResourceEvaluator,
                CellSetResourceFormattingCleaner, IOrganizationScopedProfile, 
                DefaultHorizontalPageSize, DefaultVerticalPageSize>(
                (inlineResourceEvaluator, formattingCleaner, profile, defaultHorizontalPageSize, defaultVerticalPageSize) =>
                {
                    _inlineResourceEvaluator = inlineResourceEvaluator;
                    _formattingCleaner = formattingCleaner;
                    _profile = profile;
                    _defaultHorizontalPageSize = defaultHorizontalPageSize;
                    _defaultVerticalPageSize = defaultVerticalPageSize;
                });
        }

        public ICellSetPageManager PageManager
        {
            // Paging state is owned by ViewState, not by this controller. The paging methods near
            // the end all go through it.
            get { return ViewState.PageManager; }
        }

        public int CurrentPage
        {
            get { return PageManager.CurrentPage; }
        }

        /// <summary>
        /// Creates an evaluator from the view state using the supplied factory, then hands it to
        /// the pivot table snapshot cache so that cache can refresh its snapshot.
        /// </summary>
        public void UpdateSnapshot(ICellSetEvaluatorFactory cellSetEvaluatorFactory)
        {
            ICellSetEvaluator cellSetEvaluator = ViewState.CreateEvaluator(cellSetEvaluatorFactory);
            ViewState.PivotTableSnapshotCache.UpdateSnapshot(cellSetEvaluator);
        }

        public string PivotTableClientObjectName
        {
            // The JavaScript object name that the script strings in RenderPivotTable pass to $find
            // and $('#...').
            get { return StatePocket[PivotTableClientObjectNameKey] as string; }
            set { StatePocket[PivotTableClientObjectNameKey] = value; }
        }

        internal PivotTableOptions RequestedPivotTableOptions
        {
            // When nothing is stored, the "as" cast gives null and GetValueOrDefault returns the
            // enum's default value.
            get { return (StatePocket[RequestedPivotTableOptionsKey] as PivotTableOptions?).GetValueOrDefault(); }
            set { StatePocket[RequestedPivotTableOptionsKey] = value; }
        }

        internal PivotTableModules? RequestedEnabledModules // Needed to preserve the EnabledModules option when cloning the options
        {
            // Stays null until a value is assigned, so callers can tell "never set" apart from any
            // explicit module set.
            get { return StatePocket[RequestedEnabledModulesKey] as PivotTableModules?; }
            set { StatePocket[RequestedEnabledModulesKey] = value; }
        }

        public PivotTableOptions PivotTableOptions
        {
            // Derived on every read and never stored. It starts from the requested options with
            // the appearance's axis mode applied, then ORs in extra flags for print design mode
            // and hidden design components.
            get
            {
                // Base options
                PivotTableOptions result = RequestedPivotTableOptions.WithAxisMode(ResourceInstance.PivotTableAppearance.DisplayAxes);

                // Denomalize options
                if (IsInPrintDesignMode)
                {
                    // In print design mode, annotations are rendered as footnotes and
                    // expand/collapse controls are hidden.
                    result |= PivotTableOptions.AnnotationsAsFootnotes | PivotTableOptions.HideExpandCollapse;
                }

                if (HideDesignComponents)
                {
                    // When design components are hidden, link attributes are disabled as well.
                    result |= PivotTableOptions.DisableLinkAttributes;
                }

                return result;
            }
        }

        internal bool HideDesignComponents
        {
            // Defaults to false when the key has never been set.
            get { return (StatePocket[HideDesignComponentsKey] as bool?).GetValueOrDefault(); }
            set { StatePocket[HideDesignComponentsKey] = value; }
        }

        public string ContentBlockId
        {
            get { return StatePocket[ContentBlockIdKey] as string; }
            set { StatePocket[ContentBlockIdKey] = value; }
        }

        internal PivotTableStyleComponentHelper StyleComponentHelper
        {
            get
            {
                // When nothing is stored, a fresh helper is returned but not saved. Only an
                // explicit set persists a helper across requests.
                return StatePocket[StyleComponentHelperKey] as PivotTableStyleComponentHelper
                    ?? new PivotTableStyleComponentHelper();
            }
            set { StatePocket[StyleComponentHelperKey] = value; }
        }

        public PivotTableViewOptionProvider PivotTableViewOptionProvider
        {
            get
            {
                // Resolved once from the option provider service using this controller's state
                // pocket key, then cached in _optionProvider.
                return _optionProvider
                       ?? (_optionProvider = OptionProviderService.FromStatePocketKey<PivotTableViewOptionProvider>(StatePocket.StatePocketKey));
            }
        }

        private PivotTableHeaderTooltips HeaderTooltips
        {
            // Built on first use from the current resource instance and view state, then reused
            // for later tooltip requests on this instance.
            get { return _headerTooltips ?? (_headerTooltips = new PivotTableHeaderTooltips(ResourceInstance, ViewState)); }
        }

        private CellSetSnapshot ExistingSnapshot
        {
            // The snapshot already held by ViewState. FindNode, FindHeaderNode and most formatting
            // code resolve client selections against it.
            get { return ViewState.GetExistingSnapshot(); }
        }

        public bool ValidCellSet
        {
            get { return ViewState.IsValidCellSet; }
        }

        /// <summary>
        /// A query can have a measure text annotations or measure KPIs.
        /// This method checks if this is the case
        /// (this cannot be done on the MdxQuery level because a query that is run in a PivotTable
        /// should not return the text annotations or KPIs pulled in using the measure groups,
        /// only those comming from inline resources.)
        /// </summary>
        private bool QueryHasResourceParts()
        {
            // First retrieving the query of the inline resource if slicing
            return ResourceInstance.Slicers.AvailableSetQueries.Values.Cast<MdxQuery>()
                // Then the Pivot Table's query
                .Append(ResourceInstance.Query)
                // Check each query if any dimension is a resource part then yes
                .Any(q => q.RecurseOnQuery(qp => qp is ResourcePart, null, null,
                                           postTraverseProcessNode: null, 
                                           doNotRecurseOnPredicate: qp => !qp.Dimensionality.Contains("[Measures]")).Any());
        }

        /// <summary>
        /// Bad performance when measure groups with KPIs on every Measure is included (even if not used in the query),
        /// therefore we retrieve resource parts the first time (e.g. when the Text Annotations or Advanced KPIs Ribbon parts are first pressed)
        /// and keep the Pivot Table calling for string annotations etc.
        /// </summary>
        private bool HadResourcePartsPreviously
        {
            // The stored flag wins when present. Otherwise the query is inspected now, so the
            // first render sees "previously" equal to "now" and triggers no page-size change.
            get { return StatePocket[HadResourcePartsPreviouslyKey] as bool? ?? QueryHasResourceParts(); }
            set { StatePocket[HadResourcePartsPreviouslyKey] = value; }
        }

        /// <summary>
        /// Explicit interface implementation that exposes the base controller's ThemeManager to
        /// option item code.
        /// </summary>
        IThemeManager IPivotTableOptionContext.ThemeManager
        {
            get { return ThemeManager; }
        }

        /// <summary>
        /// Entry point for rendering. The lock is held for the whole render, and the slicer
        /// controller's mutex gives up after ConnectionTimeout seconds.
        /// </summary>
        public string RenderPivotTableAndRecordAnyErrors()
        {
            // Don't do any querying that might start cube analysis which might lock, while a slicer is executing,
            // as the slicer and the cube analysis are tied to the same query object.

            using (GetLockToStopSlicerQueryExecutingAtTheSameTime())
            {
                // A diagnosis exception is stored on the query so it can be inspected later.
                // "throw;" then rethrows it with its stack trace intact.
                try
                {
                    return RenderPivotTable();
                }
                catch (QueryPartDiagnosisException exception)
                {
                    ResourceInstance.Query.LastDiagnosableException = exception;
                    throw;
                }
            }
        }

        /// <summary>
        /// The order of steps matters. Resource parts are detected first, page sizes are adjusted
        /// while HadResourcePartsPreviously still holds the old value, the table is built, the old
        /// and new values are compared again to tell the client, and only then is the flag
        /// overwritten.
        /// </summary>
        private string RenderPivotTable()
        {
            // Computed once and reused, because QueryHasResourceParts walks every slicer query and
            // the main query.
            bool queryHasResourceParts = QueryHasResourceParts();
            ApplyPageSizeDefaults(queryHasResourceParts);

            // Returns null when no snapshot exists, and in that case the HTML stays empty.
            RenderedPivotTable pivotTable = BuildPivotTable();
            string returnHtml = string.Empty;
            if (pivotTable != null)
            {
                // The stylesheet markup is placed before the table markup in the returned HTML.
                returnHtml = pivotTable.Style.ExtractControlContent().Html +
                             pivotTable.Table.ExtractControlContent().Html;

                // A transition happened on this render, because ApplyPageSizeDefaults just changed
                // the page sizes. The injected script pushes the new horizontal and vertical sizes
                // to the client ribbon handlers.
                if (queryHasResourceParts != HadResourcePartsPreviously)
                {
                    returnHtml += "<script>$find('{0}').ribbonHandlers.changePageSize({1}, {2});</script>"
                        .FormatWith(PivotTableClientObjectName, ResourceInstance.PivotTableAppearance.HorizontalPageSize.ToPlainString(),
                            ResourceInstance.PivotTableAppearance.VerticalPageSize.ToPlainString());
                }

                // After a query diagnosis, an ErrorEvent carrying a localized message is triggered
                // on the client element named by PivotTableClientObjectName.
                if (ResourceInstance.Query.RanDiagnosis)
                {
                    returnHtml += "<script>$('#{0}').trigger('ErrorEvent', {{ _message: '{1}' }});</script>"
                        .FormatWith(PivotTableClientObjectName, ResourceControlText.Error_QueryDiagnosisOccurred);
                }
            }
            // Stored even when no table was rendered, so the next render compares against this
            // query's state.
            HadResourcePartsPreviously = queryHasResourceParts;

            // Runs on the combined HTML, including the appended script tags.
            return StripWhitespaceBetweenTags(returnHtml);
        }

        /// <summary>
        /// Relates to the overhead when reading and rendering empty HTML nodes.
        /// Using strip instead of a template uses less code and the Jquery methods check
        /// for emtpy nodes.
        /// Some tests shows that it saves 50ms for large Pivot Tables.
        /// </summary>
        private static string StripWhitespaceBetweenTags(string returnHtml)
        {
            // Example: "</td>\n    <td>" becomes "</td><td>". Whitespace between two opening tags,
            // or between text and a tag, is left as it is.
            return WhitespaceBetweenTags.Replace(returnHtml, "$1$2");
        }

        /// <summary>
        /// Only the two transitions change anything. Gaining resource parts switches to the larger
        /// inline-resource sizes from PivotTableAppearanceSettings. Losing them restores the
        /// preference defaults. With no change in either direction, user-set sizes are kept.
        /// </summary>
        private void ApplyPageSizeDefaults(bool queryHasResourceParts)
        {
            if (queryHasResourceParts && !HadResourcePartsPreviously)
            {
                // The Inline resource needs more room
                ResourceInstance.PivotTableAppearance.HorizontalPageSize = PivotTableAppearanceSettings.InlineResourcesHorizontalPageSize;
                ResourceInstance.PivotTableAppearance.VerticalPageSize = PivotTableAppearanceSettings.InlineResourcesVerticalPageSize;
            }
            else if (!queryHasResourceParts && HadResourcePartsPreviously)
            { // Reset the page size with the number set in Preferences
                // The preference values are cast to int before being assigned to the appearance.
                ResourceInstance.PivotTableAppearance.HorizontalPageSize = (int) _defaultHorizontalPageSize.Value;
                ResourceInstance.PivotTableAppearance.VerticalPageSize = (int) _defaultVerticalPageSize.Value;
            }
        }

        private RenderedPivotTable BuildPivotTable()
        {
            // Uses the current snapshot, unlike RenderCurrentStyleSheet, which passes
            // GetExistingSnapshot.
            return BuildPivotTable(ViewState.GetCurrentSnapshot);
        }

        /// <summary>
        /// The snapshot source is passed as a delegate so that its cancellation exception can be
        /// caught here.
        /// </summary>
        private RenderedPivotTable BuildPivotTable(Func<CellSetSnapshot> getSnapshot)
        {
            CellSetSnapshot snapshot;
            try
            {
                // Getting the snapshot may run the analysis, which can be cancelled.
                snapshot = getSnapshot();
            }
            catch (AnalysisServicesOperationCanceledException cancelException)
            {
                // A cancelled analysis still produces a RenderedPivotTable, built from the
                // exception instead of a snapshot, so the caller gets markup rather than an error.
                return RenderedPivotTable.Build(ThemeManager, ContentBlockId, cancelException);
            }

            // A null snapshot means there is nothing to render, and the callers treat the null
            // result as empty output.
            return snapshot != null
                       ? RenderedPivotTable.Build(snapshot, ThemeManager, ContentBlockId, PivotTableOptions)
                       : null;
        }

        /// <summary>
        /// Hierarchy headers cannot be expanded and raise an ArgumentException. A header that does
        /// not resolve to a node in the existing snapshot is ignored.
        /// </summary>
        public void ExpandMember(ClientHeader header)
        {
            if (header.IsHierarchyHeader)
            {
                throw new ArgumentException("Can't expand hierarchy header.", "header");
            }

            // FindHeaderNode reads ExistingSnapshot directly, so a snapshot must exist before this
            // call.
            NTreeNode<PartialTupleTreeNodeInfo> headerNode = FindHeaderNode(header);
            if (headerNode != null)
            {
                ResourceInstance.Expand(headerNode.NodeValue.Address.Tuple);
            }
        }

        /// <summary>
        /// Mirrors ExpandMember: it rejects hierarchy headers and ignores unresolved headers, but
        /// asks the resource to collapse the tuple instead.
        /// </summary>
        public void CollapseMember(ClientHeader header)
        {
            if (header.IsHierarchyHeader)
            {
                throw new ArgumentException("Can't collapse a hierarchy header.", "header");
            }

            NTreeNode<PartialTupleTreeNodeInfo> headerNode = FindHeaderNode(header);
            if (headerNode != null)
            {
                ResourceInstance.Collapse(headerNode.NodeValue.Address.Tuple);
            }
        }

        /// <summary>
        /// Only acts when the header's node holds a PelvazoCalculatedMemberInstanceMember. In that
        /// case the expander adds that member's children to the resource, and any other member is
        /// left unchanged. The work is wrapped in PerformQueryActionSafe, whose ActionCollection is
        /// returned.
        /// </summary>
        public ActionCollection InsertMemberChildren(ClientHeader header)
        {
            return PerformQueryActionSafe(() =>
            {
                PelvazoCalculatedMemberInstanceMember cm =
                    FindHeaderNode(header).Safe(n => n.NodeValue.Member as PelvazoCalculatedMemberInstanceMember);
                if (cm != null)
                {
                    new CalculatedMemberExpander(ResourceInstance, cm, PersistenceSettings.Manager).Expand();
                }
            }, true);
        }

        /// <summary>
        /// Counterpart of InsertMemberChildren. It uses CalculatedMemberCollapser, which needs no
        /// persistence manager.
        /// </summary>
        public ActionCollection RemoveMemberChildren(ClientHeader header)
        {
            return PerformQueryActionSafe(() =>
            {
                PelvazoCalculatedMemberInstanceMember cm =
                    FindHeaderNode(header).Safe(n => n.NodeValue.Member as PelvazoCalculatedMemberInstanceMember);
                if (cm != null)
                {
                    new CalculatedMemberCollapser(ResourceInstance, cm).Collapse();
                }
            }, true);
        }

        #region Context Menu Items

        #region Expand/Collapse

        /// <summary>
        /// The option item's Name is compared with the ExpandLevel type. A match expands the
        /// header's level, and any other item collapses it.
        /// </summary>
        internal void ExpandCollapseLevel(object sender, OptionItemEventArgs args)
        {
            bool expand = args.Item.Name == typeof (ExpandLevel);

            // Like every ApplyToContextHeaderNode call, this does nothing unless exactly one
            // header is in the context selections.
            ApplyToContextHeaderNode(header => ResourceInstance.ExpandCollapseLevel(header.NodeMember, expand));
        }

        #endregion

        /// <summary>
        /// Hides by member unique name on the header's axis. HideNode below hides a single tuple
        /// instead.
        /// </summary>
        internal void HideMember(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(
                header => ResourceInstance.HideMember(header.NodeMember.UniqueName, header.Tree.GetAxisIndex()));
        }

        internal void UnhideMember(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(
                header => ResourceInstance.UnhideMember(header.NodeMember.UniqueName, header.Tree.GetAxisIndex()));
        }

        /// <summary>
        /// The tuple is cast to PelvazoTuple for HideTuple, while UnhideTuple accepts the address
        /// tuple as it is.
        /// </summary>
        internal void HideNode(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(
                header => ResourceInstance.HideTuple((PelvazoTuple) header.Address.Tuple, header.Tree.GetAxisIndex()));
        }

        internal void UnhideNode(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(
                header => ResourceInstance.UnhideTuple(header.Address.Tuple, header.Tree.GetAxisIndex()));
        }

        #endregion

        #region Subtotals/Aggregates

        /// <summary>
        /// Toggles the header's hierarchy in the analysis' set of suppressed-expansion hierarchies,
        /// then reformats every snapshot.
        /// </summary>
        internal void ToggleSuppressExpansion(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(header =>
            {
                // The resource instance is cast to Analysis, so this handler needs an Analysis
                // behind ResourceInstance.
                HashSet<IPelvazoHierarchy> suppressedExpansionHierarchies = ((Analysis) ResourceInstance).SuppressedExpansionHierarchies;
                IPelvazoHierarchy pelvazoHierarchy = CubeDefinitionFactory.GetCubeDef(ResourceInstance.Connection)
                    .GetHierarchy(header.NodeMember.Hierarchy);
                // HashSet.Add returns false when the hierarchy is already present. In that case it
                // is removed instead, which makes the call a toggle.
                if (!suppressedExpansionHierarchies.Add(pelvazoHierarchy))
                {
                    suppressedExpansionHierarchies.Remove(pelvazoHierarchy);
                }
            });
            // Runs after the lambda, even when ApplyToContextHeaderNode skipped it because the
            // context did not hold exactly one header.
            UpdateSnapshotFormatting();
        }

        /// <summary>
        /// Generic dispatch for ribbon formatting commands. controllerMethod picks which method of
        /// this controller to run, and that method is applied to the selections resolved against
        /// the existing snapshot. The refreshed selection formatting and stylesheet are returned.
        /// </summary>
        public SelectionFormatting FormatSelections(ClientSelections clientSelections,
                                                    PelvazoOptionItemBase optionItem,
                                                    Func<PivotTableController, Action<IDataSelections, PelvazoOptionItemBase>>
                                                        controllerMethod)
        {
            IDataSelections dataSelections = clientSelections.ToDataSelections(ExistingSnapshot);
            controllerMethod(this)(dataSelections, optionItem);
            return GetSelectionFormatting(dataSelections);
        }

        /// <summary>
        /// The width is set to the style's minimum before the style itself, so the table border
        /// never ends up too thin to show the chosen style.
        /// </summary>
        public SelectionFormatting SetTableBorderStyle(ClientSelections clientSelections, string themeComponentValue)
        {
            SetTableBorderWidthToMinimumForStyle(themeComponentValue);
            SetThemeComponentValue(ResourceInstance.CellSetThemeSettings.TableBorderStyleKey, themeComponentValue);
            return GetSelectionFormatting(clientSelections.ToDataSelections(ExistingSnapshot));
        }

        /// <summary>
        /// Sets only the width, with no adjustment to the style.
        /// </summary>
        public SelectionFormatting SetTableBorderWidth(ClientSelections clientSelections, string themeComponentValue)
        {
            SetThemeComponentValue(ResourceInstance.CellSetThemeSettings.TableBorderWidthKey, themeComponentValue);
            return GetSelectionFormatting(clientSelections.ToDataSelections(ExistingSnapshot));
        }
        /// <summary>
        /// Writes directly to the resource theme without notifying the stylesheet group.
        /// SetThemeComponentValue, which SetTableBorderStyle calls right after, sends that
        /// notification.
        /// </summary>
        private void SetTableBorderWidthToMinimumForStyle(string themeComponentValue)
        {
            // The minimum width is formatted invariantly with a "px" suffix, so a minimum of 3
            // becomes "3px".
            string minimumBorderWidth = BorderStyleExtensions.GetMinimumBorderWidth(themeComponentValue).ToPlainString() + "px";
            ResourceInstance.ResourceTheme[ResourceInstance.CellSetThemeSettings.TableBorderWidthKey] = minimumBorderWidth;
        }
        /// <summary>
        /// Applies a cell border style, then sets the matching border width to that style's minimum
        /// on the same selections.
        /// </summary>
        internal void SetCellBorderStyle(IDataSelections selections, PelvazoOptionItemBase optionItem)
        {
            FormatSelections(selections, optionItem);
            SetBorderWidthToMinimumForStyle(selections, optionItem);
        }

        private void SetBorderWidthToMinimumForStyle(IDataSelections selections, PelvazoOptionItemBase optionItem)
        {
            // Maps the option's border style property to its width property, for example
            // BorderTopStyle to BorderTopWidth.
            StyleProperty styleWidthPropertyName = GetWidthProperty(RibbonFormattingHelper.StyleProperties[optionItem.Name]);
            string minimumBorderWidth = BorderStyleExtensions.GetMinimumBorderWidth(optionItem.Value).ToPlainString() + "px";
            FormatSelections(selections, styleWidthPropertyName, minimumBorderWidth);
        }

        /// <summary>
        /// Covers only the four border style properties. Any other property throws
        /// InvalidOperationException.
        /// </summary>
        private static StyleProperty GetWidthProperty(StyleProperty styleProperty)
        {
            switch(styleProperty)
            {
                case StyleProperty.BorderTopStyle:
                    return StyleProperty.BorderTopWidth;
                case StyleProperty.BorderBottomStyle:
                    return StyleProperty.BorderBottomWidth;
                case StyleProperty.BorderLeftStyle:
                    return StyleProperty.BorderLeftWidth;
                case StyleProperty.BorderRightStyle:
                    return StyleProperty.BorderRightWidth;
                default:
                    throw new InvalidOperationException("Unexpected border style property {0}.".FormatWith(styleProperty));
            }
        }

        /// <summary>
        /// The option item's Name picks the StyleProperty, and its value is converted to CSS text
        /// before being applied to the selections.
        /// </summary>
        public void FormatSelections(IDataSelections selections, PelvazoOptionItemBase optionItem)
        {
            StyleProperty styleProperty = RibbonFormattingHelper.StyleProperties[optionItem.Name];
            string value = OptionItemValueAsStyleValue(optionItem, styleProperty);

            FormatSelections(selections, styleProperty, value);
        }

        /// <summary>
        /// Freeform selections write per-header, per-cell and per-row/column entries. The "all"
        /// modes write one theme-level value. Either way, the resource stylesheet group is then
        /// marked as changed so its CSS is regenerated.
        /// </summary>
        private void FormatSelections(IDataSelections selections, StyleProperty styleProperty, string value)
        {
            if (selections.Mode == NewSelectionMode.Freeform)
            {
                // All three writers run. Each one loops over its own part of the selection, and an
                // empty part adds nothing.
                FormatHeaderSelections(selections, styleProperty, value);
                FormatCellSelections(selections, styleProperty, value);
                FormatRowAndColumnSelections(selections, styleProperty, value);
            }
            else
            {
                SetThemeLevelFormatting(styleProperty, value, selections.Mode);
            }
            PortalThemeManager.StylesheetGroupCssHasChanged(PortalThemeManager.ResourceStyleSheetsLinkId, PageKey.Current);
        }

        /// <summary>
        /// Hierarchy header nodes are keyed by the hierarchy from the cube definition, and other
        /// headers by their FormattingAddress. GetOrAdd creates an empty property dictionary on
        /// first use, and a later value for the same property replaces the earlier one.
        /// </summary>
        private void FormatHeaderSelections(IDataSelections selections, StyleProperty styleProperty, string value)
        {
            foreach (NodeSelection selectedHeader in selections.Headers)
            {
                SerializableDictionary<StyleProperty, string> headerFormatting =
                    selectedHeader.IsHierarchyHeaderNode
                        ? ResourceInstance.PivotTableAppearance.HierarchyHeaderStyles.GetOrAdd(
                            CubeDefinitionFactory.GetCubeDef(ResourceInstance.Connection)
                            .GetHierarchy(selectedHeader.NodeMember.Hierarchy), _ => new SerializableDictionary<StyleProperty, string>())
                        : ResourceInstance.PivotTableAppearance.HeaderStyles.GetOrAdd(
                            selectedHeader.FormattingAddress, _ => new SerializableDictionary<StyleProperty, string>());
                headerFormatting[styleProperty] = value;
            }
        }

        /// <summary>
        /// Cell styles are keyed by a CellAddress built from each selected cell's tuple.
        /// </summary>
        private void FormatCellSelections(IDataSelections selections, StyleProperty styleProperty, string value)
        {
            foreach (IPelvazoTuple cellTuple in selections.CellTuples)
            {
                var address = new CellAddress(cellTuple);
                SerializableDictionary<StyleProperty, string> cellFormatting = ResourceInstance.PivotTableAppearance.CellStyles.GetOrAdd(
                    address, _ => new SerializableDictionary<StyleProperty, string>());
                cellFormatting[styleProperty] = value;
            }
        }

        /// <summary>
        /// Whole rows or columns are stored in RowAndColumnStyles. GetCellStyleValue uses these
        /// entries as fallbacks for single cells.
        /// </summary>
        private void FormatRowAndColumnSelections(IDataSelections selections, StyleProperty styleProperty, string value)
        {
            foreach (INodeAddress nodeAddress in selections.NodeAddresses)
            {
                var address = new CellAddress(nodeAddress.Tuple);
                SerializableDictionary<StyleProperty, string> rowOrColumnFormatting =
                    ResourceInstance.PivotTableAppearance.RowAndColumnStyles.GetOrAdd(
                        address, _ => new SerializableDictionary<StyleProperty, string>());
                rowOrColumnFormatting[styleProperty] = value;
            }
        }

        /// <summary>
        /// Looks up the style components for the selection mode and writes the value to the theme
        /// component mapped to this property.
        /// </summary>
        private void SetThemeLevelFormatting(StyleProperty styleProperty, string value, NewSelectionMode newSelectionMode)
        {
            ResourceInstance.ResourceTheme[StyleComponentHelper.GetStyleComponents(newSelectionMode)[styleProperty].ThemeComponent] = value;
        }

        /// <summary>
        /// Converts an option item into a CSS value. Spin edits give integers with units, so 12
        /// becomes "12pt" for FontSize and 4 becomes "4px" for Margin. Unchecked toggles give
        /// "normal" for weight and "none" for style or decoration, and color buttons give their
        /// color expression. The casts throw InvalidCastException if the item is not of the
        /// expected type.
        /// </summary>
        private static string OptionItemValueAsStyleValue(PelvazoOptionItemBase optionItem, StyleProperty styleProperty)
        {
            switch (styleProperty)
            {
                case StyleProperty.FontSize:
                    return ((SpinEdit) optionItem).IntValue.ToPlainString() + "pt";

                case StyleProperty.BorderBottomWidth:
                case StyleProperty.BorderRightWidth:
                    return optionItem.Value;

                case StyleProperty.Margin:
                    return ((SpinEdit) optionItem).IntValue.ToPlainString() + "px";

                case StyleProperty.FontWeight:
                    return optionItem.Checked ? optionItem.Value : "normal";

                case StyleProperty.FontStyle:
                case StyleProperty.TextDecoration:
                    return optionItem.Checked ? optionItem.Value : "none";

                case StyleProperty.ForeColor:
                case StyleProperty.BorderTopColor:
                case StyleProperty.BorderRightColor:
                case StyleProperty.BorderBottomColor:
                case StyleProperty.BorderLeftColor:
                    return ((ColorButton) optionItem).ColorValue.Expression;

                default:
                    return optionItem.Value;
            }
        }

        #endregion Subtotals/Aggregates

        #region Clear Formatting

        /// <summary>
        /// With no existing snapshot, empty selections are used, which falls through to
        /// RemoveUnusedFormatting. An empty selection therefore means "tidy up unused formatting"
        /// rather than "clear everything".
        /// </summary>
        public SelectionFormatting ClearCellFormatting(ClientSelections clientSelections)
        {
            IDataSelections dataSelections = ExistingSnapshot == null ? GarmeFen.Resources.CellSets.DataSelections.Empty : clientSelections.ToDataSelections(ExistingSnapshot);

            if (!dataSelections.AnythingSelected)
            {
                _formattingCleaner.RemoveUnusedFormatting();
            }
            else if (dataSelections.Mode == NewSelectionMode.Freeform)
            {
                // Freeform selections remove only the stored entries for what is selected.
                ClearFreeFormCellFormatting(dataSelections);
            }
            else
            {
                // "All" modes clear whole categories, and a mode not handled there throws.
                ClearAllCellFormattingOfType(dataSelections.Mode);
            }
            return GetSelectionFormatting(dataSelections);
        }

        /// <summary>
        /// Pairs the option items for the selections with a freshly rendered stylesheet, so the
        /// client can refresh both in one response.
        /// </summary>
        private SelectionFormatting GetSelectionFormatting(IDataSelections selections)
        {
            SelectionFormatting selectionFormatting = GetFormatting(selections);
            selectionFormatting.Stylesheet = RenderCurrentStyleSheet();
            return selectionFormatting;
        }

        public string RenderCurrentStyleSheet()
        {
            // Builds the table from the existing snapshot only to extract its style markup. The
            // table markup is discarded, and an empty string is returned when there is no
            // snapshot.
            RenderedPivotTable pivotTable = BuildPivotTable(ViewState.GetExistingSnapshot);
            if (pivotTable != null)
            {
                return pivotTable.Style.ExtractControlContent().Html;
            }
            return string.Empty;
        }

        /// <summary>
        /// Clears one category of formatting, then marks the resource stylesheet group as changed.
        /// Freeform and any other unlisted mode throw.
        /// </summary>
        private void ClearAllCellFormattingOfType(NewSelectionMode selectionMode)
        {
            switch (selectionMode)
            {
                case NewSelectionMode.AllHeaders:
                    ClearHeadersCellFormatting();
                    break;

                case NewSelectionMode.AllColumnHeaders:
                    ClearColumnHeadersCellFormatting();
                    break;

                case NewSelectionMode.AllRowHeaders:
                    ClearRowHeadersCellFormatting();
                    break;

                // AllCells clears the header, cell and table border formatting. AllHeaders
                // clears the header styles only.
                case NewSelectionMode.AllCells:
                    ClearHeadersCellFormatting();
                    ClearAllCellFormatting();
                    ClearTableBorder();
                    break;

                default:
                    throw new InvalidOperationException("Unexpected selection mode.");
            }
            PortalThemeManager.StylesheetGroupCssHasChanged(PortalThemeManager.ResourceStyleSheetsLinkId, PageKey.Current);
        }

        /// <summary>
        /// Removes the theme components for all three header modes, every header and hierarchy
        /// header style, all number formatting and the master cell height.
        /// </summary>
        private void ClearHeadersCellFormatting()
        {
            RemoveThemeComponent(NewSelectionMode.AllHeaders);
            RemoveThemeComponent(NewSelectionMode.AllColumnHeaders);
            RemoveThemeComponent(NewSelectionMode.AllRowHeaders);
            ResourceInstance.PivotTableAppearance.HeaderStyles.Clear();
            ResourceInstance.PivotTableAppearance.HierarchyHeaderStyles.Clear();
            ResourceInstance.ClearAllNumberFormatting();
            ResourceInstance.PivotTableAppearance.MasterCellHeight = null;
        }

        /// <summary>
        /// Removes only column-axis header styles, but clears all hierarchy header styles and the
        /// table-wide master cell height. It also resets DefaultNumberFormat to null.
        /// </summary>
        private void ClearColumnHeadersCellFormatting()
        {
            RemoveThemeComponent(NewSelectionMode.AllColumnHeaders);
            RemoveAxisFromStyleDictionary(ResourceInstance.PivotTableAppearance.HeaderStyles, AxisIndex.XAxis);
            ResourceInstance.DefaultNumberFormat = null;
            ResourceInstance.PivotTableAppearance.HierarchyHeaderStyles.Clear();
            ResourceInstance.PivotTableAppearance.MasterCellHeight = null;
        }

        /// <summary>
        /// Removes only row-axis header styles and resets DefaultNumberFormat. Hierarchy header
        /// styles and the master height are kept.
        /// </summary>
        private void ClearRowHeadersCellFormatting()
        {
            RemoveThemeComponent(NewSelectionMode.AllRowHeaders);
            RemoveAxisFromStyleDictionary(ResourceInstance.PivotTableAppearance.HeaderStyles, AxisIndex.YAxis);
            ResourceInstance.DefaultNumberFormat = null;
        }

        /// <summary>
        /// Clears the cell theme components, every cell and row/column style, all number
        /// formatting, and the base and alternate row background colors, then refreshes cell
        /// formatting on the cached snapshots.
        /// </summary>
        private void ClearAllCellFormatting()
        {
            RemoveThemeComponent(NewSelectionMode.AllCells);
            ResourceInstance.PivotTableAppearance.RowAndColumnStyles.Clear();
            ResourceInstance.PivotTableAppearance.CellStyles.Clear();
            ResourceInstance.ClearAllNumberFormatting();
            ResourceInstance.ResourceTheme.RemoveComponent(ThemeComponents.Portal.PivotTable.Items.Base.BackgroundColor);
            ResourceInstance.ResourceTheme.RemoveComponent(ThemeComponents.Portal.PivotTable.Items.AlternateRow.BackgroundColor);
            UpdateCellFormatting();
        }

        /// <summary>
        /// Each call goes through SetThemeComponentValue with null, which removes the component and
        /// notifies the stylesheet group, so this notifies three times.
        /// </summary>
        private void ClearTableBorder()
        {
            ClearThemeComponentValue(ResourceInstance.CellSetThemeSettings.TableBorderColorKey);
            ClearThemeComponentValue(ResourceInstance.CellSetThemeSettings.TableBorderStyleKey);
            ClearThemeComponentValue(ResourceInstance.CellSetThemeSettings.TableBorderWidthKey);
        }

        /// <summary>
        /// Removes every theme component that the style component helper lists for the mode.
        /// </summary>
        private void RemoveThemeComponent(NewSelectionMode selectionMode)
        {
            StyleComponentHelper.GetStyleComponents(selectionMode)
                .Select(c => c.ThemeComponent).ForEach(ResourceInstance.ResourceTheme.RemoveComponent);
        }

        /// <summary>
        /// The axis' dimensionality is the list of hierarchy names on that query axis. The
        /// predicate matches keys whose tuple members all come from those hierarchies. For example,
        /// with [Date] and [Product] on the axis, a [Date]/[Product] tuple matches but a tuple with
        /// a [Measures] member does not. A tuple with no members matches, because All is true on an
        /// empty sequence.
        /// </summary>
        private void RemoveAxisFromStyleDictionary<TValue>(IDictionary<NodeAddress, TValue> styleDictionary, AxisIndex axis)
        {
            List<string> axisDimensionality = ResourceInstance.Query.Axes[(int) axis].Dimensionality;
            styleDictionary.Extract(kv => kv.Key.Tuple.Members.All(member => axisDimensionality.Contains(member.Hierarchy)));
        }

        /// <summary>
        /// Removes the stored style for each selected header, cell and row/column, then clears
        /// number formatting on every selected node that resolves in the snapshot.
        /// </summary>
        private void ClearFreeFormCellFormatting(IDataSelections selections)
        {
            foreach (NodeSelection header in selections.Headers)
            {
                if (header.IsHierarchyHeaderNode)
                {
                    // Hierarchy header styles are removed using PelvazoHierarchy.Key of the
                    // member's hierarchy.
                    ResourceInstance.PivotTableAppearance.HierarchyHeaderStyles.Remove(
                        PelvazoHierarchy.Key(header.NodeMember.Hierarchy));
                }
                else
                {
                    ResourceInstance.PivotTableAppearance.HeaderStyles.Remove(header.FormattingAddress);
                }
            }
            foreach (IPelvazoTuple cellTuple in selections.CellTuples)
            {
                var address = new CellAddress(cellTuple);
                ResourceInstance.PivotTableAppearance.CellStyles.Remove(address);
            }
            foreach (INodeAddress nodeAddress in selections.NodeAddresses)
            {
                var address = new CellAddress(nodeAddress.Tuple);
                ResourceInstance.PivotTableAppearance.RowAndColumnStyles.Remove(address);
            }

            // Cell formatting is refreshed once per resolved node. When no node resolves, no
            // refresh happens.
            foreach (NTreeNode<PartialTupleTreeNodeInfo> node in GetHeadersAndNodes(selections))
            {
                ResourceInstance.ClearNumberFormatting(node);
                UpdateCellFormatting();
            }
        }

        #endregion Clear Formatting

        #region Number Formatting

        // Set number format for both individual- and range selections (i.e. when selection cubes,
        // which are the only possible selection when number formatting)
        private void SetNumberFormatting(ClientSelections clientSelections, string formatString)
        {
            // Node or header selections get the format per node. An "all" mode with no nodes sets
            // the resource-wide format. A freeform selection of only cells changes nothing, but
            // the option items are still refreshed below.
            IDataSelections selections = clientSelections.ToDataSelections(ExistingSnapshot);

            if (selections.NodesAndHeaders.Any())
            {
                IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> headerNodes = GetHeadersAndNodes(selections);
                foreach (NTreeNode<PartialTupleTreeNodeInfo> node in headerNodes)
                {
                    ResourceInstance.SetNumberFormatting(node, formatString);
                }
                UpdateCellFormatting();
            }
            else if (selections.Mode != NewSelectionMode.Freeform)
            {
                ResourceInstance.SetNumberFormatting(formatString);
                UpdateCellFormatting();
            }

            // Rebuilds the number formatting option items for the same selections, so the ribbon
            // shows the new state.
            PivotTableViewOptionProvider.Update(PivotTableViewOptionProvider.GetNumberFormattingItems(this, selections, _profile));
        }

        /// <summary>
        /// Uses per-node decimals when headers or nodes are selected. The resource-wide fallback
        /// checks the client's raw cell list, unlike the sibling setters, which check the resolved
        /// selections.
        /// </summary>
        private void SetNumberDecimals(ClientSelections clientSelections, int numberDecimals)
        {
            IDataSelections selections = clientSelections.ToDataSelections(ExistingSnapshot);

            if (selections.Headers.Any() || selections.Nodes.Any())
            {
                IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> headerNodes = GetHeadersAndNodes(selections);
                foreach (NTreeNode<PartialTupleTreeNodeInfo> node in headerNodes)
                {
                    ResourceInstance.SetNumberDecimals(node, numberDecimals);
                }
                UpdateCellFormatting();
            }
            else if (clientSelections.Cells.None())
            {
                // If nothing is selected there are no revert to using the pasic formatting options for the cube
                ResourceInstance.SetNumberDecimals(numberDecimals);
                UpdateCellFormatting();
            }
        }

        /// <summary>
        /// Resolves each node or header selection to its snapshot tree node and drops any that do
        /// not resolve. With no existing snapshot, FindNode yields null for all of them and the
        /// result is empty.
        /// </summary>
        private IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> GetHeadersAndNodes(IDataSelections selections)
        {
            return
               selections.NodesAndHeaders.Select(FindNode)
                   .NotNull();
        }

        /// <summary>
        /// Same pattern as SetDisplayUnits and SetRedNegatives. Selected nodes get a per-node
        /// value, and when no nodes and no cells are selected the resource-wide value is set. A
        /// selection of only cells changes nothing.
        /// </summary>
        private void SetCurrencySymbol(ClientSelections clientSelections, string currencySymbol)
        {
            IDataSelections selections = clientSelections.ToDataSelections(ExistingSnapshot);

            if (selections.NodesAndHeaders.Any())
            {
                IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> headerNodes = GetHeadersAndNodes(selections);
                foreach (NTreeNode<PartialTupleTreeNodeInfo> node in headerNodes)
                {
                    // Overwrite currency symbol formatting
                    ResourceInstance.SetCurrencySymbol(node, currencySymbol);
                }
                UpdateCellFormatting();
            }
            else if (selections.Cells.None())
            {
                ResourceInstance.SetCurrencySymbol(currencySymbol);
                UpdateCellFormatting();
            }
        }

        private void SetDisplayUnits(ClientSelections clientSelections, string displayUnits)
        {
            IDataSelections selections = clientSelections.ToDataSelections(ExistingSnapshot);

            if (selections.NodesAndHeaders.Any())
            {
                IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> headerNodes = GetHeadersAndNodes(selections);
                foreach (NTreeNode<PartialTupleTreeNodeInfo> node in headerNodes)
                {
                    // Overwrite display units formatting
                    ResourceInstance.SetDisplayUnits(node, displayUnits);
                }
                UpdateCellFormatting();
            }
            else if (selections.Cells.None())
            {
                ResourceInstance.SetDisplayUnits(displayUnits);
                UpdateCellFormatting();
            }
        }

        private void SetRedNegatives(ClientSelections clientSelections, bool hasRedNegatives)
        {
            IDataSelections selections = clientSelections.ToDataSelections(ExistingSnapshot);

            if (selections.NodesAndHeaders.Any())
            {
                IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> headerNodes = GetHeadersAndNodes(selections);
                foreach (NTreeNode<PartialTupleTreeNodeInfo> node in headerNodes)
                {
                    // Overwrite red negatives formatting
                    ResourceInstance.SetRedNegatives(node, hasRedNegatives);
                }
                UpdateCellFormatting();
            }
            else if (selections.Cells.None())
            {
                ResourceInstance.SetRedNegatives(hasRedNegatives);
                UpdateCellFormatting();
            }
        }

        /// <summary>
        /// Skips caches that currently hold no snapshot by using the null-conditional call.
        /// </summary>
        private void UpdateCellFormatting()
        {
            // Update cell formatting on all Snapshots, that could be rendered
            foreach (ISnapshotCache snapshotCache in ViewState.FormattableSnapshotCaches)
            {
                ViewState.GetExistingSnapshotFromCache(snapshotCache)?.UpdateCellFormatting();
            }
        }

        /// <summary>
        /// Without an existing snapshot, formatting is read for an empty selection instead of
        /// converting client selections.
        /// </summary>
        public SelectionFormatting GetFormatting(ClientSelections clientSelections)
        {
            IDataSelections selections = ExistingSnapshot == null ? GarmeFen.Resources.CellSets.DataSelections.Empty : clientSelections.ToDataSelections(ExistingSnapshot);
            return GetFormatting(selections);
        }

        private SelectionFormatting GetFormatting(IDataSelections selections)
        {
            var selectionFormatting = new SelectionFormatting();
            // Only design view gets the script that registers the resource stylesheet link on the
            // page.
            if (DesiredViewMode == ResourceControlType.Design)
            {
                selectionFormatting.ResourceStylesheetRegisterScript = ResourceStylesheetRegisterScript;
            }

            // Cell formatting items come first, followed by the number formatting items.
            selectionFormatting.FormattingOptions = PivotTableViewOptionProvider.GetCellFormattingItems(this, selections)
                .Concat(PivotTableViewOptionProvider.GetNumberFormattingItems(this, selections, _profile))
                .ToList();

            // Applies OptionItemHelper.WordWrapItems to the combined items with an argument of 2.
            OptionItemHelper.WordWrapItems(selectionFormatting.FormattingOptions, 2);

            // Walks the item tree in preorder, so nested items also get the provider's owner
            // client id.
            selectionFormatting.FormattingOptions.TreePreorder(i => i.Items).ForEach(
                i => i.OwnerId = PivotTableViewOptionProvider.OwnerClientId);

            // Registers the final item list with the provider, so later option events resolve
            // against these items.
            PivotTableViewOptionProvider.Update(selectionFormatting.FormattingOptions);
            return selectionFormatting;
        }

        internal static string ResourceStylesheetRegisterScript
        {
            get
            {
                return PortalThemeManager.GetRegisterStylesheetScript(PageKey.Current,
                    new List<string>() {PortalThemeManager.ResourceStyleSheetsLinkId});
            }
        }

        /// <summary>
        /// Returns one entry for every style property that the AllCells style components list, each
        /// holding the value that applies to the whole selection, or the theme fallback.
        /// </summary>
        public Dictionary<StyleProperty, string> GetCellFormatting(IDataSelections selections)
        {
            var result = new Dictionary<StyleProperty, string>();
            foreach (StyleComponent styleComponent in StyleComponentHelper.GetStyleComponents(NewSelectionMode.AllCells))
            {
                result[styleComponent.StyleProperty] = GetCellFormattingForProperty(
                    selections, styleComponent.StyleProperty);
            }
            return result;
        }

        /// <summary>
        /// Reads the property from the three stores separately, then lets
        /// SelectAppropriateValueForSelection reconcile them.
        /// </summary>
        private string GetCellFormattingForProperty(IDataSelections selections, StyleProperty property)
        {
            string headersValue = GetStyleValueFromSelections(selections.Headers, property, GetHeaderStyleValue);
            string cellsValue = GetStyleValueFromSelections(selections.Cells, property, GetCellStyleValue);
            string rowsAndColumnsValue = GetStyleValueFromSelections(
                selections.NodeAddresses.Select(h => new CellAddress(h.Tuple)), property, GetRowOrColumnStyleValue);

            return SelectAppropriateValueForSelection(selections, property, headersValue, cellsValue, rowsAndColumnsValue);
        }

        /// <summary>
        /// Hierarchy header nodes are looked up by hierarchy key, and other headers by
        /// FormattingAddress. When no dictionary is stored for the header, null is returned.
        /// </summary>
        private string GetHeaderStyleValue(NodeSelection node, StyleProperty styleProperty)
        {
            SerializableDictionary<StyleProperty, string> headerFormattingFromTree = node.IsHierarchyHeaderNode
                ? ResourceInstance.PivotTableAppearance.HierarchyHeaderStyles[PelvazoHierarchy.Key(node.NodeMember.Hierarchy)]
                : ResourceInstance.PivotTableAppearance.HeaderStyles[node.FormattingAddress];
            if (headerFormattingFromTree == null)
            {
                return null;
            }
            return headerFormattingFromTree[styleProperty];
        }

        /// <summary>
        /// Precedence is the cell's own style, then its row's style, then its column's style. For
        /// example, a cell with no color in a row colored red reports red even if its column is
        /// blue.
        /// </summary>
        private string GetCellStyleValue(CellSelection cellSelection, StyleProperty styleProperty)
        {
            var cellAddress = new CellAddress(cellSelection.Tuple);
            CellAddress rowCellAddress = GetCellAddress(cellSelection, n => n.IsRowNode);
            CellAddress columnCellAddress = GetCellAddress(cellSelection, n => n.IsColumnNode);

            return GetCellStyleValue(cellAddress, styleProperty) ??
                   GetRowOrColumnStyleValue(rowCellAddress, styleProperty) ??
                   GetRowOrColumnStyleValue(columnCellAddress, styleProperty);
        }

        /// <summary>
        /// Tests Node1 first, then Node2. When neither matches the predicate, null is returned, and
        /// GetStyleValue turns that into a null value.
        /// </summary>
        private static CellAddress GetCellAddress(CellSelection cellSelection, System.Predicate<NodeSelection> predicate)
        {
            if (predicate(cellSelection.Node1))
            {
                return new CellAddress(cellSelection.Node1.Address.Tuple);
            }
            if (predicate(cellSelection.Node2))
            {
                return new CellAddress(cellSelection.Node2.Address.Tuple);
            }
            return null;
        }

        private string GetCellStyleValue(CellAddress cellAddress, StyleProperty styleProperty)
        {
            return GetStyleValue(ResourceInstance.PivotTableAppearance.CellStyles, cellAddress, styleProperty);
        }

        private string GetRowOrColumnStyleValue(CellAddress rowColumnAddress, StyleProperty styleProperty)
        {
            return GetStyleValue(ResourceInstance.PivotTableAppearance.RowAndColumnStyles, rowColumnAddress, styleProperty);
        }

        /// <summary>
        /// A null address, a missing entry or a missing property all give null, which lets callers
        /// chain fallbacks with ??.
        /// </summary>
        private static string GetStyleValue(SerializableDictionary<CellAddress, SerializableDictionary<StyleProperty, string>> addressesStyles,
            CellAddress address, StyleProperty styleProperty)
        {
            if (address == null)
            {
                return null;
            }
            return addressesStyles.Get(address)?[styleProperty];
        }

        /// <summary>
        /// Only the kinds of selection actually present add a candidate, so an unselected kind
        /// cannot veto a value. If both headers and cells are selected and both report "bold",
        /// Distinct leaves the single candidate "bold". A null result falls back to the theme.
        /// </summary>
        private string SelectAppropriateValueForSelection(IDataSelections selections, StyleProperty property,
            string headersValue, string cellsValue, string rowsAndColumnsValue)
        {
            var candidates = new List<string>();

            if (selections.Headers.Any())
            {
                candidates.Add(headersValue);
            }
            if (selections.Cells.Any())
            {
                candidates.Add(cellsValue);
            }
            if (selections.Nodes.Any())
            {
                candidates.Add(rowsAndColumnsValue);
            }
            return candidates.Distinct().SingleOrDefaultIfMore() ?? GetThemeValueForSelection(selections, property);
        }

        /// <summary>
        /// Edge cells are special-cased first for freeform selections, because they lack the
        /// borders used to style inner cells. Otherwise the first non-empty value along the theme
        /// component chain for the selection's theme level is returned.
        /// </summary>
        private string GetThemeValueForSelection(IDataSelections selections, StyleProperty property)
        {
            if (selections.AnythingSelected && selections.Mode == NewSelectionMode.Freeform)
            {
                // Uses the current snapshot, not the existing one, to decide which cells sit on
                // the table edges.
                CellSetSnapshot snapshot = ViewState.GetCurrentSnapshot();
                if (snapshot != null)
                {
                    if (IsEdgeBorderStyleForEdgeCells(selections, property, snapshot))
                    {
                        return "none"; // Edge cells doesn't have the border, which the regular head cells use as styling. Return none instead.
                    }
                    if (IsEdgeBorderWidthForEdgeCells(selections, property, snapshot))
                    {
                        // Border widths on edge cells report "0", matching the "none" returned for
                        // their border styles.
                        return "0";
                    }
                }
            }

            ThemeLevel themeLevel = GetThemeLevel(selections);
            return StyleComponentHelper.GetStyleComponents(themeLevel)[property].ThemeComponentChain
                .Select(key => ThemeManager[key]).NotNullOrEmpty().FirstOrDefault();
        }

        /// <summary>
        /// True when the property is the border style on the side where every selected cell or
        /// header lies on the outer edge, for example the bottom style when only last-row cells are
        /// selected.
        /// </summary>
        private static bool IsEdgeBorderStyleForEdgeCells(IDataSelections selections, StyleProperty property, CellSetSnapshot snapshot)
        {
            if ((property == StyleProperty.BorderBottomStyle && OnlyLastRowCellsSelected(selections, snapshot)) ||
                (property == StyleProperty.BorderRightStyle && OnlyLastColumnCellsSelected(selections, snapshot)) ||
                (property == StyleProperty.BorderTopStyle && OnlyTopEdgeColumnHeaderCellsSelected(selections, snapshot)) ||
                (property == StyleProperty.BorderLeftStyle && OnlyLeftEdgeRowHeaderCellsSelected(selections, snapshot)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same edge tests as IsEdgeBorderStyleForEdgeCells, applied to the four border width
        /// properties.
        /// </summary>
        private static bool IsEdgeBorderWidthForEdgeCells(IDataSelections selections, StyleProperty property, CellSetSnapshot snapshot)
        {
            if ((property == StyleProperty.BorderBottomWidth && OnlyLastRowCellsSelected(selections, snapshot)) ||
                (property == StyleProperty.BorderRightWidth && OnlyLastColumnCellsSelected(selections, snapshot)) ||
                (property == StyleProperty.BorderTopWidth && OnlyTopEdgeColumnHeaderCellsSelected(selections, snapshot)) ||
                (property == StyleProperty.BorderLeftWidth && OnlyLeftEdgeRowHeaderCellsSelected(selections, snapshot)))
            {
                return true;
            }
            return false;
        }

        private static bool OnlyLastRowCellsSelected(IDataSelections selections, CellSetSnapshot snapshot)
        {
            // The bottom edge: every selected cell lies in the last visible row.
            if (snapshot.VisibleRowNodes.None() || selections.Cells.None()) { return false; }
            // The last visible row node is compared by address hash. A cell matches if either of
            // its two nodes is a row node with that hash.
            NodeAddressHash lastRow = snapshot.VisibleRowNodes.Last().NodeValue.Address.Hash;
            return selections.Cells.All(cell => new[] { cell.Node1, cell.Node2 }.Any(n => n.IsRowNode && lastRow.Equals(n.Address.Hash)));
        }

        private static bool OnlyLastColumnCellsSelected(IDataSelections selections, CellSetSnapshot snapshot)
        {
            // The right edge: every selected cell lies in the last visible column.
            if (snapshot.VisibleColumnNodes.None() || selections.Cells.None()) { return false; }
            // Same test as OnlyLastRowCellsSelected, using the last visible column and column
            // nodes.
            NodeAddressHash lastColumn = snapshot.VisibleColumnNodes.Last().NodeValue.Address.Hash;
            return selections.Cells.All(cell => new[] { cell.Node1, cell.Node2 }.Any(n => n.IsColumnNode && lastColumn.Equals(n.Address.Hash)));
        }

        private static bool OnlyTopEdgeColumnHeaderCellsSelected(IDataSelections selections, CellSetSnapshot snapshot)
        {
            // True only when every selected column node has the hash of one single top-level child
            // of the column tree root, so selecting two different top-level columns gives false.
            if (snapshot.VisibleRowNodes.None() || selections.SelectedColumnNodes.None()) { return false; }
            return snapshot.ColumnTree.Root.Children.Any(
                directChildOfRoot => selections.SelectedColumnNodes.All(
                    selectedNode => directChildOfRoot.NodeValue.Address.Hash.Equals(selectedNode.Hash)));
        }

        private static bool OnlyLeftEdgeRowHeaderCellsSelected(IDataSelections selections, CellSetSnapshot snapshot)
        {
            // Row equivalent of OnlyTopEdgeColumnHeaderCellsSelected, using the row tree root's
            // direct children.
            if (snapshot.VisibleRowNodes.None() || selections.SelectedRowNodes.None()) { return false; }
            return snapshot.RowTree.Root.Children.Any(
                directChildOfRoot => selections.SelectedRowNodes.All(
                    selectedNode => directChildOfRoot.NodeValue.Address.Hash.Equals(selectedNode.Hash)));
        }

        private static HashSet<NodeAddress> NodeAscendancyAddresses(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return
                node.Parents()
                    .Append(node)
                    .Select(n => n.NodeValue)
                    .NotNull()
                    .Select(n => n.Address)
                    .ToHashSet();
        }

        /// <summary>
        /// In freeform mode the theme level follows the selection's content. Only headers gives a
        /// column, row or plain header level. Only cells gives a cell level. In both cases the
        /// level is refined by overall summaries, subtotals and aggregates, checked in that order.
        /// Any other mix falls back to Cells. The "all" modes map directly.
        /// </summary>
        private ThemeLevel GetThemeLevel(IDataSelections selections)
        {
            switch (selections.Mode)
            {
                case NewSelectionMode.Freeform:
                    if (selections.Headers.Any() && selections.Cells.None() && selections.Nodes.None())
                    {
                        // Headers that do not resolve in the snapshot are dropped before the
                        // summary and aggregate tests.
                        List<NTreeNode<PartialTupleTreeNodeInfo>> selectedHeaderNodes =
                            selections.Headers.Select(FindNode).NotNull().ToList();

                        if (selections.Headers.AllNotEmpty(h => h.Tree == SnapshotTree.Columns))
                        {
                            if (AllHeadersAreSummaries(selectedHeaderNodes, SummaryType.OverallSummary))
                            {
                                return ThemeLevel.SubtotalColumnHeaders;
                            }
                            if (AllHeadersAreSummaries(selectedHeaderNodes, SummaryType.Subtotal))
                            {
                                return ThemeLevel.SummaryColumnHeaders;
                            }
                            if (AllHeadersAreAggregates(selectedHeaderNodes))
                            {
                                return ThemeLevel.ParentColumnHeaders;
                            }
                            return ThemeLevel.ColumnHeaders;
                        }
                        if (selections.Headers.AllNotEmpty(h => h.Tree == SnapshotTree.Rows))
                        {
                            if (AllHeadersAreSummaries(selectedHeaderNodes, SummaryType.OverallSummary))
                            {
                                return ThemeLevel.SubtotalRowHeaders;
                            }
                            if (AllHeadersAreSummaries(selectedHeaderNodes, SummaryType.Subtotal))
                            {
                                return ThemeLevel.SummaryRowHeaders;
                            }
                            if (AllHeadersAreAggregates(selectedHeaderNodes))
                            {
                                return ThemeLevel.ParentRowHeaders;
                            }
                            return ThemeLevel.RowHeaders;
                        }
                        // Reached when the selected headers come from both trees.
                        return ThemeLevel.Headers;
                    }
                    if (selections.Cells.Any() && selections.NodesAndHeaders.None())
                    {
                        if (AllCellsAreSummaries(selections, SummaryType.OverallSummary))
                        {
                            return ThemeLevel.SubtotalCells;
                        }
                        if (AllCellsAreSummaries(selections, SummaryType.Subtotal))
                        {
                            return ThemeLevel.SummaryCells;
                        }
                        if (AllCellsAreAggregates(selections))
                        {
                            return ThemeLevel.ParentCells;
                        }
                        return ThemeLevel.Cells;
                    }
                    // Reached for freeform selections that mix cells with nodes or headers, or
                    // that are empty.
                    return ThemeLevel.Cells;

                case NewSelectionMode.AllHeaders:
                    return ThemeLevel.Headers;

                case NewSelectionMode.AllColumnHeaders:
                    return ThemeLevel.ColumnHeaders;

                case NewSelectionMode.AllRowHeaders:
                    return ThemeLevel.RowHeaders;

                case NewSelectionMode.AllCells:
                    return ThemeLevel.Cells;

                default:
                    throw new InvalidOperationException("Unknown selection mode.");
            }
        }

        private static bool AllHeadersAreSummaries(IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> headerNodes,
                                                   SummaryType summaryType)
        {
            return headerNodes.AllNotEmpty(n => n.NodeValue.SummaryType == summaryType);
        }

        private static bool AllHeadersAreAggregates(IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> selectedHeaderNodes)
        {
            return selectedHeaderNodes.AllNotEmpty(n => n.IsAggregate());
        }

        private bool AllCellsAreSummaries(IDataSelections selections, SummaryType summaryType)
        {
            return selections.Cells.AllNotEmpty(c =>
                NodeIsSummary(c.Node1, summaryType) ||
                NodeIsSummary(c.Node2, summaryType));
        }

        /// <summary>
        /// A null node is never a summary. Otherwise the summary type is read from the closest
        /// non-spacer node, so spacer nodes take the type of the node they stand for.
        /// </summary>
        private bool NodeIsSummary(NodeSelection nodeSelection, SummaryType summaryType)
        {
            var node = FindNode(nodeSelection);
            return node != null && node.GetClosestNonSpacer().NodeValue.SummaryType == summaryType;
        }

        private bool AllCellsAreAggregates(IDataSelections selections)
        {
            return selections.Cells.AllNotEmpty(c =>
                FindNode(c.Node1).IsAggregate() || FindNode(c.Node2).IsAggregate());
        }

        #endregion

        /// <summary>
        /// Context-menu handlers act only when exactly one header is in the context selections.
        /// With none or several, the action is skipped without error.
        /// </summary>
        internal void ApplyToContextHeaderNode(Action<NodeSelection> action)
        {
            if (ViewState.ContextSelections.Headers.IsSingular())
            {
                action(ViewState.ContextSelections.Headers.Single());
            }
        }

        #region Number Formatting

        /// <summary>
        /// Retrieves the NumberFormat values for the given selections.
        /// Note that if more than one node exist in the selections the method must be called on a
        /// SingleCell snapshot to correctly resolve the underlying parent-child structure.
        /// 
        /// This also means that before calling this method the node.Tuple property must check if the snapshotnode
        /// has a tuples, i.e. that the NodeValue is not null.
        /// 
        /// Since a node representing the ConvergedNonRootMember can have two tuples and therefore a NodeValue could not exist
        /// Also note that displayed node is used and not the underlying parant-chid tuple structure
        /// </summary>
        public NumberFormat GetNumberFormatting(IDataSelections selections)
        {
            // The fallbacks run in order. The first is the single existing format shared by all
            // selected nodes. The second is the resource's DefaultNumberFormat. The last is a
            // format merged part by part from the selections.
            NumberFormat result = GetStyleValueFromSelections(GetHeadersAndNodes(selections), string.Empty,
                (h, _) => ResourceInstance.FindExistingNumberFormatting(h, false))
                   ?? ResourceInstance.DefaultNumberFormat
                   ?? CreateMergedNumberFormat(selections);

            return result;
        }

        /// <summary>
        /// Builds each part of the number format separately. A part that all selected nodes agree
        /// on is taken from them, and otherwise the part comes from DefaultNumberFormat, or from a
        /// new NumberFormat when no default is set.
        /// </summary>
        private NumberFormat CreateMergedNumberFormat(IDataSelections selections)
        {
            var selectedHeaderNodes = GetHeadersAndNodes(selections).ToList();
            // Looks up each node's existing format once, so the six calls to GetNumberFormatPart
            // reuse these results.
            var numberFormats = selectedHeaderNodes.ToDictionary(node => node, node => ResourceInstance.FindExistingNumberFormatting(node, false));

            TValue GetNumberFormatPart<TValue>(Func<NumberFormat, TValue> getPart, TValue defaultValue = default)
            {
                // Nodes without their own format contribute defaultValue. For DisplayUnits that
                // default is None, so unformatted nodes count as None instead of unknown.
                TValue result = GetStyleValueFromSelections(selectedHeaderNodes, string.Empty,
                    (node, _) =>
                    {
                        NumberFormat format = numberFormats[node];
                        return format == null ? defaultValue : getPart(format);
                    });
                return result ?? getPart(ResourceInstance.DefaultNumberFormat ?? new NumberFormat());
            }

            return new NumberFormat
            {
                FormatType = GetNumberFormatPart(n => n.FormatType),
                NumberDecimalDigits = GetNumberFormatPart(n => n.NumberDecimalDigits),
                CurrencySymbol = GetNumberFormatPart(n => n.CurrencySymbol),
                DisplayUnits = GetNumberFormatPart(n => n.DisplayUnits, DisplayUnitType.None),
                HasRedNegatives = GetNumberFormatPart(n => n.HasRedNegatives),
                CustomFormat = GetNumberFormatPart(n => n.CustomFormat)
            };
        }

        #endregion Number Formatting

        /// <summary>
        /// Shared reducer: it maps every address to its value for the property, removes duplicates,
        /// and applies SingleOrDefaultIfMore to the distinct values.
        /// </summary>
        private static TValue GetStyleValueFromSelections<TProperty, TAddress, TValue>(IEnumerable<TAddress> addresses, TProperty propertyKey,
            Func<TAddress, TProperty, TValue> getSelectionStyleValue)
        {
            return addresses.Select(a => getSelectionStyleValue(a, propertyKey)).Distinct().SingleOrDefaultIfMore();
        }

        #region StyleComponents

        private void ClearThemeComponentValue(Enum key)
        {
            // Passing null makes SetThemeComponentValue remove the component instead of storing an
            // empty value.
            SetThemeComponentValue(key, null);
        }

        internal void SetThemeComponentValue(string keyName, string value)
        {
            // Translates a component key name from the client into its theme Enum key through the
            // helper's key dictionary.
            SetThemeComponentValue(ThemeComponents.Helper.KeyDictionary[keyName], value);
        }

        /// <summary>
        /// A null or empty value removes the component, so the inherited theme value applies again.
        /// Otherwise the value is stored. Both paths then mark the resource stylesheet group as
        /// changed.
        /// </summary>
        private void SetThemeComponentValue(Enum key, string value)
        {
            if (value.IsNullOrEmpty())
            {
                ResourceInstance.ResourceTheme.RemoveComponent(key);
            }
            else
            {
                ResourceInstance.ResourceTheme[key] = value;
            }

            PortalThemeManager.StylesheetGroupCssHasChanged(PortalThemeManager.ResourceStyleSheetsLinkId, PageKey.Current);
        }

        #endregion StyleComponents

        /// <summary>
        /// Cells that do not map to an annotation address are ignored. Text that is not blank
        /// creates or updates the annotation, and empty or whitespace-only text removes it.
        /// </summary>
        public void Annotate(ClientCell cell, string annotation)
        {
            CellAddress cellAddressForAnnotation = FindCellAddressForAnnotation(cell);
            if (cellAddressForAnnotation != null)
            {
                if (annotation.IsNotEmptyOrWhiteSpace())
                {
                    // GetOrAdd followed by the Value assignment updates an existing
                    // LocalizableString in place instead of replacing it.
                    ResourceInstance.CellAnnotations.GetOrAdd(cellAddressForAnnotation,
                        _ => new LocalizableString()).Value = annotation;
                }
                else
                {
                    // remove annotation
                    ResourceInstance.CellAnnotations.Remove(cellAddressForAnnotation);
                }
            }
        }

        /// <summary>
        /// Hierarchy headers rename the hierarchy, and other headers rename the node's member. The
        /// snapshots are then reformatted so the new captions show. Unresolved headers are ignored.
        /// </summary>
        public void Rename(ClientHeader header, string newName)
        {
            NTreeNode<PartialTupleTreeNodeInfo> headerNode = FindHeaderNode(header);
            if (headerNode != null)
            {
                if (header.IsHierarchyHeader)
                {
                    Rename(CubeDefinitionFactory.GetCubeDef(ResourceInstance.Connection)
                        .GetHierarchy(headerNode.NodeValue.Member.Hierarchy), newName, ResourceInstance.HierarchyRenames);
                }
                else
                {
                    Rename(headerNode.NodeValue.Member, newName, ResourceInstance.MemberRenames);
                }
                UpdateSnapshotFormatting();
            }
        }

        /// <summary>
        /// A non-empty name is stored, or overwrites an earlier rename. An empty name removes the
        /// entry, which restores the original caption.
        /// </summary>
        private static void Rename<T>(T renamedObject, string newName, BiSerializableDictionary<T, LocalizableString> renamesDictionary)
        {
            if (newName.IsNotEmpty())
            {
                renamesDictionary.GetOrAdd(renamedObject, _ => new LocalizableString(newName)).Value = newName;
            }
            else
            {
                // Remove renaming
                renamesDictionary.Remove(renamedObject);
            }
        }

        #region Sorting

        #region ContextMenu sorting

        /// <summary>
        /// Context-menu sorting acts on the single context header and replaces any existing sort.
        /// </summary>
        internal void SortAscending(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(header => Sort(header, SortOrder.Ascending, false));
        }

        internal void SortDescending(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(header => Sort(header, SortOrder.Descending, false));
        }

        /// <summary>
        /// Appends a descending sort to the existing sort instead of replacing it.
        /// </summary>
        internal void AddToSorting(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(header => Sort(header, SortOrder.Descending, true));
        }

        internal void ClearSorting(object sender, OptionItemEventArgs args)
        {
            // SortOrder.Default is passed to clear the sort on this header's tuple.
            ApplyToContextHeaderNode(header => Sort(header, SortOrder.Default, false));
        }

        #endregion ContextMenu sorting

        /// <summary>
        /// Rejects hierarchy headers and ignores headers that do not resolve. Column headers sort
        /// along AxisIndex.YAxis, and row headers along XAxis.
        /// </summary>
        internal void Sort(ClientHeader header, SortOrder direction, bool appendSort)
        {
            if (header.IsHierarchyHeader)
            {
                throw new ArgumentException("Can't sort on a hierarchy header.", "header");
            }

            NTreeNode<PartialTupleTreeNodeInfo> node = FindHeaderNode(header);
            if (node == null)
            {
                return;
            }

            AxisIndex axis = header.IsColumnHeader ? AxisIndex.YAxis : AxisIndex.XAxis;
            Sort(axis, node, direction, appendSort);
        }

        /// <summary>
        /// Context-menu overload that takes a NodeSelection. It uses the same axis rule as the
        /// ClientHeader overload.
        /// </summary>
        private void Sort(NodeSelection header, SortOrder sortOrder, bool appendSort)
        {
            NTreeNode<PartialTupleTreeNodeInfo> node = FindNode(header);
            if (node == null)
            {
                return;
            }

            AxisIndex axis = header.IsColumnNode ? AxisIndex.YAxis : AxisIndex.XAxis;
            Sort(axis, node, sortOrder, appendSort);
        }

        private void Sort(AxisIndex axis, NTreeNode<PartialTupleTreeNodeInfo> node, SortOrder direction, bool appendSort)
        {
            ResourceInstance.Sort(axis, node.NodeValue.Address.Tuple, direction, appendSort);
        }
        #endregion

        internal string GetHeaderToolTip(ClientHeader header)
        {
            return HeaderTooltips.GetTooltip(header);
        }

        /// <summary>
        /// Replaces every member property on the level of the given member with the listed names.
        /// Intrinsic properties are built directly with empty extra fields, others are fetched from
        /// the cube definition, and null results are dropped.
        /// </summary>
        internal void SetMemberProperties(string memberUn, IEnumerable<string> properties)
        {
            ICubeDefinition cubeDef = ResourceInstance.CubeDef;
            IPelvazoMember member = cubeDef.GetMember(memberUn);
            IPelvazoLevel level = cubeDef.GetLevel(member.Hierarchy, member.LNum);

             // Deplete the old properties
            ResourceInstance.PivotTableAppearance.MemberProperties.RemoveWhere(
                mp => mp.LevelUniqueName == level.UniqueName);

            ResourceInstance.PivotTableAppearance.MemberProperties.AddRange(
                properties.Select(p =>
                {
                    if (p.IsIntrinsicMemberProperty())
                    {
                         return (IPelvazoMemberProperty)new PelvazoMemberProperty(level.UniqueName, p, "", "");
                    }
                    return cubeDef.GetMemberProperty(level.UniqueName, p);
                }).NotNull());
        }

        /// <summary>
        /// The drag and drop headers must resolve to nodes in the same tree. Dropping a node on
        /// itself does nothing. Row aggregates are replaced by their parent nodes before the move
        /// is recorded. Afterwards positioning is reapplied to every snapshot so each one shows the
        /// new order.
        /// </summary>
        public void ReorderMember(ClientHeader dragHeader, ClientHeader dropHeader, bool onRight)
        {
            if (dragHeader.IsHierarchyHeader)
            {
                throw new ArgumentException("Can't reorder hierarchy headers.", "dragHeader");
            }

            NTreeNode<PartialTupleTreeNodeInfo> dragNode = FindHeaderNode(dragHeader);
            NTreeNode<PartialTupleTreeNodeInfo> dropNode = FindHeaderNode(dropHeader);
            // Reference comparison, so only the very same node counts as dropped on itself.
            if (dragNode == dropNode)
            {
                return; // Early exit
            }
            if (dragNode.OwnerTree != dropNode.OwnerTree)
            {
                throw new ArgumentException("Can't move node from one tree to another.");
            }
            if (dragHeader.IsRowHeader && dragNode.IsAggregate())
            { // The don't matter whether the drop node is aggregate or not, since the position has already been selected
                dragNode = dragNode.Parent;
            }
            if (dropHeader.IsRowHeader && dropNode.IsAggregate())
            { // The don't matter whether the drop node is aggregate or not, since the position has already been selected
                dropNode = dropNode.Parent;
            }

            AxisIndex axis = dragHeader.IsColumnHeader ? AxisIndex.XAxis : AxisIndex.YAxis;

            int pageStartIndex = 0; // Index 0 indicates, that the pageStart should not be used
            CellSetSnapshot snapshot = ExistingSnapshot;
            if (snapshot.Page != null)
            {
                // Gives the position where the page starts on the moved axis, lowered by one on
                // the first page. For example, ColumnsStart 11 gives 10 on the first page and 11
                // on later pages.
                pageStartIndex = (axis == AxisIndex.XAxis ? snapshot.Page.ColumnsStart : snapshot.Page.RowsStart) - (snapshot.IsFirstPage((int)axis) ? 1 : 0);
            }

            ResourceInstance.ReorderMember(dragNode, dropNode, axis, onRight, pageStartIndex);
            ViewState.SnapshotRepository.ExecuteOnAll(s => new PositioningHelper(s, ResourceInstance).ApplyPositioning());
        }

        /// <summary>
        /// Inserts a blank node at the single context header. Without paging the start index stays
        /// -1, while ReorderMember uses 0 for the same case.
        /// </summary>
        internal void InsertBlankNode(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(header =>
            {
                AxisIndex axis = header.Tree.GetAxisIndex();
                int pageStartIndex = -1;
                CellSetSnapshot snapshot = ExistingSnapshot;
                if (snapshot.Page != null)
                {
                    pageStartIndex = header.Tree == SnapshotTree.Columns ? snapshot.Page.ColumnsStart : snapshot.Page.RowsStart;
                    if (snapshot.IsFirstPage((int)axis))
                    {
                        pageStartIndex--;
                    }
                }
                ResourceInstance.InsertBlankNode(FindNode(header), axis, pageStartIndex);
                // The existing snapshot's node caches are cleared and its addresses repopulated,
                // so later lookups see the inserted node.
                snapshot.ClearNodesCache();
                snapshot.PopulateTreeNodeAddresses();
            });
        }

        /// <summary>
        /// Removes the blank node both from the resource and from the existing snapshot's tree,
        /// then reapplies positioning to that snapshot only.
        /// </summary>
        internal void RemoveBlankNode(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(header =>
            {
                NTreeNode<PartialTupleTreeNodeInfo> node = FindNode(header);
                ResourceInstance.RemoveBlankNode(node, header.Tree.GetAxisIndex());
                node.RemoveRecursively();

                new PositioningHelper(ExistingSnapshot, ResourceInstance).ApplyPositioning();
            });
        }

        /// <summary>
        /// Toggles the context header's member in the query's sign-flip collection, so calling it
        /// twice restores the original sign.
        /// </summary>
        internal void FlipSign(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(header =>
            {
                if (ResourceInstance.Query.SignFlips.Contains(header.NodeMember))
                {
                    ResourceInstance.Query.SignFlips.Remove(header.NodeMember);
                }
                else
                {
                    ResourceInstance.Query.SignFlips.Add(header.NodeMember);
                }
            });
        }

        /// <summary>
        /// Column header heights set one table-wide master height, and a size of zero or less
        /// clears it. Column widths go to header styles, plus row/column styles for row-or-column
        /// nodes. Row hierarchy headers are resized per hierarchy, and other row headers through
        /// their formatting addresses.
        /// </summary>
        internal void ResizeHeader(string resizeHeaderHash, ClientSelections clientSelections, bool widthResize, int newSize)
        {
            if (clientSelections == null)
            {
                throw new ArgumentNullException("clientSelections");
            }

            CellSetSnapshot snapshot = ExistingSnapshot;
            IDataSelections selections = clientSelections.ToDataSelections(snapshot);
            // The resized header comes from the hash sent by the client, so it can differ from the
            // selected headers.
            NodeSelection resizeHeader = snapshot.FindNode(NodeAddressHash.Parse(resizeHeaderHash));

            var resizingProperty = widthResize ? StyleProperty.Width : StyleProperty.Height;
            if (resizeHeader.IsColumnNode)
            {
                if (resizingProperty == StyleProperty.Height)
                {
                    // Column header height is a single table-wide master value. A size of 0 or
                    // less clears the value.
                    ResourceInstance.PivotTableAppearance.MasterCellHeight = newSize > 0 
                        ? newSize.ToPlainString() + "px"
                        : null;
                }
                else
                {
                    IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> selectedColumnHeaders = HeadersToResize(resizeHeader, selections);

                    foreach (NTreeNode<PartialTupleTreeNodeInfo> headerNode in selectedColumnHeaders)
                    {
                        // resizeHeader.IsRowNode is false in this column branch, so each node's
                        // own address is used.
                        NodeAddress address = GetNodeAddressForFormatting(headerNode, resizeHeader.IsRowNode);
                        SetLengthStyle(ResourceInstance.PivotTableAppearance.HeaderStyles, address, resizingProperty, newSize);
                        if (headerNode.IsRowOrColumn())
                        {
                            var cellAddress = new CellAddress(address.Tuple);
                            SetLengthStyle(ResourceInstance.PivotTableAppearance.RowAndColumnStyles, cellAddress, resizingProperty, newSize);
                        }
                    }
                }
            }
            else
            {
                if (resizeHeader.IsHierarchyHeaderNode)
                {
                    SetLengthStyle(
                        ResourceInstance.PivotTableAppearance.HierarchyHeaderStyles,
                        CubeDefinitionFactory.GetCubeDef(ResourceInstance.Connection).GetHierarchy(resizeHeader.NodeMember.Hierarchy),
                        resizingProperty, newSize);
                }
                else
                {
                    IEnumerable<NodeAddress> selectedRowHeaders = HeadersToResize(resizeHeader, selections)
                        .Select(headerNode => GetNodeAddressForFormatting(headerNode, resizeHeader.IsRowNode));
                    foreach (NodeAddress address in selectedRowHeaders)
                    {
                        SetLengthStyle(ResourceInstance.PivotTableAppearance.HeaderStyles, address, resizingProperty, newSize);
                    }
                }
            }
        }

        /// <summary>
        /// A positive size stores a pixel value, so 120 becomes "120px". Zero or less removes the
        /// property from an existing dictionary and leaves a missing dictionary missing.
        /// </summary>
        private static void SetLengthStyle<TKey>(
            SimpleLockedDictionary<TKey, SerializableDictionary<StyleProperty, string>> styleDictionary,
            TKey address, StyleProperty headerLength, int newSize)
        {
            if (newSize > 0)
            {
                styleDictionary.GetOrAdd(address, _ => new SerializableDictionary<StyleProperty, string>())
                    [headerLength] = newSize.ToPlainString() + "px";
            }
            else // 0 means: Reset style
            {
                if (styleDictionary.GetOrDefault(address) != null)
                {
                    styleDictionary[address].Remove(headerLength);
                }
            }
        }

        /// <summary>
        /// Three cases. When a whole category of headers is selected, every header at the resized
        /// header's level is resized. When the resized header is part of the selection, all
        /// selected headers in its tree are resized. Otherwise only the resized header is.
        /// </summary>
        private IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> HeadersToResize(NodeSelection resizeHeader, IDataSelections selections)
        {
            NTreeNode<PartialTupleTreeNodeInfo> resizeHeaderNode = FindNode(resizeHeader);

            if (AllHeadersOfSameTypeSelected(resizeHeader, selections))
            {
                return AllHeadersAtSameLevel(resizeHeader, resizeHeaderNode);
            }
            // If the resized header is also selected, apply formatting to all the selected headers
            if (ResizedHeaderIsSelected(resizeHeader, selections))
            {
                return NodesFromSameTree(resizeHeader, selections);
            }
            // Else only apply formatting to the resized header
            return resizeHeaderNode.ToEnumerable();
        }

        private static bool AllHeadersOfSameTypeSelected(NodeSelection resizeHeader, IDataSelections selections)
        {
            NewSelectionMode selectionMode = resizeHeader.SwitchOnTree(
                NewSelectionMode.AllRowHeaders,
                NewSelectionMode.AllColumnHeaders,
                NewSelectionMode.AllRowHeaders);
            // True for any non-freeform mode other than the one chosen for this header's tree by
            // SwitchOnTree.
            return selections.Mode != NewSelectionMode.Freeform && selections.Mode != selectionMode;
        }

        /// <summary>
        /// For each visible node of the chosen collection, walks up to the ancestor at the resized
        /// header's level. The sequence holds the node, then its parent, then its grandparent, and
        /// so on, and is indexed by the level difference. For example, a level 3 node with a level
        /// 1 header takes index 2, the grandparent. Distinct then collapses siblings that share
        /// that ancestor.
        /// </summary>
        private IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> AllHeadersAtSameLevel(
            NodeSelection resizeHeader, NTreeNode<PartialTupleTreeNodeInfo> resizeHeaderNode)
        {
            return resizeHeader.SwitchOnTree(
                ExistingSnapshot.VisibleColumnNodes,
                ExistingSnapshot.VisibleRowNodes,
                ExistingSnapshot.RowHierarchies)
                .Select(n => n
                    .ToEnumerable().Concat(n.Parents())
                    .ElementAt(n.Level - resizeHeaderNode.Level)).Distinct();
        }

        /// <summary>
        /// Takes the selected headers and nodes in the resized header's tree and resolves each one
        /// to its snapshot node.
        /// </summary>
        private IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> NodesFromSameTree(
            NodeSelection resizeHeader, IDataSelections clientSelections)
        {
            return clientSelections.Headers
                .Concat(clientSelections.Nodes)
                .Where(h => h.Tree == resizeHeader.Tree)
                .Select(FindNode);
        }

        /// <summary>
        /// Snapshot, context selections, view mode, options, resource and print mode are gathered
        /// here, so the context-menu provider can decide which items to offer.
        /// </summary>
        private PivotTableSelectionContext CreatePivotTableSelectionContext()
        {
            return new PivotTableSelectionContext(ExistingSnapshot, ViewState.ContextSelections,
                DesiredViewMode, PivotTableOptions, ResourceInstance, IsInPrintDesignMode);
        }

        private static bool ResizedHeaderIsSelected(NodeSelection resizeHeader, IDataSelections selections)
        {
            return selections.HeaderAddresses.Contains(resizeHeader.Address) ||
                   selections.NodeAddresses.Contains(resizeHeader.Address);
        }

        /// <summary>
        /// For row nodes, the formatting key is rebuilt with isAggregate set to true, so row
        /// headers are stored under their aggregate address. Column nodes use their own address.
        /// </summary>
        private static NodeAddress GetNodeAddressForFormatting(
            NTreeNode<PartialTupleTreeNodeInfo> node, bool isRowNode)
        {
            return isRowNode
                ? new NodeAddress(node.NodeValue.Address.Tuple, isAggregate: true)
                : node.NodeValue.Address;
        }

        #region Indentation
        
        /// <summary>
        /// Changes indenting one step at a time for each selected row header, with a floor of minus
        /// the node's count of ascendant parents. With depth 2 and a stored "0", increase gives 1
        /// and decrease gives -1, and decreasing again from -2 stays at -2. A missing value counts
        /// as "0", and unresolved nodes use depth 0.
        /// </summary>
        private void ChangeHeaderIndenting(ClientSelections clientSelections, bool increase)
        {
            foreach (var rowHeaderSelection in clientSelections.ToDataSelections(ExistingSnapshot).Headers.Where(h => h.IsRowNode))
            {
                var styleProperties = ResourceInstance.PivotTableAppearance.HeaderStyles.GetOrAdd(
                    rowHeaderSelection.FormattingAddress, _ => new SerializableDictionary<StyleProperty, string>());
                var indentionString = styleProperties[StyleProperty.Indents] ?? "0";
                int indenting = int.Parse(indentionString, CultureInfo.InvariantCulture);
                var depth = ExistingSnapshot.FindNode(rowHeaderSelection)
                    ?.GetCountOfAscendantParents() ?? 0;
                // The inner Max first lifts any stored value below the floor up to the floor, then
                // the step is applied and the result is floored again.
                var newIndenting = Math.Max(Math.Max(indenting, -depth) + (increase ? 1 : -1), -depth);
                styleProperties[StyleProperty.Indents] = newIndenting.ToPlainString();
            }
        }
        
        #endregion Incenting

        #region Drill Down / Up
        /// <summary>
        /// Hierarchy headers return an empty ActionCollection. For other headers, all selections
        /// are cleared, and a header that resolves becomes the only freeform node selection. This
        /// makes a context-menu or details-pane drill act on the clicked header rather than on the
        /// earlier selection.
        /// </summary>
        internal ActionCollection DrillUpDownOnHeader(ClientHeader header, bool down)
        {
            if (header.IsHierarchyHeader)
            { // Nothing to do for a hierarchy header
                return new ActionCollection();
            }

            ClearAllSelections();
            NodeAddress clickedNodeAddress = FindHeaderAddress(header);
            if (clickedNodeAddress != null)
            { // If the call has come through a request for Context Menu or Details Pane the current selection should be overruled, 
                // and replaced with the selection context
                ViewState.Selections = new DataSelections(NewSelectionMode.Freeform, Enumerable.Empty<NodeSelection>(),
                                           new NodeSelection(clickedNodeAddress, header.IsColumnHeader ? SnapshotTree.Columns : SnapshotTree.Rows).ToEnumerable(),
                                           Enumerable.Empty<CellSelection>());
            }

            // If the header did not resolve, the drill runs on the selections left after
            // ClearAllSelections.
            return DrillUpDownOnSelection(down, ViewState.Selections);
        }
        #endregion Drill Down / Up

        #region Paging

        /// <summary>
        /// Builds the pager item, gives it the view provider's owner id, registers it, and returns
        /// it with the existing snapshot's size warning, or null when there is no snapshot.
        /// </summary>
        internal PagerResponse GetPagerResponse()
        {
            Pager pager = PivotTableOptionProvider.GetPagerItem(this);
            pager.OwnerId = PivotTableViewOptionProvider.OwnerClientId;
            PivotTableViewOptionProvider.Update(pager);

            return new PagerResponse {Pager = pager, Message = ExistingSnapshot?.SizeWarning};
        }

        public void PreviousPage()
        {
            // Moves by one page relative to the current page. PageUp and PageDown use the
            // manager's row stepping instead.
            PageManager.AdjustPage(-1);
        }

        public void NextPage()
        {
            PageManager.AdjustPage(1);
        }

        public void PageUp()
        {
            PageManager.GoToPreviousRow();
        }

        public void PageDown()
        {
            PageManager.GoToNextRow();
        }

        private void GoToPage(int newPage)
        {
            PageManager.GoToPage(newPage);
        }

        /// <summary>
        /// Applies CellSetSnapshotFormatter.Format to every snapshot in the repository, so changes
        /// to renames or suppressed expansions show in each cached view.
        /// </summary>
        private void UpdateSnapshotFormatting()
        {
            // Just in case the analysis could continue somehow reset the node states before the formatting is set.
            ViewState.SnapshotRepository.ExecuteOnAll(CellSetSnapshotFormatter.Format);
        }

        /// <summary>
        /// FindHeaderNode, FindHeaderAddress and FindCellAddressForAnnotation dereference
        /// ExistingSnapshot directly, while FindNode returns null when no snapshot exists.
        /// </summary>
        private NTreeNode<PartialTupleTreeNodeInfo> FindHeaderNode(ClientHeader header)
        {
            return ExistingSnapshot.FindHeaderNode(header);
        }

        private NTreeNode<PartialTupleTreeNodeInfo> FindNode(NodeSelection nodeSelection)
        {
            return ExistingSnapshot?.FindNode(nodeSelection);
        }

        private NodeAddress FindHeaderAddress(ClientHeader header)
        {
            return ExistingSnapshot.FindHeaderAddress(header);
        }

        private CellAddress FindCellAddressForAnnotation(ClientCell cell)
        {
            return ExistingSnapshot.FindCellAddressForAnnotationOrInlineKpi(cell);
        }
        /// <summary>
        /// The event's item must be a Pager. Its CurrentPage becomes the page to show.
        /// </summary>
        internal void PageChanged(object sender, OptionItemEventArgs pager)
        {
            GoToPage(((Pager) pager.Item).CurrentPage);
        }
        #endregion

        /// <summary>
        /// Sets ShowHiddenMembers from the checked state of the option item.
        /// </summary>
        internal void SetShowHiddenMembers(object sender, OptionItemEventArgs showHiddenMembers)
        {
            ShowHiddenMembers = showHiddenMembers.Item.Checked;
        }

        internal void SetEnableLinkAttributes(object sender, OptionItemEventArgs args)
        {
            // The checkbox means "enable", so its checked state is inverted before being stored.
            ResourceInstance.PivotTableAppearance.DisableLinkAttributes = !args.Item.Checked;
        }

        internal void RemoveSorting(object sender, OptionItemEventArgs args)
        {
            ResourceInstance.RemoveSorting();
        }

        internal void CleanViewQuery(object sender, OptionItemEventArgs args)
        {
            ResourceInstance.CleanViewQuery();
        }

        /// <summary>
        /// Holds a lock on the Positioning collection while every axis tree loses its ordering
        /// flags, then removes sorting outside the lock.
        /// </summary>
        internal void RemoveOrdering(object sender, OptionItemEventArgs args)
        {
            lock (ResourceInstance.Positioning)
            {
                ResourceInstance.Positioning.ForEach(ClearAxisOrdering);
            }
            ResourceInstance.RemoveSorting();
        }

        private static void ClearAxisOrdering(NTree<PartialTupleTreeNodeInfo> axis)
        {
            // Skip(1) leaves out the root, which comes first in preorder. Blank nodes keep their
            // ordering flag.
            axis.Root.PreOrder().Skip(1)
                .Where(n => !n.IsBlank())
                .ForEach(SetUnordered);
        }

        private static void SetUnordered(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            node.NodeValue.IsOrdered = false;
        }

        /// <summary>
        /// Sets BreakHierarchy from the checked state of the option item.
        /// </summary>
        internal void ToggleBreakHierarchy(object sender, OptionItemEventArgs breakHierarchy)
        {
            ResourceInstance.BreakHierarchy = breakHierarchy.Item.Checked;
        }

        /// <summary>
        /// The spin edit's integer sets the number of columns per page. SetPageRows sets rows the
        /// same way.
        /// </summary>
        internal void SetPageColumns(object sender, OptionItemEventArgs args)
        {
            ResourceInstance.PivotTableAppearance.HorizontalPageSize = ((SpinEdit) args.Item).IntValue;
        }

        internal void SetPageRows(object sender, OptionItemEventArgs args)
        {
            ResourceInstance.PivotTableAppearance.VerticalPageSize = ((SpinEdit) args.Item).IntValue;
        }

        /// <summary>
        /// These handlers expect CellFormattingEventArgs and cast the args to read the client
        /// selections that go with the ribbon change.
        /// </summary>
        internal void SetNumericFormat(object sender, OptionItemEventArgs args)
        {
            SetNumberFormatting(((CellFormattingEventArgs) args).ClientSelections, args.Item.Value);
        }

        internal void SetCurrencyFormat(object sender, OptionItemEventArgs args)
        {
            SetCurrencySymbol(((CellFormattingEventArgs) args).ClientSelections, args.Item.Value);
        }

        internal void SetDisplayUnits(object sender, OptionItemEventArgs args)
        {
            SetDisplayUnits(((CellFormattingEventArgs) args).ClientSelections, args.Item.Value);
        }

        internal void SetNumberDecimalsFormat(object sender, OptionItemEventArgs args)
        {
            SetNumberDecimals(((CellFormattingEventArgs) args).ClientSelections, ((SpinEdit) args.Item).IntValue);
        }

        internal void SetRedNegatives(object sender, OptionItemEventArgs args)
        {
            SetRedNegatives(((CellFormattingEventArgs) args).ClientSelections, args.Item.Checked);
        }

        internal void SetMemberLevelGradient(object sender, OptionItemEventArgs args)
        {
            // bool.ToString stores the flag as "True" or "False".
            ResourceInstance.ResourceTheme[ThemeComponents.Portal.PivotTable.Formatting.MemberLevelGradient] = args.Item.Checked.ToString();
        }

        internal void IncreaseHeaderIndenting(object sender, OptionItemEventArgs args)
        {
            ChangeHeaderIndenting(((CellFormattingEventArgs)args).ClientSelections, true);
        }

        internal void DecreaseHeaderIndenting(object sender, OptionItemEventArgs args)
        {
            ChangeHeaderIndenting(((CellFormattingEventArgs)args).ClientSelections, false);
        }
        internal void ClearFormatting(object sender, OptionItemEventArgs args)
        {
            ClearCellFormatting(((CellFormattingEventArgs)args).ClientSelections);
        }

        /// <summary>
        /// Asks the inline resource evaluator for the resource part identified by the GUID at the
        /// given cell, using the existing snapshot.
        /// </summary>
        internal InlineResourceResponse GetInlineResource(ClientCell cell, Guid resourcePartGuid)
        {
            return _inlineResourceEvaluator.GetInlineResource(cell, resourcePartGuid, ExistingSnapshot);
        }

        /// <summary>
        /// Subtotal handlers act on the hierarchy of the single context header's member.
        /// </summary>
        internal void ToggleHierarchySubtotals(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(
                header => ResourceInstance.ToggleSubtotalsOnHierarchy(header.NodeMember.Hierarchy));
        }

        internal void ExpandHierarchySubTotals(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(
                header => ResourceInstance.ExpandAllSubtotalsOnHierarchy(header.NodeMember.Hierarchy));
        }

        internal void CollapseHierarchySubTotals(object sender, OptionItemEventArgs args)
        {
            ApplyToContextHeaderNode(
                header => ResourceInstance.CollapseAllSubtotalsOnHierarchy(header.NodeMember.Hierarchy));
        }

        /// <summary>
        /// Checks whether the current user may design resources in this organization, and lets the
        /// option provider build pivot table context items with that permission. Owner ids are set
        /// on those items, the base controller's items are added, and everything is ordered by
        /// SortOrder. OrderBy is stable, so items with equal SortOrder keep pivot-table-first
        /// order.
        /// </summary>
        internal override List<PelvazoOptionItemBase> GetContextMenuItems()
        {
            bool canDesignResources = SecurityService.CanPerform(ResourceInstance.Organization, ResourceDesignPermissionAction.NotASecurableAction,
                                                                 User.CurrentUser);
            List<PelvazoOptionItemBase> pivotTableContextItems =
                PivotTableOptionProvider.GetContextItems(CreatePivotTableSelectionContext(), canDesignResources).ToList();
            PivotTableViewOptionProvider.SetClientOwnerIdRecursive(pivotTableContextItems);

            List<PelvazoOptionItemBase> baseContextItems = base.GetContextMenuItems();

            return pivotTableContextItems.Concat(baseContextItems).OrderBy(item => item.SortOrder).ToList();
        }

        private ILock GetLockToStopSlicerQueryExecutingAtTheSameTime()
        {
            // The lock is the mutex of a slicer controller built for the slicers' state pocket, so
            // this controller and the slicer controller wait on the same mutex. The wait is
            // limited to ConnectionTimeout seconds.
            return new SimpleSlicerController(SlicersStatePocket.StatePocketKey).ControllerMutex.Lock(TimeSpan.FromSeconds(ConnectionTimeout));
        }

        private int ConnectionTimeout
        {
            get
            {
                // Takes the larger of the server connection timeout and the default lock timeout,
                // in whole seconds. For example, 30 and 60 give 60.
                return Math.Max(ResourceInstance.ServerConnection.Timeout,
                    (int) TimedLock.DefaultLockTimeout.TotalSeconds);
            }
        }

        /// <summary>
        /// The lock should include any Analysis work where either a potential snapshot is removed from cache or updated.
        /// This means:
        /// Anything which updates the cache
        /// Anything which accesses information in the cache, which might be updated by another method while the former method is busy 
        /// accessing the cache and updates it.
        /// An example is rendering the formatting before rendering the pivot table, as both render methods access the cache.
        /// </summary>
        public ILock CreateTimedLock()
        {
            // Set the lock interval so even a trying to cancel the analysis should return with a Deadlock exception if the current method can't get the lock
            // this way trying to cancel the analysis can't deadlock.
            return ControllerMutex.Lock(TimeSpan.FromSeconds(ConnectionTimeout));
        }

        public void ClearSnapshot()
        {
            // Clears both the paging cache and the full snapshot cache.
            ViewState.PagingSnapshotCache.ClearSnapshot();
            ViewState.FullSnapshotCache.ClearSnapshot();
        }
    }
}
