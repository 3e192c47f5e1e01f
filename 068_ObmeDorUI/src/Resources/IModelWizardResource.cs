/*
 * Bundles what a model wizard works with: model, data source and date pipeline resources, optional
 * solution data, and a deploy flag.
 */
using GalveDor.Core.ContentModels.V1;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.Resources
{
    public interface IModelWizardResource
    {
        ModelResource ModelResource { get; }
        DataSourceResource DataSourceResource { get; }
        /// <summary>
        /// Maybe rather than null marks the solution as optional; SolutionMetadata uses the same
        /// pattern.
        /// </summary>
        Maybe<SolutionResource> Solution { get; }
        PipelineResource DatePipelineResource { get; }
        bool DeployAnalytics { get; }
        Maybe<SolutionMetadata> SolutionMetadata { get; }
    }
}
