/*
 * Supplies the UI's scripted tooltips to the container as one shared object. Each tooltip pairs a
 * string key with a text collection built over one tooltip class's ResourceManager. As in
 * ModellerClientTextProvider, the class has no fields, and its only member is an iterator
 * property. Each enumeration therefore creates new TooltipInfo and wrapper objects, and callers
 * find a tooltip group by its key.
 */
namespace ObmeDor.UI.Localization
{
    using System.Collections.Generic;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core;
    using ObmeDor.CalculationTemplates;
    using ObmeDor.UI.Client.DataGatewayManagement;
    using ObmeDor.UI.Client.ModelResource.Collation;
    using ObmeDor.UI.Client.PipelineResource.Calculations;
    using ObmeDor.UI.Client.PipelineResource.Indexes;
    using ObmeDor.UI.Client.PipelineResource.TaskPane;
    using ObmeDor.UI.Client.RoleResource;
    using ObmeDor.UI.Localization.Tooltips;
    using Pelvazo.Web.Core.Tooltips;

    /// <summary>
    /// The shared instance is exposed as ITooltipProvider. It keeps no state, so serving every
    /// caller from it carries no per-caller data.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITooltipProvider) })]
    public class ModellerTooltipProvider : ITooltipProvider
    {
        // Yields 30 entries, each keyed by a different string literal. Give any new entry a key
        // not already used here, so that no two tooltip groups share one key.
        public IEnumerable<TooltipInfo> ScriptedTooltips
        {
            // Because this is an iterator, it runs on each enumeration. A failure while reading a
            // ResourceManager property appears only when enumeration reaches that entry, after the
            // earlier entries have been yielded.
            get
            {
                // Keys follow the "ObmeDor.Tooltips.<Area>" pattern. The area part does
                // not always match the resource class name, as with PipelineIncremental,
                // WarehouseRole and DataSourceOAuthStatus below. Callers depend on the key, not on
                // the class name.
                yield return new TooltipInfo("ObmeDor.Tooltips.DataSource", new ResourceManagerTextCollectionProvider(DataSourceTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Model", new ResourceManagerTextCollectionProvider(ModelTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.ModelProcess", new ResourceManagerTextCollectionProvider(ModelProcessTooltips.ResourceManager));
                // The same ModelServerTooltips class is also yielded as a plain text collection by
                // ModellerClientTextProvider, so these strings can be reached both through this
                // key and through that provider.
                yield return new TooltipInfo("ObmeDor.Tooltips.ModelServer", new ResourceManagerTextCollectionProvider(ModelServerTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Calendar", new ResourceManagerTextCollectionProvider(CalendarTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Connection", new ResourceManagerTextCollectionProvider(ConnectionTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Hierarchy", new ResourceManagerTextCollectionProvider(HierarchyTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Index", new ResourceManagerTextCollectionProvider(IndexTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Pipeline", new ResourceManagerTextCollectionProvider(PipelineTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.PipelineFilter", new ResourceManagerTextCollectionProvider(PipelineFilterTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.PipelineIncremental", new ResourceManagerTextCollectionProvider(PipelineIncrementalSettingsTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.PipelineTaskPane", new ResourceManagerTextCollectionProvider(PipelineTaskPaneTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Process", new ResourceManagerTextCollectionProvider(ProcessTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Relationship", new ResourceManagerTextCollectionProvider(RelationshipTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Wizard", new ResourceManagerTextCollectionProvider(WizardTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.ColumnTaskPane", new ResourceManagerTextCollectionProvider(ColumnTaskPaneTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Step", new ResourceManagerTextCollectionProvider(StepTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Solution", new ResourceManagerTextCollectionProvider(SolutionTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.CxMigration", new ResourceManagerTextCollectionProvider(CxMigrationTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.Role", new ResourceManagerTextCollectionProvider(RoleTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.ProcessScript", new ResourceManagerTextCollectionProvider(ProcessScriptTooltips.ResourceManager));
                // This is the only key without the ObmeDor.Tooltips. prefix, so any lookup must
                // use this Pelvazo-prefixed string exactly as written.
                yield return new TooltipInfo("Pelvazo.DataGatewayManagementTooltips", new ResourceManagerTextCollectionProvider(DataGatewayManagementTooltips.ResourceManager));
                // Collation is paired with ModelCollationTooltips, and PreviewPane below is paired
                // with PreviewTooltips. These are further cases where the key's area differs from
                // the class name.
                yield return new TooltipInfo("ObmeDor.Tooltips.Collation", new ResourceManagerTextCollectionProvider(ModelCollationTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.WarehouseRole", new ResourceManagerTextCollectionProvider(RoleWarehouseOptionsTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.DataSourcePreviewPane", new ResourceManagerTextCollectionProvider(DataSourcePreviewPaneTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.PipelinePreviewPane", new ResourceManagerTextCollectionProvider(PipelinePreviewPaneTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.PreviewPane", new ResourceManagerTextCollectionProvider(PreviewTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.TimeZoneConversionCalculation", new ResourceManagerTextCollectionProvider(TimeZoneConversionCalculationTooltips.ResourceManager));
                yield return new TooltipInfo("ObmeDor.Tooltips.CalculationTemplate", new ResourceManagerTextCollectionProvider(CalculationTemplateTooltips.ResourceManager));
                // This is the last entry. The matching OAuthStatusText collection is registered by
                // ModellerClientTextProvider, so OAuth status text and its tooltips come from two
                // separate providers.
                yield return new TooltipInfo("ObmeDor.Tooltips.DataSourceOAuthStatus", new ResourceManagerTextCollectionProvider(OAuthStatusTooltips.ResourceManager));
            }
        }
    }
}
