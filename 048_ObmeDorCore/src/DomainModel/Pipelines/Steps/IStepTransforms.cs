/*
 * Yields, for a step, each transform setting paired with a schema, taken either before or after
 * that transform.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IStepTransforms
    {
        /// <summary>
        /// The tuple parts are named Settings and Schema, and both methods take the template
        /// reference hydrater.
        /// </summary>
        IEnumerable<(IWarehouseTransformSettings Settings, IPipelineTableSchema Schema)> PreTransformSchemas(IStep step, ICommonOutputStepTemplateReferenceHydrater outputStepTemplateReferenceHydrater);
        IEnumerable<(IWarehouseTransformSettings Settings, IPipelineTableSchema Schema)> PostTransformSchemas(IStep step, ICommonOutputStepTemplateReferenceHydrater outputStepTemplateReferenceHydrater);
    }
}
