/*
 * Builds a parallel structure-scripts job from a list of structure scripts. It first turns each
 * script into a process-script job, then wraps those jobs with the model's process options and the
 * injected degree of parallelism.
 */
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    internal class ParallelStructureScriptsJobFactory : IParallelStructureScriptsJobFactory
    {
        private IProcessScriptsJobFactory processScriptsJobFactory;
        private IReadOnlyModel model;
        private ITableIdGeneratorFactory tableIdGeneratorFactory;
        private DegreeOfParallelismSetting degreeOfParallelismSetting;

        public ParallelStructureScriptsJobFactory(IProcessScriptsJobFactory processScriptsJobFactory, IReadOnlyModel model, ITableIdGeneratorFactory tableIdGeneratorFactory, DegreeOfParallelismSetting degreeOfParallelismSetting)
        {
            this.processScriptsJobFactory = processScriptsJobFactory;
            this.model = model;
            this.tableIdGeneratorFactory = tableIdGeneratorFactory;
            this.degreeOfParallelismSetting = degreeOfParallelismSetting;
        }


        public IParallelStructureScriptsJob Create(IReadOnlyList<IStructureScript> structureScripts, JobErrorBehavior errorBehavior)
        {
            // CreateForProcess is called once per Create call, so all script jobs from one call
            // share one table id generator. errorBehavior is passed only to the script jobs; the
            // aggregate job's own error behavior stays Fail.
            IReadOnlyList<IProcessScriptJob<IStructureScript>> processScriptJobs = processScriptsJobFactory.CreateJobs(structureScripts, tableIdGeneratorFactory.CreateForProcess(), errorBehavior);
            return new ParallelStructureScriptsJob(model.ModelProcessOptions, processScriptJobs, degreeOfParallelismSetting);
        }
    }
}
