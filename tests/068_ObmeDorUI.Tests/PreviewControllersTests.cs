/*
 * Resolves the step, loader and data source preview controllers from the plug-in container, with
 * mocks registered over it, and makes each previewer throw a DataSourceException. Each test checks
 * that the controller turns the failure into a PreviewErrorViewModel carrying a localized message
 * built from the data-source type and the exception text. The container registrations supply every
 * dependency the controller needs to be resolved.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using Moq;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Preview;
using Pelvazo.Caching;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Xunit;

namespace ObmeDor.UI.Tests;

public class PreviewControllersTests
{
    // The step preview page: the controller resolves from the plug-in's container, and a source that fails while the
    // step is previewed answers with the pipeline's data-source preview error rather than failing the request.
    [Fact]
    public async Task A_step_preview_whose_data_source_fails_answers_with_the_pipelines_preview_error()
    {
        // An empty pipeline mock registered so the container can inject it; the previewer setup
        // matches this same instance.
        var pipeline = Mock.Of<IPipeline>();
        var previewer = new Mock<IStepPreviewer>();
        // Matches only Regular size with processed data used, for any step, columns, lookups and
        // token. Any other call would not throw, and no error model would come back.
        previewer.Setup(p => p.Preview(pipeline, It.IsAny<Guid>(), It.IsAny<IReadOnlyList<string>>(), It.IsAny<IReadOnlyList<ILookupSettings>>(), SourcePreviewSize.Regular, true, It.IsAny<CancellationToken>()))
                 .ThrowsAsync(new DataSourceException("Login failed"));
        // Starts from the plug-in's container registrations; the mocks registered next are added
        // on top.
        var builder = ModellerModuleContainerTests.PluginContainer();
        // The portal's logger.
        builder.RegisterInstance(Serilog.Core.Logger.None).As<Serilog.ILogger>();
        builder.RegisterInstance(pipeline).As<IPipeline>();
        builder.RegisterInstance(previewer.Object).As<IStepPreviewer>();
        // The remaining registrations are bare mocks, present so that resolving the controller
        // succeeds.
        builder.RegisterInstance(Mock.Of<IStepSqlPreviewer>()).As<IStepSqlPreviewer>();
        builder.RegisterInstance(Mock.Of<IPreviewFileGenerator>()).As<IPreviewFileGenerator>();
        builder.RegisterInstance(Mock.Of<IDownloadNotifier>()).As<IDownloadNotifier>();
        builder.RegisterInstance(Mock.Of<ICacheProvider>()).As<ICacheProvider>();
        builder.RegisterInstance(Mock.Of<IPipelineProvider>()).As<IPipelineProvider>();
        // The controller itself is registered so Resolve can build it with the instances above.
        builder.RegisterType<StepPreviewController>();

        // A random StepId is enough because the previewer accepts any Guid.
        var result = await builder.Build().Resolve<StepPreviewController>().Preview(new StepPreviewRequest
        {
            StepId = Guid.NewGuid(), Lookups = Array.Empty<LookupInfo>(), RowLimit = 10, UseProcessedDataIfAvailable = true
        }, CancellationToken.None);

        // The failure comes back as the result's data instead of propagating out of Preview.
        var error = Assert.IsType<PreviewErrorViewModel>(result.Data);
        // Expected text is the pipeline's loader preview error with the data-source type name and
        // the exception message filled in.
        Assert.Equal(PipelineText.PreviewError_Loader.FormatWith(ModellerText.Type_DataSource, "Login failed"), error.ErrorMessage);
    }

    // The loader preview page: the controller resolves from the plug-in's container and previews the loader's source
    // (sample-sized, no processed data); a failing source answers with the loader's data-source error.
    [Fact]
    public async Task A_loader_preview_whose_data_source_fails_answers_with_the_loaders_preview_error()
    {
        var previewer = new Mock<IDependencyUpdatingLoaderSourcePreviewer>();
        // Matches only Regular size with processed data off; the controller's call for a 10-row
        // preview must take that form for the exception to fire.
        previewer.Setup(p => p.Preview(SourcePreviewSize.Regular, false, It.IsAny<CancellationToken>()))
                 .ThrowsAsync(new DataSourceException("Login failed"));
        var builder = ModellerModuleContainerTests.PluginContainer();
        builder.RegisterInstance(Serilog.Core.Logger.None).As<Serilog.ILogger>();
        builder.RegisterInstance(Mock.Of<IPipeline>()).As<IPipeline>();
        builder.RegisterInstance(previewer.Object).As<IDependencyUpdatingLoaderSourcePreviewer>();
        // The loader controller also needs a read-only model, a preview invalidator and a licence
        // usage provider from the container.
        builder.RegisterInstance(Mock.Of<IReadOnlyModel>()).As<IReadOnlyModel>();
        builder.RegisterInstance(Mock.Of<IPreviewFileGenerator>()).As<IPreviewFileGenerator>();
        builder.RegisterInstance(Mock.Of<IDownloadNotifier>()).As<IDownloadNotifier>();
        builder.RegisterInstance(Mock.Of<ILoaderPreviewInvalidator>()).As<ILoaderPreviewInvalidator>();
        builder.RegisterInstance(Mock.Of<IDataSourceLicenseUsageProvider>()).As<IDataSourceLicenseUsageProvider>();
        builder.RegisterType<LoaderPreviewController>();

        // The row limit 10 is passed directly rather than in a request object.
        var result = await builder.Build().Resolve<LoaderPreviewController>().Preview(10, CancellationToken.None);

        var error = Assert.IsType<PreviewErrorViewModel>(result.Data);
        // The same loader error text as the step preview, here built with FormatLocal.
        Assert.Equal(PipelineText.PreviewError_Loader.FormatLocal(ModellerText.Type_DataSource, "Login failed"), error.ErrorMessage);
    }

    // The data source page's table preview: the controller resolves from the plug-in's container through the
    // error-catching generator, so a failing source answers with the data-source preview error.
    [Fact]
    public async Task A_data_source_table_preview_whose_source_fails_answers_with_the_preview_error()
    {
        var previewer = new Mock<IDataSourceResourceTablePreviewer>();
        // Matches any configured data source and table id at Regular size; the fully qualified
        // VirtualTableId keeps it apart from any other type of that name.
        previewer.Setup(p => p.Preview(It.IsAny<IConfiguredDataSource>(), It.IsAny<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId>(), SourcePreviewSize.Regular, It.IsAny<CancellationToken>()))
                 .ThrowsAsync(new DataSourceException("Login failed"));
        var builder = ModellerModuleContainerTests.PluginContainer();
        builder.RegisterInstance(Serilog.Core.Logger.None).As<Serilog.ILogger>();
        builder.RegisterInstance(Mock.Of<IConfiguredDataSource>()).As<IConfiguredDataSource>();
        builder.RegisterInstance(previewer.Object).As<IDataSourceResourceTablePreviewer>();
        builder.RegisterInstance(Mock.Of<IDataSourceSqlPreviewGenerator>()).As<IDataSourceSqlPreviewGenerator>();
        builder.RegisterInstance(Mock.Of<IPreviewFileGenerator>()).As<IPreviewFileGenerator>();
        builder.RegisterInstance(Mock.Of<IDownloadNotifier>()).As<IDownloadNotifier>();
        builder.RegisterInstance(Mock.Of<ICacheProvider>()).As<ICacheProvider>();
        builder.RegisterType<DataSourcePreviewController>();

        // The controller takes the table's encoded id string, not the VirtualTableId object.
        var tableId = new Pelvazo.DataSource.Api.Common.Schema.VirtualTableId("dbo", "Orders").EncodedId;
        var result = await builder.Build().Resolve<DataSourcePreviewController>().Preview(tableId, 10, CancellationToken.None);

        var error = Assert.IsType<PreviewErrorViewModel>(result.Data);
        // This page uses the general modeller preview error text, not the pipeline's loader text.
        Assert.Equal(ModellerText.PreviewError.FormatWith(ModellerText.Type_DataSource, "Login failed"), error.ErrorMessage);
    }
}
