/*
 * Builds the context-menu entries for a query placeholder tab from the QueryPlaceholderTabContext
 * passed in. The context's Kind picks the entry set: options for existing query parts on a tab, a
 * paste entry on a placeholder, or a copy entry after a right-click drag. Each entry is made
 * through ContextMenuItemBuilder.BuildOptionItem with a handler type, label, tooltip, value, icon
 * and sort order. Several entries appear only when the matching PortalSwitch flag is enabled.
 * Template entries from TemplateOptionBuilder follow the Kind-specific entries, split from them by
 * a separator, and the stored context is the only state the builder keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls.Menus;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Models.DimensionTree;
using GarmeFen.Portal.OptionItemTypes.DesignPlaceholderContextMenu;
using GarmeFen.Resources.Kpis;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using Pelvazo.Olap.Query.ResourceExtraction;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;
using GarmeFen.Portal.OptionItemTypes.Folder;


namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus
{
    internal class QueryPlaceholderTabContextItemBuilder
    {
        /// <summary>
        /// Supplies Kind, the inner and tab query parts, the cube definition, the clipboard
        /// operation and the CanUnwrap/CanExtract checks that decide which entries appear.
        /// </summary>
        private QueryPlaceholderTabContext _context;


        public QueryPlaceholderTabContextItemBuilder(QueryPlaceholderTabContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Order comes from sort numbers: Kind-specific entries use 101 and up, the separator uses
        /// 199, and template entries are built with 200 handed to TemplateOptionBuilder.GetItems.
        /// </summary>
        public virtual IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            List<PelvazoOptionItemBase> items, templateItems;
            IEnumerable<PelvazoOptionItemBase> options;
            switch (_context.Kind)
            {
                case ContextKind.Tab:
                    options = ExistingQueryPartOptions();
                    break;

                case ContextKind.Placeholder:
                    options = PlaceholderOptions();
                    break;

                case ContextKind.RightClickDrag:
                    options = RightClickDragOptions();
                    break;

                default:
                    // Any Kind other than Tab, Placeholder or RightClickDrag is rejected here,
                    // before any template entries are built.
                    throw new ArgumentOutOfRangeException("Kind", (object)_context.Kind, (string)null);
            }
            // Both sequences are turned into lists so the lazy iterators run once and Any can be
            // tested without enumerating them again.
            items = options.ToList<PelvazoOptionItemBase>();
            templateItems = new TemplateOptionBuilder(_context).GetItems(200).ToList<PelvazoOptionItemBase>();
            // The separator is added only when both lists have entries; for example, a placeholder
            // with no clipboard operation and two template entries returns just those two entries
            // with no separator.
            if (!items.Any<PelvazoOptionItemBase>() || !templateItems.Any<PelvazoOptionItemBase>())
            {
                return items.Concat<PelvazoOptionItemBase>(templateItems);
            }
            return items.Append<PelvazoOptionItemBase>(new Separator
            {

                SortOrder = 199
            }).Concat<PelvazoOptionItemBase>(templateItems);
        }

        /// <summary>
        /// Sort orders 101 to 110 keep these entries in a fixed order; Remove is always added,
        /// while find-in-tree and rename need a non-null queryPart.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> ExistingQueryPartOptions()
        {
            List<PelvazoOptionItemBase> items = new List<PelvazoOptionItemBase>();
            IQueryPart queryPart = _context.InnerQueryParts.SingleOrDefaultIfMore<IQueryPart>();
            items.Add(RemoveOption(101));
            if (PortalSwitch.NavigateToDimensionTreeFromQueryPart.Enabled)
            {
                // The converter result is checked for null, so a part with no matching tree node
                // gets no find entry.
                IDimensionTreeNodeSpecifier dimensionTreeNodeSpecifier = queryPart != null ? QueryPartToNodeSpecifierConverter.GetDimensionTreeNodeSpecifier(queryPart, _context.CubeDefinition) : null;
                if (dimensionTreeNodeSpecifier != null)
                {
                    items.Add(FindInDimensionTreeOption(dimensionTreeNodeSpecifier, 102));
                }
            }
            if (queryPart != null && queryPart.IsRenamable)
            {
                items.Add(RenameOption(103));
            }
            // Copy needs the copy switch and, unless copying several parts is also switched on,
            // exactly one inner part.
            if (PortalSwitch.CopyQueryParts.Enabled && (PortalSwitch.CopyMultipleQueryParts.Enabled || _context.InnerQueryParts.IsSingular<IQueryPart>()))
            {
                items.Add(CopyOption(104));
            }
            if (_context.CanUnwrap(queryPart))
            {
                // The cast through object compiles for any IQueryPart but throws at runtime if the
                // part is not a TypedTemplateInstance.
                items.Add(UnwrapOption((TypedTemplateInstance)(object)queryPart, 105));
            }
            ReferenceQueryPart referenceQueryPart;
            if (PortalSwitch.DereferenceQueryParts.Enabled)
            {
                referenceQueryPart = QueryPart.GetReferenceTemplateReferencePart(queryPart);
                if (referenceQueryPart != null)
                {
                    items.Add(DereferenceOption(queryPart, referenceQueryPart, 106));
                }
            }
            IResourceReferenceQueryPart resourceReferenceQueryPart = queryPart as IResourceReferenceQueryPart;
            if (resourceReferenceQueryPart != null)
            {
                // One open entry per usable reference, numbered from 107; two references get 107
                // and 108.
                items.AddRange(ResourceReferenceQueryPartOptions(resourceReferenceQueryPart, 107));
            }
            if (_context.CanExtractCalculatedMember())
            {
                // Extraction passes all of the tab's query parts, not only the inner parts the
                // menu was opened on.
                items.Add(ExtractToCalculatedMemberOption(_context.TabQueryParts, 108));
            }
            if (_context.CanExtractNamedSet())
            {
                items.Add(ExtractToNamedSetOption(_context.TabQueryParts, 109));
            }
            // Adds at most one entry, the KPI display folder, at sort order 110.
            items.AddRange(GetResourcePartItems(_context.InnerQueryParts, 110));
            return items;
        }

        

        /// <summary>
        /// References that are not usable, or whose readable resource is an ExpressionTemplate, are
        /// filtered out before numbering, so the sort orders stay consecutive.
        /// </summary>
        private static IEnumerable<PelvazoOptionItemBase> ResourceReferenceQueryPartOptions(IResourceReferenceQueryPart innerQueryPart, int sortOrder)
        {
            return innerQueryPart.ResourceReferences.Where(r => r.IsUsable && !(r.ResourceForRead is ExpressionTemplate))
                   .Select((reference, i) => OpenResourceOption(reference, sortOrder + i));
        }

        private static PelvazoOptionItem OpenResourceOption(IResourceReference resourceReference, int sortOrder)
        {
            // canOpen sets both the tooltip and the final flag passed to BuildOptionItem, where
            // the other entries in this builder pass true; the label names the resource either
            // way.
            bool canOpen = SecurityService.CanOpen(resourceReference.ResourceProperties, User.CurrentUser);
            // The icon path is looked up by the reference's resource type name, using properties
            // read through InsecureResourceService by Id.
            ContentPath store = ResourceViewIndex.Static[resourceReference.ResourceTypeName].IconPath(InsecureResourceService.Static.GetResourceProperties(resourceReference.Id));
            string label = ControlText.Label_OpenResource.FormatWith(resourceReference.Name?.Value);
            string tooltip = (canOpen ? label : ControlText.Tooltip_UserCannotOpenResource.FormatWith(resourceReference.Name?.Value));
            // The resource Id as a string is the entry's value.
            return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(Open), label, sortOrder, tooltip, resourceReference.Id.ToString(), null, store, canOpen);
        }

        /// <summary>
        /// Label and tooltip share the same Remove text.
        /// </summary>
        public static PelvazoOptionItem RemoveOption(int sortOrder) => ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(Remove), TemplateInstanceEditorText.Label_Remove, sortOrder, TemplateInstanceEditorText.Label_Remove, null, null, PortalContent.Pages_Images_Bin_svg, true);

        /// <summary>
        /// The node specifier is serialized with PelvazoToJson and carried as the entry's value.
        /// </summary>
        private static PelvazoOptionItem FindInDimensionTreeOption(IDimensionTreeNodeSpecifier nodeSpecifier, int sortOrder) => ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(FindInDimensionTree), TemplateInstanceEditorText.MenuItem_FindInDimensionTree, sortOrder, TemplateInstanceEditorText.MenuItem_FindInDimensionTree, nodeSpecifier.PelvazoToJson(), null, PortalContent.Images_ShowInTree_svg, true);

        private static PelvazoOptionItem RenameOption(int sortOrder) => ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(Rename), TemplateInstanceEditorText.MenuItem_Rename, sortOrder, TemplateInstanceEditorText.MenuItem_Rename, null, null, PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Edit_svg, true);

        private static PelvazoOptionItem UnwrapOption(TypedTemplateInstance typedTemplateInstance, int sortOrder)
        {
            // The label names the part's default field through DefaultFieldName.Value.
            string text = TemplateInstanceEditorText.MenuItem_Unwrap.FormatWith(typedTemplateInstance.DefaultFieldName.Value);
            return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(Unwrap), text, sortOrder, text, null, null, PortalContent.Controls_UserControls_Images_Unwrap_svg, true);
        }

        private static PelvazoOptionItemBase DereferenceOption(IQueryPart referenceTemplateInstance, ReferenceQueryPart reference, int sortOrder)
        {
            // Only ReferenceSet and ReferenceMember are handled; any other reference type throws
            // InvalidOperationException instead of producing an entry.
            string deleteableTypeName;
            if (reference is ReferenceSet)
            {
                deleteableTypeName = TemplateInstanceEditorText.DeletedTitle_Set;
            }
            else
            {
                if (!(reference is ReferenceMember))
                {
                    throw new InvalidOperationException("Unexpected reference type for dereferencing: " + reference.GetType().Name);
                }
                deleteableTypeName = TemplateInstanceEditorText.DeletedTitle_Member;
            }
            string deleteableTypeName2 = deleteableTypeName;
            string s = string.Format(TemplateInstanceEditorText.MenuItem_Dereference, deleteableTypeName2);
            // The tooltip combines the part's caption with the set or member word chosen above.
            string s2 = string.Format(TemplateInstanceEditorText.ToolTip_Dereference, referenceTemplateInstance.Caption, deleteableTypeName2);
            return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(Dereference), s, sortOrder, s2, null, null, PortalContent.Controls_UserControls_Images_Copy_svg, true);
        }

        /// <summary>
        /// Iterator method, so the KPI test runs only when the result is enumerated, here by
        /// AddRange.
        /// </summary>
        private static IEnumerable<PelvazoOptionItemBase> GetResourcePartItems(IEnumerable<IQueryPart> innerQueryParts, int sortOrder)
        {
            // Since All is true for an empty sequence, an empty set of inner parts also yields the
            // folder, with all three children checked.
            if (AreAllKpiResourceParts(innerQueryParts))
            {
                PelvazoOptionItemBase pelvazoOptionItemBase = KpiDisplayFolder(sortOrder);
                // Listed once so the three Checked tests below read the same parts without
                // repeating the cast.
                IEnumerable<ResourcePart> resourceParts = innerQueryParts.Cast<ResourcePart>().ToList();
                pelvazoOptionItemBase.Items.Add(GaugeOption(resourceParts));
                pelvazoOptionItemBase.Items.Add(StatusIconOption(resourceParts));
                pelvazoOptionItemBase.Items.Add(TrendOption(resourceParts));
                yield return pelvazoOptionItemBase;
            }
        }

        private static bool AreAllKpiResourceParts(IEnumerable<IQueryPart> queryParts)
        {
            // Each part must be a ResourcePart whose reference type name equals Kpi.KpiTypeName;
            // the Cast in GetResourcePartItems follows this test.
            return queryParts.All((IQueryPart qp) => qp.IfIs((ResourcePart rp) => rp.ResourceReference.ResourceTypeName == Kpi.KpiTypeName));
        }

        private static PelvazoOptionItemBase ExtractToCalculatedMemberOption(IEnumerable<IQueryPart> tabQueryParts, int sortOrder)
        {
            int sortOrder2 = sortOrder;
            // The value carries the resource type and the tab parts' Guids, built by
            // BuildExtractToResourceValue.
            return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(ExtractCalculatedMember), TemplateInstanceEditorText.Label_ExtractCalculatedMember, sortOrder2, TemplateInstanceEditorText.Label_ExtractCalculatedMember, BuildExtractToResourceValue(ExtractionResourceType.CalculatedMember, tabQueryParts), null, PortalContent.Controls_TreeViews_DimensionTrees_Images_PelvazoCalculatedMember_svg, true);
        }

        private static PelvazoOptionItemBase ExtractToNamedSetOption(IEnumerable<IQueryPart> tabQueryParts, int sortOrder)
        {
            int sortOrder2 = sortOrder;
            return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(ExtractNamedSet), TemplateInstanceEditorText.Label_ExtractNamedSet, sortOrder2, TemplateInstanceEditorText.Label_ExtractNamedSet, BuildExtractToResourceValue(ExtractionResourceType.NamedSet, tabQueryParts), null, PortalContent.Controls_TreeViews_DimensionTrees_Images_PelvazoNamedSet_svg, true);
        }

        /// <summary>
        /// Gives the enum name, a bar, then the Guids joined by commas, e.g. NamedSet|g1,g2 for two
        /// parts; with no parts it is just NamedSet|.
        /// </summary>
        private static string BuildExtractToResourceValue(ExtractionResourceType resourceType, IEnumerable<IQueryPart> queryParts)
        {
            return resourceType.ToString() + "|" + string.Join(",", from qp in queryParts
                                                                    select qp.Guid);
        }

        /// <summary>
        /// The folder has no handler of its own (None); clicking it opens its child entries, which
        /// use Client.
        /// </summary>
        private static PelvazoOptionItemBase KpiDisplayFolder(int sortOrder) => ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.None, typeof(InlineResourceDisplayType), KpiText.Label_InlineKpiDisplay, sortOrder, KpiText.Label_InlineKpiDisplay, null, null, PortalContent.Images_Sprited_kpi_svg, true);

        /// <summary>
        /// The display name is passed as both the value and the next string argument; the entry is
        /// checked only when every part already shows a gauge, so mixed display types leave all
        /// three children unchecked.
        /// </summary>
        private static PelvazoOptionItemBase GaugeOption(IEnumerable<ResourcePart> resourceParts)
        {
            PelvazoOptionItem item = ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(InlineResourceDisplayType), KpiText.Label_InlineKpiGauge, 1, KpiText.Label_InlineKpiGauge, InlineResourceDisplay.Gauge.ToString(), InlineResourceDisplay.Gauge.ToString(), null, true);
            item.Checked = resourceParts.All((ResourcePart rp) => rp.DisplayType == InlineResourceDisplay.Gauge);
            return item;
        }

        /// <summary>
        /// Same pattern as GaugeOption, for the status icon display.
        /// </summary>
        private static PelvazoOptionItemBase StatusIconOption(IEnumerable<ResourcePart> resourceParts)
        {
            PelvazoOptionItem item = ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(InlineResourceDisplayType), KpiText.Label_InlineKpiStatusIcon, 1, KpiText.Label_InlineKpiStatusIcon, InlineResourceDisplay.StatusIcon.ToString(), InlineResourceDisplay.StatusIcon.ToString(), null, true);
            item.Checked = resourceParts.All((ResourcePart rp) => rp.DisplayType == InlineResourceDisplay.StatusIcon);
            return item;
        }

        /// <summary>
        /// Same pattern again, for the trend display; all three children share sort order 1 inside
        /// the folder.
        /// </summary>
        private static PelvazoOptionItemBase TrendOption(IEnumerable<ResourcePart> resourceParts)
        {
            PelvazoOptionItem item = ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(InlineResourceDisplayType), KpiText.Label_InlineKpiTrend, 1, KpiText.Label_InlineKpiTrend, InlineResourceDisplay.Trend.ToString(), InlineResourceDisplay.Trend.ToString(), null, true);
            item.Checked = resourceParts.All((ResourcePart rp) => rp.DisplayType == InlineResourceDisplay.Trend);
            return item;
        }

      

        private PelvazoOptionItemBase CopyOption(int sortOrder)
        {
            int sortOrder2 = sortOrder;
            // The tooltip names the single part's caption, or gives the count when several are
            // selected; Single is reached only after IsSingular is true.
            return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(Copy), TemplateInstanceEditorText.MenuItem_Copy, sortOrder2, _context.InnerQueryParts.IsSingular<IQueryPart>() ? TemplateInstanceEditorText.ToolTip_CopySingle.FormatLocal(_context.InnerQueryParts.Single().Caption) : TemplateInstanceEditorText.ToolTip_CopyMultiple.FormatLocal(_context.InnerQueryParts.Count()), null, null, PortalContent.Controls_UserControls_Images_Copy_svg, true);
        }



        private IEnumerable<PelvazoOptionItemBase> PlaceholderOptions()
        {
            // Paste is offered only while a clipboard operation exists; otherwise the placeholder
            // has no entries of its own.
            if (_context.ClipboardOperation != null)
            {
                yield return PasteOption(101);
            }
        }

        private IEnumerable<PelvazoOptionItemBase> RightClickDragOptions()
        {
            // Drag copy needs the copy switch and a reference-template reference part resolved
            // from the tab's query parts.
            if (PortalSwitch.CopyQueryParts.Enabled && QueryPart.GetReferenceTemplateReferencePart(_context.TabQueryParts.SingleOrDefaultIfMore<IQueryPart>()) != null)
            {
                yield return DragCopyQueryPartOption(101);
            }
        }

        

        private static PelvazoOptionItemBase DragCopyQueryPartOption(int sortOrder) => ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(DragCopy), TemplateInstanceEditorText.MenuItem_DragCopy, sortOrder, TemplateInstanceEditorText.ToolTip_DragCopy, null, null, PortalContent.Controls_UserControls_Images_Copy_svg, true);

        private PelvazoOptionItemBase PasteOption(int sortOrder)
        {
            int sortOrder2 = sortOrder;
            // Label and tooltip both switch on Count: exactly one copied part shows its caption,
            // any other count shows the number.
            return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(Paste), (_context.ClipboardOperation.Count == 1) ? TemplateInstanceEditorText.MenuItem_PasteSingle.FormatLocal(_context.ClipboardOperation.Caption) : TemplateInstanceEditorText.MenuItem_PasteMultiple.FormatLocal(_context.ClipboardOperation.Count), sortOrder2, (_context.ClipboardOperation.Count == 1) ? TemplateInstanceEditorText.ToolTip_PasteSingle.FormatLocal(_context.ClipboardOperation.Caption) : TemplateInstanceEditorText.ToolTip_PasteMultiple.FormatLocal(_context.ClipboardOperation.Count), null, null, PortalContent.Controls_UserControls_Images_Paste_svg, true);
        }

       

    }
}
