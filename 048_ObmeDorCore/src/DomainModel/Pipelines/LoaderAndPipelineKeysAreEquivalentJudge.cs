/*
 * Judges a pipeline's loader keys equivalent to the pipeline's own keys when both primary key
 * columns match and both lists hold the same set of keys.
 */
using System.Linq;
using Autofac.AttributeExtensions;


namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = new[] { typeof(ILoaderAndPipelineKeysAreEquivalentJudge) })]
    public class LoaderAndPipelineKeysAreEquivalentJudge : ILoaderAndPipelineKeysAreEquivalentJudge
    {
        #region Methods

        public bool AreKeysEquivalent(IPipeline pipeline)
        {
            if (pipeline.Loader.PrimaryKeyColumnId != pipeline.Analytics.PrimaryKeyColumnId)
            {
                return false;
            }

            var loaderKeys = pipeline.Loader.Keys.Distinct().ToList();
            var derivedKeys = pipeline.Keys.Distinct().ToList();
            // Order and duplicates are ignored: loader [a, b, b] and pipeline [b, a] both reduce
            // to two distinct keys that intersect in two, so the result is true.
            return loaderKeys.Count == derivedKeys.Count && (loaderKeys.Intersect(derivedKeys).Count() == loaderKeys.Count);
        }

        #endregion
    }
}
