/*
 * Checks the financial-dimension add flow for a Business Central cloud data source end to end
 * through mocks. The job factory is asked for one code, the captured dimension-job factory is
 * asked for its jobs, and its metadata job is run. The dimensions provider reports DEPT and PROJ,
 * and the table-mapping client reports G_L_Entry twice. So the assertions show that only the
 * chosen code yields a job and that the duplicate mappings collapse to one linked table in the
 * stored metadata.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBcCloud.Smart;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsBCCloud.Api.Dto;
using Pelvazo.JsonSerialization;
using Serilog;
using Xunit;
using DynamicsBcCloudDimension = ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata.DynamicsBcCloudDimension;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsBcCloud.Smart.Tests;

public class AddFinancialDimensionsTests
{
    [Fact]
    public async Task Adding_dimensions_makes_a_job_per_chosen_dimension_and_records_the_linked_tables_the_cube_model_reads()
    {
        var dataSource = Mock.Of<IConfiguredDataSource>(d => d.Id == new DomainObjectId(Guid.NewGuid()));
        var dimensions = Mock.Of<IDynamicsBcCloudDimensions>(p => p.GetDimensions(dataSource, It.IsAny<CancellationToken>()) == Task.FromResult<IReadOnlyList<DynamicsBcCloudDimension>>(new[]
        {
            new DynamicsBcCloudDimension(new DynamicsBcCloudDimensionCode("DEPT"), "Department"),
            new DynamicsBcCloudDimension(new DynamicsBcCloudDimensionCode("PROJ"), "Project")
        }));
        var client = Mock.Of<IDynamicsBcCloudDimensionTableMappingsClient>(c => c.GetAllMappings(dataSource, It.IsAny<DataSourceSettingCollection>(), It.IsAny<TimeSpan>(), It.IsAny<CancellationToken>())
            == Task.FromResult<IEnumerable<DynamicsBcCloudTableMapping>>(new[] { new DynamicsBcCloudTableMapping { TableName = "G_L_Entry" }, new DynamicsBcCloudTableMapping { TableName = "G_L_Entry" } }));

        // Assigned by the Callback below; the test reaches the dimension-job factory only through
        // this captured argument. The later assertions dereference it, so they fail with a null
        // reference if CreateAddDimensionsJob is not called with matching arguments.
        IInitializeDimensionJobsFactory initializeJobs = null;
        var addDimensions = new Mock<IAddDimensionsJobFactory>();
        // Matches only calls for this data source with SourceDimensionType.Financial. The callback
        // keeps the third argument and ignores the rest.
        addDimensions.Setup(f => f.CreateAddDimensionsJob(dataSource, It.IsAny<IAsyncModelInitializationCreatePipelineJobsFactory>(), It.IsAny<IInitializeDimensionJobsFactory>(),
                It.IsAny<IDataSourcePipelineUpdaterFactory>(), It.IsAny<IPipelineSorter>(), It.IsAny<IShouldRefreshDataSourceSchemaJudge>(), SourceDimensionType.Financial))
            .Callback<IConfiguredDataSource, IAsyncModelInitializationCreatePipelineJobsFactory, IInitializeDimensionJobsFactory, IDataSourcePipelineUpdaterFactory, IPipelineSorter, IShouldRefreshDataSourceSchemaJudge, string>(
                (_, _, f, _, _, _, _) => initializeJobs = f);

        var model = Mock.Of<IModel>();
        // The model-initialization factory gets three null collaborators. CreateJob is asked for
        // lowercase "dept" while the provider reports "DEPT".
        new DynamicsBcCloudAddFinancialDimensionsJobFactory(model, addDimensions.Object, dimensions, Mock.Of<IDynamicsBcCloudFinancialDimensionPipelineFactory>(),
                new DynamicsBcCloudModelInitializationCreatePipelineJobsFactory(model, null, null, null),
                new CachingDimensionTableMappingsProvider(client, Mock.Of<IDataSourceSettingsCollectionConverter>()), Mock.Of<IPipelineReferenceStateFactory>())
            .CreateJob(dataSource, new[] { "dept" });

        // Exactly one job is expected. The lowercase request still matches DEPT, and PROJ, which
        // was not requested, yields no job.
        var job = Assert.Single(await initializeJobs.CreateJobs(CancellationToken.None));
        Assert.Equal("DEPT", job.EncodedDimensionId);

        var metadataJob = initializeJobs.CreateLoadMetadataJob();
        await metadataJob.RunAsync(Mock.Of<ILogger>(), CancellationToken.None);
        // The metadata is read back from JSON into the data source's dimension metadata. The two
        // identical G_L_Entry mappings must leave a single link.
        var links = metadataJob.Metadata.PelvazoFromCleanJson<DynamicsBcCloudSourceDimensionMetadata>().Unpack();
        Assert.Equal("G_L_Entry", Assert.Single(links).ForeignKeyTable.Value);
    }
}
