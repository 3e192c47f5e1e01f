/*
 * Contract for finding the modeller model resource and the pipeline resources behind a cube's
 * measure groups and dimensions, where null means no match.
 */
using System;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Portal.Client.DimensionTree
{
    public interface IDimensionTreeToModellerResourceLinker
    {
        Guid? GetModelResourceId(ICubeConnectionInfo cubeConnectionInfo);

        Guid? GetPipelineResourceIdForMeasureGroup(ICubeConnectionInfo cubeConnectionInfo, string measureGroupUniqueName);

        Guid? GetPipelineResourceIdForDimension(ICubeConnectionInfo cubeConnectionInfo, string dimensionUniqueName);
    }
}
