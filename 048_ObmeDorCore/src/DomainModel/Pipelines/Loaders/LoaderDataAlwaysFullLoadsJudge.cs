using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    /// <summary>
    /// Registered as a single shared instance, so it must hold no per-call state; the visited set
    /// is created fresh on each call instead.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ILoaderDataAlwaysFullLoadsJudge) })]
    public class LoaderDataAlwaysFullLoadsJudge : ILoaderDataAlwaysFullLoadsJudge
    {
        private readonly IFromDataSourceLoaderDataAlwaysFullLoadsJudge _fromDataSourceLoaderDataAlwaysFullLoadsJudge;
        private readonly IPipelinePerformsWarehouseIncrementalMergeJudge _pipelinePerformsWarehouseIncrementalMergeJudge;

        public LoaderDataAlwaysFullLoadsJudge(IFromDataSourceLoaderDataAlwaysFullLoadsJudge fromDataSourceLoaderDataAlwaysFullLoadsJudge, IPipelinePerformsWarehouseIncrementalMergeJudge pipelinePerformsWarehouseIncrementalMergeJudge)
        {
            _fromDataSourceLoaderDataAlwaysFullLoadsJudge = fromDataSourceLoaderDataAlwaysFullLoadsJudge;
            _pipelinePerformsWarehouseIncrementalMergeJudge = pipelinePerformsWarehouseIncrementalMergeJudge;
        }

        public bool? DataAlwaysFullLoads(ILoader loader)
        {
            // A fresh visited set per call means cycle detection only spans one chain of linked
            // pipelines.
            return DataAlwaysFullLoadsInner(loader, new HashSet<DomainObjectId>());
        }

        // Returns null when the answer can't be known: an invalid source pipeline reference or a
        // cycle. Callers must treat null as distinct from false.
        private bool? DataAlwaysFullLoadsInner(ILoader loader, HashSet<DomainObjectId> pipelinesVisited)
        {
            return loader.Match(
                _fromDataSourceLoaderDataAlwaysFullLoadsJudge.TableLoaderAlwaysFullLoads,
                _fromDataSourceLoaderDataAlwaysFullLoadsJudge.QueryLoaderAlwaysFullLoads,
                _ => true, //date settings loader always full loads
                dataEntryLoader => !dataEntryLoader.KeysSupportIncremental(), //the pipeline will always fully load if the key can not support incremental updates
                pipelineLoader =>
                {
                    IPipelineReference referringPipelineReference = pipelineLoader.SourcePipeline;
                    if (!referringPipelineReference.IsValid)
                    {
                        return null; //can not determine if the pipeline will always full reload if referring pipeline is invalid.
                    }

                    IPipeline referringPipeline = referringPipelineReference.Resolve();
                    // HashSet.Add returns false for an id already seen, so a chain A to B to A
                    // stops here instead of recursing forever.
                    if (!pipelinesVisited.Add(referringPipeline.Id))
                    {
                        return null; //return null if there is a circular reference
                    }

                    // Checked before recursing, so an incremental merge anywhere along the chain
                    // yields false even if the upstream loader would always full load.
                    if (_pipelinePerformsWarehouseIncrementalMergeJudge.PerformsWarehouseIncrementalMerge(referringPipeline))
                    {
                        return false; //pipelines that perform warehouse incremental merges will not always full load
                    }

                    // Follows the chain upstream; the answer is that of the first loader that is
                    // not a pipeline loader, unless a merge or cycle stops it earlier.
                    return DataAlwaysFullLoadsInner(referringPipeline.Loader, pipelinesVisited);
                },
                _ => false); // warehouse query loaders do not always full load
        }
    }
}
