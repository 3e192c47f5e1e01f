using System;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.ModelLinking
{
    /// <summary>
    /// Finds model and pipeline ids from a cube connection.
    /// </summary>
    public interface ICubeToIdFinder
    {
        /// <summary>
        /// Gets the model id for a cubeConnectionInfo
        /// </summary>
        Guid? GetModelId(ICubeConnectionInfo cubeConnectionInfo);


        /// <summary>
        /// Gets the pipeline resource id for a cube connection info and measure group unique name
        /// </summary>
        (Guid modelId, string cubeId)? GetMeasureGroupId(ICubeConnectionInfo cubeConnectionInfo, string measureGroupUniqueName);

        /// <summary>
        /// Gets the pipeline resource id for a cube connection info and dimension unique name
        /// </summary>
        (Guid modelId, string cubeId)? GetDimensionId(ICubeConnectionInfo cubeConnectionInfo, string dimensionUniqueName);

        /// <summary>
        /// Gets the Power BI PowerBI url for a PelvazoCubeConnectionInfo
        /// </summary>
        Task<string> GetPowerBIModelUrl(ICubeConnectionInfo cubeConnectionInfo, CancellationToken cancellationToken);
    }
}
