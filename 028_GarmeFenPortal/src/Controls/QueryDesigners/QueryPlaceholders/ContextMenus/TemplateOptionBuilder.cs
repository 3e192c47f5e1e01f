/*
 * Builds the template entries of a placeholder's context menu. Expression templates applicable in
 * the current context are filtered, grouped into a folder tree and turned into menu items.
 * Templates already applied come first, sorted by name and followed by a separator, then the root
 * folders and the root-level templates. GetItems then renumbers the top-level items from a
 * caller-supplied start and checks every item, at any depth, whose resource is among the applied
 * templates.
 */
using System.Linq;
using GarmeFen.Portal.ClientControls.Menus;
using GarmeFen.Portal.Controls.PropertyGrid;
using GarmeFen.Portal.Controls.TreeViews.DimensionTrees;
using Pelvazo.Collections;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus;

internal class TemplateOptionBuilder
{
    private readonly QueryPlaceholderTabContext _context;

    /// <summary>
    /// Default sort orders. Top-level items are renumbered by ApplyCurrentOrdering, so only items
    /// nested inside folders keep these values.
    /// </summary>
    private const int FolderSortOrder = 4;
    private const int FunctionSortOrder = 5;

    /// <summary>
    /// Template ids removed from the menu when the cube's storage engine is Tabular. On any other
    /// engine this set is ignored.
    /// </summary>
    private static readonly System.Collections.Generic.HashSet<System.Guid> TabularUnsupportedFunctionIds =
        new System.Collections.Generic.HashSet<System.Guid>
        {
            Pelvazo.Query.SystemResources.Exists,
            Pelvazo.Query.SystemResources.Contains,
            Pelvazo.Query.SystemResources.LinkMember,
            Pelvazo.Query.SystemResources.ReverseSet,
            Pelvazo.Query.SystemResources.NamesToSet,
            Pelvazo.Query.SystemResources.Exponent,
            Pelvazo.Query.SystemResources.Ceiling,
            Pelvazo.Query.SystemResources.Floor,
            Pelvazo.Query.SystemResources.Round,
            Pelvazo.Query.SystemResources.Truncate,
            Pelvazo.Query.SystemResources.IsUser,
            Pelvazo.Query.SystemResources.CurrentUserMember,
            Pelvazo.Query.SystemResources.AbsoluteValue,
            Pelvazo.Query.SystemResources.Ln,
            Pelvazo.Query.SystemResources.Log10,
            Pelvazo.Query.SystemResources.Power,
            Pelvazo.Query.SystemResources.GemoetricMean,
            Pelvazo.Query.SystemResources.ACos,
            Pelvazo.Query.SystemResources.ASin,
            Pelvazo.Query.SystemResources.ATan,
            Pelvazo.Query.SystemResources.ATan2,
            Pelvazo.Query.SystemResources.Cos,
            Pelvazo.Query.SystemResources.Sin,
            Pelvazo.Query.SystemResources.Tan,
            Pelvazo.Query.SystemResources.DegreesToRadians,
            Pelvazo.Query.SystemResources.RadiansToDegrees
        };

    public TemplateOptionBuilder(QueryPlaceholderTabContext context) => _context = context;

    /// <summary>
    /// Distinct means a template applied in several places yields one leading entry and one check.
    /// </summary>
    public System.Collections.Generic.IEnumerable<PelvazoOptionItemBase> GetItems(int initialSortOrder)
    {
        var applicableExpressionTemplates = _context.GetApplicableExpressionTemplates()
            .Where(ApplyPostQueryFilter);
        var appliedReferenceTemplates = _context.GetCommonAppliedReferenceTemplates().Distinct();
        // ToList fixes the item objects, so the sort orders and Checked flags set below land on
        // the same instances that are returned. A lazy Select would build fresh items on each
        // enumeration.
        var templateItems = BuildOptionsForTemplates(applicableExpressionTemplates, appliedReferenceTemplates).ToList();

        // For example, with initialSortOrder 10 and top-level items [A, separator, folder F], the
        // orders become 10, 11 and 12. Children of F are left alone.
        ApplyCurrentOrdering(templateItems, initialSortOrder);
        CheckAppliedReferenceTemplates(templateItems, appliedReferenceTemplates);

        return templateItems;
    }

