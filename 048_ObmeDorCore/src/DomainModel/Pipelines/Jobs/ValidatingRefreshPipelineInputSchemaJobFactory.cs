/*
 * Builds validating refresh jobs by pairing a loader source validation job with a refresh job from
 * the inner factory. It has one method for merging a schema and one for refreshing an input
 * schema. Both build a new LoaderSourceRuleSet from the model, the pipeline, the three loader rule
 * sets and the parameters provider. Both also pass the same model and pipeline to the inner
 * factory, so the two children work on one pipeline. Each call returns new job objects.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation.Loader;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    internal class ValidatingRefreshPipelineInputSchemaJobFactory : IValidatingRefreshPipelineInputSchemaJobFactory
    {
        private IReadOnlyModel model;
        private readonly IRefreshPipelineInputSchemaJobFactory innerFactory;
        private readonly IFromDataSourceTableLoaderSourceRuleSet dataSourceTableLoaderRuleSet;
        private readonly IFromDataSourceQueryLoaderSourceRuleSet dataSourceQueryLoaderRuleSet;
        private readonly IFromPipelineLoaderSourceRuleSet fromPipelineLoaderRuleSet;
        private readonly IPipelineParametersProvider pipelineParametersProvider;
        private readonly ValidationJobFactory validationJobFactory;

        public ValidatingRefreshPipelineInputSchemaJobFactory(IReadOnlyModel model, 
            IRefreshPipelineInputSchemaJobFactory innerFactory, 
            IFromDataSourceTableLoaderSourceRuleSet dataSourceTableLoaderRuleSet, 
            IFromDataSourceQueryLoaderSourceRuleSet dataSourceQueryLoaderRuleSet, 
            IFromPipelineLoaderSourceRuleSet fromPipelineLoaderRuleSet, 
            IPipelineParametersProvider pipelineParametersProvider, 
            ValidationJobFactory validationJobFactory)
        {
            this.model = model;
            this.innerFactory = innerFactory;
            this.dataSourceTableLoaderRuleSet = dataSourceTableLoaderRuleSet;
            this.dataSourceQueryLoaderRuleSet = dataSourceQueryLoaderRuleSet;
            this.fromPipelineLoaderRuleSet = fromPipelineLoaderRuleSet;
            this.pipelineParametersProvider = pipelineParametersProvider;
            this.validationJobFactory = validationJobFactory;
        }

        public IValidatingRefreshPipelineInputSchemaJob CreateForMergeSchema(IPipeline pipeline)
        {
            // Only the inner refresh job differs from CreateForRefreshInputSchema; the validation
            // job is built the same way.
            return new ValidatingRefreshPipelineInputSchemaJob(CreateValidationJob(pipeline), innerFactory.CreateForMergeSchema(model, pipeline));
        }

        public IValidatingRefreshPipelineInputSchemaJob CreateForRefreshInputSchema(IPipeline pipeline)
        {
            return new ValidatingRefreshPipelineInputSchemaJob(CreateValidationJob(pipeline), innerFactory.CreateForRefreshInputSchema(model, pipeline));
        }

        /// <summary>
        /// A new rule set is made for each call and each pipeline. The validation job factory turns
        /// it into the child that runs before the refresh.
        /// </summary>
        private IValidationJob<LoaderSourceRuleSet> CreateValidationJob(IPipeline pipeline)
        {
            var loaderSourcePipelineRuleSet = new LoaderSourceRuleSet(model, pipeline, dataSourceTableLoaderRuleSet, dataSourceQueryLoaderRuleSet, fromPipelineLoaderRuleSet, pipelineParametersProvider);
            return validationJobFactory.CreateValidationJob(loaderSourcePipelineRuleSet);
        }
    }
}
