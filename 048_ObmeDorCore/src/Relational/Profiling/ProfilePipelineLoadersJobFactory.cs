/*
 * Assembles the parallel profiling job for a list of data-source-table pipelines. For each
 * pipeline it creates a preview context and preview job, wraps that preview job in a profile job,
 * and bundles the three into a group; the groups, two constraint objects built from the model's
 * process options, the data source constraint generator and the parallelism setting then go into
 * one ProfilePipelineLoadersJob.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.Core.Relational.Profiling
{
internal class ProfilePipelineLoadersJobFactory : IProfilePipelineLoadersJobFactory
{
    private IReadOnlyModel _model;
    private readonly IPreviewLoaderJobFactory _previewLoaderJobFactory;
    private readonly IProfileLoaderJobFactory _profileLoaderJobFactory;
    private IProcessingContextFactory _processingContextFactory;
    private IWarehouseOperationContext _warehouseOperationContext;
    private IDataSourceConstraintGenerator _dataSourceConstraintGenerator;
    private DegreeOfParallelismSetting _degreeOfParallelismSetting;

    public ProfilePipelineLoadersJobFactory(IReadOnlyModel model,
                                            IPreviewLoaderJobFactory previewLoaderJobFactory,
                                            IProfileLoaderJobFactory profileLoaderJobFactory,
                                            IProcessingContextFactory processingContextFactory,
                                            IWarehouseOperationContext warehouseOperationContext,
                                            IDataSourceConstraintGenerator dataSourceConstraintGenerator,
                                            DegreeOfParallelismSetting degreeOfParallelismSetting)
    {
        _model = model;
        _previewLoaderJobFactory = previewLoaderJobFactory;
        _profileLoaderJobFactory = profileLoaderJobFactory;
        _processingContextFactory = processingContextFactory;
        _warehouseOperationContext = warehouseOperationContext;
        _dataSourceConstraintGenerator = dataSourceConstraintGenerator;
        _degreeOfParallelismSetting = degreeOfParallelismSetting;
    }

    public IProfilePipelineLoadersJob CreateJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines)
    {
        // ToList fixes the job objects once; the aggregate job reads these groups on each
        // enumeration of its children, and the profile definition's dependency must be the very
        // preview job the preview definition runs. An empty list yields a job with no children.
        var profilePipelineJobGroups = pipelines.Select(CreateProfilePipelineJobGroup).ToList();
        // Built once per call and shared by every group in the returned job; ModelProcessOptions
        // is read at this moment.
        var materializeSourceJobConstraint = new ParallelSourceMaterializeJobConstraint(_model.ModelProcessOptions);
        var materializeResultJobConstraint = new ParallelMaterializeResultJobConstraint(_model.ModelProcessOptions);
        return new ProfilePipelineLoadersJob(profilePipelineJobGroups,
                                             materializeSourceJobConstraint,
                                             materializeResultJobConstraint,
                                             _dataSourceConstraintGenerator,
                                             _degreeOfParallelismSetting);
    }

    private ProfilePipelineLoaderJobGroup CreateProfilePipelineJobGroup(IPipeline<IFromDataSourceTableLoader> pipeline)
    {
        // Each pipeline gets its own preview context at Regular preview size, using the shared
        // warehouse command executor.
        var previewContext = _processingContextFactory.CreateContextForPreview(pipeline, 
                                                                               _warehouseOperationContext.CommandExecutor,
                                                                               SourcePreviewSize.Regular);
        // Passes the model's UseProcessedDataIfAvailable profile option, read here for each
        // pipeline.
        var previewLoaderJob = _previewLoaderJobFactory.CreateJob(pipeline, 
                                                                  previewContext, 
                                                                  _warehouseOperationContext, 
                                                                  _model.ProfileOptions.UseProcessedDataIfAvailable);
        // The profile job reuses this preview job, taking its pipeline and later its
        // PreviewResult.
        var profileLoaderJob = _profileLoaderJobFactory.CreateJob(previewLoaderJob);
        return new ProfilePipelineLoaderJobGroup(pipeline, previewLoaderJob, profileLoaderJob);
    }
}
}
