/*
 * Resolves the publish job factory from the real container and checks the children of the
 * PublishJob it creates. The model has one pipeline and one pre-structure script, with OData and
 * warehouse-reporting optimization both off. The scripts factory is mocked to hand back one job
 * for the pre-structure script and an empty one otherwise. The class inherits WithoutSchemaBinding
 * and joins the xUnit collection of that name, so tests in that collection do not run in parallel
 * with one another.
 */
using System;
using System.Linq;
using GarmeFen.Core.Settings.New;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Warehouse;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// The publish job PublishAndProcessJob starts, as the container's factory builds it, runs its children in
/// PublishJobViewModel's order: with schema binding off cleanup (+ timestamp) comes first, then the pre-structure
/// scripts and the pipelines, then the model roles; the OData jobs are left out with OData off.
/// </summary>
[Collection(nameof(WithoutSchemaBinding))]
public class PublishJobFactoryTests : WithoutSchemaBinding
{
    [Fact]
    public void Without_schema_binding_cleanup_comes_first_and_the_OData_jobs_are_left_out_when_OData_is_off()
    {
        var pipeline = Mock.Of<IPipeline>();
        // The script is not marked to run after the structure update, so it falls in the
        // pre-structure group.
        var preScript = Mock.Of<IStructureScript>(s => !s.ShouldRunAfterStructureUpdate);
        var model = Mock.Of<IReadOnlyModel>(m => m.AllPipelines == new[] { pipeline } && m.StructureScripts == new[] { preScript }
                                                 && m.ODataEnabled == new EnableOData(false) && m.OptimizeForWarehouseReporting == new OptimizeForWarehouse(false));
        // One job carries a script job for preScript. The other carries none, for a group with no
        // scripts.
        var preScripts = Mock.Of<IParallelStructureScriptsJob>(j => j.ProcessScriptJobs == new[] { Mock.Of<IProcessScriptJob<IStructureScript>>() });
        var noScripts = Mock.Of<IParallelStructureScriptsJob>(j => j.ProcessScriptJobs == new IProcessScriptJob<IStructureScript>[0]);
        var scripts = new Mock<IParallelStructureScriptsJobFactory>();
        // The list is matched on its contents rather than its identity, because the factory builds
        // the list itself. A list holding preScript gets preScripts, and an empty list gets
        // noScripts.
        scripts.Setup(f => f.Create(It.Is<System.Collections.Generic.IReadOnlyList<IStructureScript>>(l => l.Contains(preScript)), JobErrorBehavior.Fail)).Returns(preScripts);
        scripts.Setup(f => f.Create(It.Is<System.Collections.Generic.IReadOnlyList<IStructureScript>>(l => !l.Any()), JobErrorBehavior.Fail)).Returns(noScripts);
        var logging = new Mock<IActivityLoggingJobFactory>();
        // Passing the publish job through unwrapped is what lets the created job be cast to
        // PublishJob below.
        logging.Setup(f => f.CreatePublishModelJob(It.IsAny<IPublishJob>())).Returns<IPublishJob>(j => j);

        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(model);
        builder.RegisterInstance(new ProcessOptions(true, false, true, false, false, true, true, false, false, false, ProcessDataLoadType.Default, 4, 4,
            [], true, [], true, [], true, [], true, false, false));
        builder.RegisterInstance(Mock.Of<IWarehouseOperationContext>());
        builder.RegisterInstance(scripts.Object);
        builder.RegisterInstance(logging.Object);
        builder.RegisterInstance(Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "2"));
        builder.RegisterInstance(Mock.Of<IModelRolesProvider>(p => p.ModelRoles() == new IModelRole[0]));
        builder.RegisterInstance(Mock.Of<IWarehouseModelRolesManager>());
        builder.RegisterInstance(Mock.Of<IWarehouseConnectionProvider>());
        builder.RegisterInstance(Mock.Of<IODataModelSecurityFactory>());
        builder.RegisterInstance(Mock.Of<IPublishODataSchemaJobFactory>());
        builder.RegisterInstance(Mock.Of<IHasProcessTimestamp>());
        builder.RegisterInstance(Mock.Of<IPipelineWorker>());
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.DomainModel.Pipelines.Loaders.ILoaderDataSupplierIdsProvider>());

        var job = (PublishJob)builder.Build().Resolve<IPublishJobFactory>().CreateJob();

        // Cleanup and the timestamp initializer come first, then the pre-structure scripts job,
        // the pipelines and the model roles. The empty noScripts job does not appear in the list.
        Assert.Equal(new IJob[] { job.CleanupWarehouseJob, job.InitializeWarehouseTimestampJob, preScripts, job.PublishPipelinesJob, job.PublishModelRolesJob }, job.Jobs);
        // The single publish-pipeline job wraps the one pipeline from the model's AllPipelines.
        Assert.Equal(pipeline, job.PublishPipelinesJob.PublishPipelineJobs.Single().Pipeline);
        // With OData disabled, no OData schema job is created at all.
        Assert.Null(job.PublishODataSchemaJob);
    }
}