    private bool ApplyPostQueryFilter(GarmeFen.Core.Resources.Resource resource)
    {
        // A template is kept only when both tests allow it.
        return !IsCurrentMemberInDrillthroughOverrideSet(resource) && ShouldShowForCube(resource);
    }

    private bool IsCurrentMemberInDrillthroughOverrideSet(GarmeFen.Core.Resources.Resource resource)
    {
        return _context.PlaceholderFieldType == Pelvazo.Query.QueryParts.FieldType.DrillthroughOverrideMembersValues &&
            resource.Id == Pelvazo.Query.SystemResources.CurrentMember;
    }

    private bool ShouldShowForCube(GarmeFen.Core.Resources.Resource resource)
    {
        // On a non-Tabular cube every template passes. On Tabular, a template passes only if its
        // id is absent from the set.
        return _context.CubeDefinition.StorageEngine != GarmeFen.Core.Resources.DataSources.StorageEngine.Tabular ||
            !TabularUnsupportedFunctionIds.Contains(resource.Id);
    }

    private static System.Collections.Generic.IEnumerable<PelvazoOptionItemBase> BuildOptionsForTemplates(
        System.Collections.Generic.IEnumerable<Pelvazo.Query.QueryParts.ExpressionTemplate> applicableExpressionTemplates,
        System.Collections.Generic.IEnumerable<Pelvazo.Query.QueryParts.ExpressionTemplate> appliedReferenceTemplates)
    {
        // When hierarchizing gives no root folder, the menu gets no template items at all.
        var rootFolder = TemplatesResourceHelper.HierarchizeMenu(applicableExpressionTemplates, true);

        if (rootFolder != null)
        {
            // these are currently applied templates ordered by name that need to appear first in this context menu
            System.Collections.Generic.IEnumerable<PelvazoOptionItemBase> referenceTemplates = appliedReferenceTemplates
                .OrderBy(resource => resource.Name.Value)
                .Select(resource => new TemplateContextMenuItem(resource))
                .ToList();

            // Folders keep the order of the ChildrenFolders dictionary, whereas templates below
            // are sorted by name.
            var folders = rootFolder.ChildrenFolders.Select(kv => CreateFolder(kv.Value));

            // these are the items that need to appear after any currently applied templates that appear at the
            // beginning of this list. Alphanumeric orderering will be applied immediately after this method
            // returns using the initialSortOrder of this placeholder's query query object.
            var templateItems = rootFolder.ChildrenTemplates
                .OrderBy(kv => kv.Value.Name.Value)
                .Select(kv => new TemplateContextMenuItem(kv.Value));

            // The separator is added only when at least one applied template exists. An applied
            // template that is also applicable appears both here and in the tree, and both copies
            // are checked.
            return referenceTemplates.Any()
                ? referenceTemplates.Append(new Separator()).Concat(folders).Concat(templateItems)
                : folders.Concat(templateItems);
        }

        return Enumerable.Empty<PelvazoOptionItemBase>();
    }

    private static void ApplyCurrentOrdering(System.Collections.Generic.IEnumerable<PelvazoOptionItemBase> items,
        int sortOrder)
    {
        // sortOrder is a local copy that rises by one per item, in enumeration order.
        items.ForEach(i => i.SortOrder = sortOrder++);
    }

    private static void CheckAppliedReferenceTemplates(
        System.Collections.Generic.IEnumerable<PelvazoOptionItemBase> templateItems,
        System.Collections.Generic.IEnumerable<GarmeFen.Core.Resources.Resource> appliedReferenceTemplates)
    {
        // The preorder walk reaches templates inside nested folders, not only the top level.
        templateItems
            .TreePreorder(m => m.Items)
            .OfType<TemplateContextMenuItem>()
            .Where(m => appliedReferenceTemplates.Contains(m.TemplateResource))
            .ForEach(m => m.Checked = true);
    }

