/*
 * Builds a loader's global date filter summary as a lazy sequence: the enabled flag always comes
 * first, and the remaining rows appear only when the filter is enabled.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Loader;

[SingleInstance(As = [typeof(IGlobalDateFilterSummaryBuilder)])]
public class GlobalDateFilterSummaryBuilder : IGlobalDateFilterSummaryBuilder
{
    /// <inheritdoc />
    public IEnumerable<ISummaryNode> Build(LoaderGlobalDateFilterSettings globalDateFilterSettings)
    {
        yield return new PropertyNode(PipelineText.Enabled, new BooleanNode(globalDateFilterSettings.IsEnabled));
        
        if (!globalDateFilterSettings.IsEnabled)
        {
            yield break;
        }
        
        yield return new PropertyNode(PipelineText.DetectGlobalDateFilterColumnAutomatically,
            new BooleanNode(globalDateFilterSettings.DeriveFromRelationships));

        // The column row appears only when automatic detection is off and a column is set; with
        // detection on, no column row is yielded.
        if (globalDateFilterSettings is { DeriveFromRelationships: false, DateColumn: not null })
        {
            yield return new PropertyNode(PipelineText.GlobalDateFilterColumn,
                new StringNode(globalDateFilterSettings.DateColumn.Value));
        }
    }
}
