/*
 * Clears the DataInfo of each given step, or of every step in a pipeline. It holds no state and is
 * registered as a single instance.
 */
using System.Collections.Generic;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [SingleInstance]
    public class ClearStepDataInfoUpdater : IClearStepDataInfoUpdater
    {
        public void ClearStepDataInfo(IEnumerable<IStep> steps)
        {
            steps.ForEach(s => s.DataInfo.Clear());
        }

        public void ClearAllStepsDataInfo(IPipeline pipeline)
        {
            ClearStepDataInfo(pipeline.Steps);
        }
    }
}
