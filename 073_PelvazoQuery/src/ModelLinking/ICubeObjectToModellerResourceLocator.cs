using System;
using GarmeFen.Core.Security;

namespace Pelvazo.Query.ModelLinking
{
    /// <summary>
    /// Maps cube objects to modeler resource ids for a given user; every result may be null.
    /// </summary>
    public interface ICubeObjectToModellerResourceLocator
    {
        /// <summary>
        /// Gets the resource id for the model in modeler
        /// </summary>
        Guid? GetModelResourceForModel(Guid modelId, User user);

        /// <summary>
        /// Gets the resource id for the pipeline that holds a measure group
        /// </summary>
        Guid? GetPipelineResourceIdForMeasureGroupCubeIdentifier(Guid modelId, string measureGroupCubeIdentifier, User user);

        /// <summary>
        /// Gets the resource id for the pipeline that holds a dimension
        /// </summary>
        Guid? GetPipelineResourceIdForDimensionCubeIdentifier(Guid modelId, string dimensionCubeIdentifier, User user);
    }
}
