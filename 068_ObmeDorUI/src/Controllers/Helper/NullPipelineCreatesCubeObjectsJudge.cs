using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// An <see cref="IPipelineCreatesCubeObjectsJudge"/> that doesn\'t ever report that an
    /// <see cref="IPipeline"/> creates cube objects.
    /// </summary>
    public class NullPipelineCreatesCubeObjectsJudge : IPipelineCreatesCubeObjectsJudge
    {
        #region IPipelineCreatesCubeObjectsJudge Members
        /// <summary>
        /// Determines whether the specified <paramref name="pipeline"/> creates cube objects.
        /// </summary>
        /// <param name="pipeline">The pipeline.</param>
        /// <param name="cubeObjects">The cube objects outside of this pipeline.</param>
        /// <returns>
        /// 	<c>true</c> if the specified pipeline creates cube objects; otherwise, <c>false</c>.
        /// </returns>
        public bool PipelineCreatesCubeObjects(IPipeline pipeline, LegacyPipelineCubeObjects cubeObjects)
        {
            // Always false, so callers treat no pipeline as creating cube objects.
            return false;
        }
        #endregion
    }
}
