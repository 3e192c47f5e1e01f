/*
 * Groups a set of structure-script jobs into one parallel aggregate job whose own error behavior
 * is Fail. Children wraps each script job in a definition that receives the full job list, so each
 * child can find its own prerequisites. Each definition also receives a constraint whose maximum
 * comes from the model process options.
 */
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class ParallelStructureScriptsJob : ParallelAggregateJob, IParallelStructureScriptsJob
    {
        private ModelProcessOptions modelProcessOptions;
        private IReadOnlyList<IProcessScriptJob<IStructureScript>> structureScriptJobs;

        public ParallelStructureScriptsJob(ModelProcessOptions modelProcessOptions, IReadOnlyList<IProcessScriptJob<IStructureScript>> structureScriptJobs,
            DegreeOfParallelismSetting degreeOfParallelismSetting) : base(degreeOfParallelismSetting)
        {
            this.modelProcessOptions = modelProcessOptions;
            this.structureScriptJobs = structureScriptJobs;
        }


        public override JobErrorBehavior ErrorBehavior =>JobErrorBehavior.Fail;


        protected override IEnumerable<IParallelJobDefinition> Children
        {
            get
            {
                // A new constraint is created on each read of Children, and every definition from
                // that read gets the same instance.
                JobConstraint constraint = new ParallelScriptsJobConstraint(this.modelProcessOptions);
                return this.structureScriptJobs.Select(ps => new ParallelStructureScriptJobDefinition(ps, structureScriptJobs, constraint));
            }
        }


        public IReadOnlyList<IProcessScriptJob<IStructureScript>> ProcessScriptJobs => structureScriptJobs;
        private class ParallelScriptsJobConstraint : JobConstraint
        {
            private ModelProcessOptions modelProcessOptions;

            public ParallelScriptsJobConstraint(ModelProcessOptions modelProcessOptions)
            {
                this.modelProcessOptions = modelProcessOptions;
            }

            /// <summary>
            /// The limit is read from MaxParallelMaterializeResult, the same option the
            /// materialize-result constraint uses.
            /// </summary>
            protected override int MaxAllowed => modelProcessOptions.MaxParallelMaterializeResult;
        }
    }
}
