/*
 * Maps a model id to its model resource id, then that resource id plus a cube identifier to a
 * pipeline resource id.
 */
using System;

namespace Pelvazo.Query;

public interface ICubeObjectToModellerResourceLocator
{
 Guid? GetModelResourceIdForModelId(Guid modelId);
 Guid? GetPipelineResourceIdForMeasureGroupCubeIdentifier(Guid modelResourceId, string measureGroupCubeIdentifier);
 Guid? GetPipelineResourceIdForDimensionCubeIdentifier(Guid modelResourceId, string dimensionCubeIdentifier);
}