    /// <summary>
    /// Builds folders recursively, putting subfolders (in dictionary order) before the folder's
    /// templates (sorted by name).
    /// </summary>
    private static PelvazoOptionItemBase CreateFolder(TemplateTreeFolderNode folderNode)
    {
        var folder = ContextMenuItemBuilder.BuildOptionItem(
            EventHandlerLocation.None,
            typeof(OptionItemTypes.DesignPlaceholderContextMenu.Folder),
            folderNode.Name.Value,
            FolderSortOrder,
            null,
            null,
            null,
            DimensionTreeImagePathProvider.FunctionFolderImagePath,
            true);

        folder.Items.AddRange(folderNode.ChildrenFolders.Select(f => CreateFolder(f.Value)));
        folder.Items.AddRange(folderNode.ChildrenTemplates.OrderBy(kv => kv.Value.Name.Value)
            .Select(kv => new TemplateContextMenuItem(kv.Value)));

        return folder;
    }

    /// <summary>
    /// Menu entry for one template resource. The overridden properties below return fixed or
    /// derived values and ignore assignments.
    /// </summary>
    private class TemplateContextMenuItem : PelvazoOptionItem
    {
        /// <summary>
        /// Excluded from JSON and script serialization. On the client the item is identified
        /// through Value and IdSuffix instead.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Web.Script.Serialization.ScriptIgnore]
        public GarmeFen.Core.Resources.Resource TemplateResource { get; }

        [Newtonsoft.Json.JsonIgnore]
        [System.Web.Script.Serialization.ScriptIgnore]
        private Pelvazo.Query.QueryParts.ExpressionTemplate ExpressionTemplate => TemplateResource as Pelvazo.Query.QueryParts.ExpressionTemplate;

        /// <summary>
        /// Used only by XML serialization, and leaves TemplateResource null.
        /// </summary>
        [Pelvazo.Attributes.ForXmlSerializationOnly]
        public TemplateContextMenuItem()
        {
        }

        public TemplateContextMenuItem(GarmeFen.Core.Resources.Resource templateResource) : base(EventHandlerLocation.Client)
        {
            TemplateResource = templateResource;
            Name = typeof(OptionItemTypes.DesignPlaceholderContextMenu.Template);
            Text = templateResource.Name.Value;
            Size = OptionItemSize.VerySmall;
            // Both Value and IdSuffix receive the resource id as a string.
            Value = IdSuffix = templateResource.Id.ToString();
            SortOrder = FunctionSortOrder;
            // Only expression templates get an image; other resources leave the path null.
            ImageContentPath = ExpressionTemplate?.Type.GetImagePath();
            // Items for these two ids are still built, ordered and possibly checked, just marked
            // hidden.
            Hidden = templateResource.Id == Pelvazo.Query.SystemResources.MappingCalculation
                     || templateResource.Id == Pelvazo.Query.SystemResources.MemberMapping;
        }

        public override string ToolTip
        {
            // Non-expression resources show their description; expression templates return a fixed
            // string.
            get => ExpressionTemplate == null
                ? TemplateResource.Description.Value
                : "getFunctionTooltip";
            set { }
        }

        /// <summary>
        /// Always reports the base client type name.
        /// </summary>
        public override string ClientType
        {
            get => "PelvazoOptionItem";
            set { }
        }

        /// <summary>
        /// The item always reports itself as enabled.
        /// </summary>
        public override bool Enabled
        {
            get => true;
            set { }
        }

        /// <summary>
        /// The item is always shown in the context menu.
        /// </summary>
        public override OptionDisplayTargets DisplayTargets
        {
            get => OptionDisplayTargets.ContextMenu;
            set { }
        }
    }
}
