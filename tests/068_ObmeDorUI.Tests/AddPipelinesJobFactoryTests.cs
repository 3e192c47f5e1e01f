/*
 * Creates a pipelines job for union options through AddPipelinesJobFactory and runs it. The mocked
 * add-pipeline factory hands back one job. The test checks that exactly that job is collected and
 * run.
 */
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using Pelvazo.DataSource.Api.Common.Schema;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class AddPipelinesJobFactoryTests
    {
        // Generating pipelines from a data source with union options: one pipeline is added, over the primary table
        // and the additional tables chosen, with its source lookups imported.
        [Fact]
        public async Task Union_options_add_one_pipeline_over_the_primary_and_additional_tables()
        {
            var dataSource = Mock.Of<IConfiguredDataSource>();
            var primary = new VirtualTableId("dbo", "SalesLine");
            var additional = new AdditionalTablesSelection(new[] { new VirtualTableId("dbo", "SalesLineArchive") }, false);
            var added = new Mock<IAddPipelineJob>();
            added.Setup(j => j.Result).Returns(JobResult.Success);
            var addPipeline = new Mock<IAddPipelineJobFactory>();
            // The setup matches only this data source, primary table and selection, with true as
            // the last argument. Other arguments get Moq's null result, and then the Assert.Same
            // below fails.
            addPipeline.Setup(f => f.CreateJob(dataSource, primary, additional, It.IsAny<PipelineNameAndDescriptionsUpdater>(), true)).Returns(added.Object);
            var factory = new AddPipelinesJobFactory(addPipeline.Object, Mock.Of<ISourceTableDescriptionsProvider>(),
                Mock.Of<ITableDependenciesProvider>(), Mock.Of<IModelPipelineSearch>());

            // The job is disposable, so using var disposes it at the end of the test.
            using var job = factory.CreateJob(dataSource, new AddUnionPipelineOptions(primary, additional));
            await job.RunAsync(Logger.None, CancellationToken.None);

            // Assert.Single also fails if the union options produced more than one add-pipeline
            // job.
            Assert.Same(added.Object, Assert.Single(job.AddPipelineJobs));
            added.Verify(j => j.RunAsync(It.IsAny<Serilog.ILogger>(), It.IsAny<CancellationToken>()));
        }
    }
}
