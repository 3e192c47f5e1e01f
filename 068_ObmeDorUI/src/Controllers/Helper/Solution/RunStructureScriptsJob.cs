/*
 * A bootstrapping job that, when its children are created, builds one parallel structure scripts
 * job from the model's structure scripts. It exposes that job as its only bootstrapped child.
 * CreateChildren must run before BootstrappedChildren is enumerated, otherwise the child yielded
 * is null. With schema binding enabled, scripts flagged to run after the structure update are left
 * out.
 */
using Serilog;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    /// <summary>
    /// Runs the model's structure scripts.
    /// </summary>
    public class RunStructureScriptsJob : BootstrappingJob
    {
        private readonly IReadOnlyModel _model;
        private readonly IParallelStructureScriptsJobFactory _parallelStructureScriptsJobFactory;

        public RunStructureScriptsJob(
            IReadOnlyModel model,
            IParallelStructureScriptsJobFactory parallelStructureScriptsJobFactory)
        {
            _model = model;
            _parallelStructureScriptsJobFactory = parallelStructureScriptsJobFactory;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override void CreateChildren(ILogger logger)
        {
            StructureScriptsJob = CreateProcessScriptsJob();
        }

        private IParallelStructureScriptsJob CreateProcessScriptsJob()
        {
            // ToArray takes a copy of the script list at child-creation time, so later changes to
            // the model's scripts do not reach the job. The child is created with LogAndContinue
            // in both branches.
            if (!ModellerCoreSwitch.SchemaBinding.Enabled)
                return _parallelStructureScriptsJobFactory.Create(_model.StructureScripts.ToArray(), JobErrorBehavior.LogAndContinue);

            return _parallelStructureScriptsJobFactory.Create(_model.StructureScripts.Where(s => !s.ShouldRunAfterStructureUpdate).ToArray(),
                JobErrorBehavior.LogAndContinue);
        }

        protected override IEnumerable<IJob> BootstrappedChildren
        {
            get
            {
                yield return StructureScriptsJob;
            }
        }

        public IParallelStructureScriptsJob StructureScriptsJob { get; private set; }
    }
}
