/*
 * Produces the four property rows of a pipeline's database summary: physical name, materialization
 * mode, uniqueness enforcement and error mode. Build is an iterator, so the state is read and the
 * nodes are created only as the caller enumerates.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline;

[SingleInstance(As = new[] { typeof(IPipelineDatabaseOptionSummaryBuilder) })]
public class PipelineDatabaseOptionSummaryBuilder : IPipelineDatabaseOptionSummaryBuilder
{
    public IEnumerable<PropertyRowNode> Build(IPipelineState state)
    {
        // The label depends on where the database name comes from, but the shown value is always
        // name.Database.
        yield return new PropertyRowNode(ModellerText.Database_PhysicalName, DatabaseName(state.Name));
        // The node value is the enum member name, and the caption holds its localized friendly
        // name.
        yield return new PropertyRowNode(ModellerText.Database_PipelineMaterializationMode, new ValueNode(state.MaterializationMode.ToString())
                                                                        {
                                                                            Caption = GetMaterializationModeFriendlyName(state.MaterializationMode)
                                                                        });
        yield return new PropertyRowNode(PipelineText.ContextEditor_Database_EnforceUniqueness, new BooleanNode(state.EnforceUniqueness));
        yield return new PropertyRowNode(PipelineText.ContextEditor_ErrorConfigSectionHeading, new ValueNode(state.ErrorConfiguration.ErrorMode.GetLocalized()));
    }

    private static IEnumerable<ISummaryNode> DatabaseName(IPipelineName name)
    {
        // PipelineName labels a database name taken from the display name; Specified labels one
        // that was set explicitly.
        yield return new PropertyNode(name.ShouldUseDisplayForDatabase 
                                          ? PipelineText.PipelineName
                                          : ModellerText.Specified, new StringNode(name.Database));
    }

    // Maps each of the five known modes to its localized text. Any other value throws, and because
    // Build is lazy the exception surfaces while the second row is enumerated, after the first row
    // has already been yielded.
    private static string GetMaterializationModeFriendlyName(ObmeDor.Core.DomainModel.PipelineMaterializationMode mode)
    {
        return mode switch
                   {
                       ObmeDor.Core.DomainModel.PipelineMaterializationMode.Auto => MaterializationModeText.MaterializationMode_Auto,
                       ObmeDor.Core.DomainModel.PipelineMaterializationMode.View => MaterializationModeText.MaterializationMode_View,
                       ObmeDor.Core.DomainModel.PipelineMaterializationMode.Table => MaterializationModeText.MaterializationMode_Table,
                       ObmeDor.Core.DomainModel.PipelineMaterializationMode.OptimizedForReporting => MaterializationModeText.MaterializationMode_OptimizedForReporting,
                       ObmeDor.Core.DomainModel.PipelineMaterializationMode.TrackChanges => MaterializationModeText.MaterializationMode_TrackChanges,
                       _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, null)
                   };
    }
}
