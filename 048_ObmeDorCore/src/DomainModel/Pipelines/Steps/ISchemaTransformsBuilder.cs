/*
 * Builds the schema transforms for one transform setting, and needs only the template reference
 * hydrater, not the pipeline references.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface ISchemaTransformsBuilder
    {
        IEnumerable<ISchemaTransform> BuildSchemaTransforms(IWarehouseTransformSettings settings, ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater);
    }
}
