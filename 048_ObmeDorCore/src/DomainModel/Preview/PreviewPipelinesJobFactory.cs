/*
 * Builds PreviewPipelinesJob instances from pipeline job groups and data script jobs. Each call
 * creates a new PreviewPipelinesJobDefinitionFactory with two parallel materialize constraints
 * built from the injected model process options. The new job receives that factory together with
 * the shared degree-of-parallelism setting. The warehouse-operation and data-source-constraint
 * collaborators pass through to the definition factory unchanged.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal class PreviewPipelinesJobFactory : IPreviewPipelinesJobFactory
    {
        private readonly ModelProcessOptions _modelProcessOptions;
        private readonly IWarehouseOperationWithDependenciesFactory _warehouseOperationWithDependenciesFactory;
        private readonly IDataSourceConstraintGenerator _dataSourceConstraintGenerator;
        private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;

        public PreviewPipelinesJobFactory(ModelProcessOptions modelProcessOptions,
            IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory,
            IDataSourceConstraintGenerator dataSourceConstraintGenerator,
            DegreeOfParallelismSetting degreeOfParallelismSetting)
        {
            _modelProcessOptions = modelProcessOptions;
            _warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
            _dataSourceConstraintGenerator = dataSourceConstraintGenerator;
            _degreeOfParallelismSetting = degreeOfParallelismSetting;
        }

        public IPreviewPipelinesJob CreateJob(IReadOnlyList<IPreviewPipelineJobGroup> previewPipelineJobGroups,
            IReadOnlyList<IProcessScriptJob<IDataScript>> dataScriptJobs)
        {
            // The data script jobs become the new job's ProcessScriptJobs.
            return new PreviewPipelinesJob(previewPipelineJobGroups, dataScriptJobs, CreateJobDefinitionFactory(), _degreeOfParallelismSetting);
        }

        /// <summary>
        /// Nothing is cached. Each created job gets its own definition factory and constraint
        /// objects, though they all share the same options and collaborators.
        /// </summary>
        private PreviewPipelinesJobDefinitionFactory CreateJobDefinitionFactory()
        {
            return new PreviewPipelinesJobDefinitionFactory(
                new ParallelSourceMaterializeJobConstraint(_modelProcessOptions),
                new ParallelMaterializeResultJobConstraint(_modelProcessOptions),
                _warehouseOperationWithDependenciesFactory,
                _dataSourceConstraintGenerator);
        }
    }
}
