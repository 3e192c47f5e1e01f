/*
 * Checks that the import-or-paste handler gives a pasted pipeline a new domain id when another
 * pipeline under the target model already holds it. The resource service mock returns the model
 * and the existing pipeline's properties. The pasted resource's data id and its properties'
 * PipelineId must both move to the same new value.
 */
using System;
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.DataSource.Api.Common.Schema;
using Xunit;

namespace ObmeDor.UI.Tests;

public class PipelineImportOrPasteHandlerTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so the static type-info manager is set before
    /// each one.
    /// </summary>
    public PipelineImportOrPasteHandlerTests()
    {
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
    }

    // A pipeline pasted into a model where another pipeline already holds its domain id takes a new id.
    [Fact]
    public void A_pasted_pipeline_whose_id_another_pipeline_of_the_model_holds_gets_a_new_id()
    {
        // The target model resource, returned by id through the resource service mock.
        var model = new ModelResource { Id = Guid.NewGuid(), Name = new LocalizableString("Sales"), Data = new ModelState(new ModelName(new LocalizableString("Sales"))) };
        var existing = Pipeline("Orders");
        // Both pipelines share the name Orders; the clash the test sets up is only in the domain
        // id.
        var pasted = Pipeline("Orders");
        var pastedId = pasted.Data.Id.Value;
        ((PipelineResourceProperties)existing.Properties.ExtendedProperties.Value).PipelineId = pastedId;
        var resources = new Mock<IInsecureResourceService>();
        resources.Setup(s => s.GetResourceForRead(model.Id)).Returns(model);
        // The existing pipeline's properties come back as the model's descendants whatever filters
        // are passed.
        resources.Setup(s => s.SearchDescendantResourceProperties(model.Id, It.IsAny<ISearchFilter[]>())).Returns(new[] { existing.Properties });

        // The handler is built with null for its second dependency and mocks for the rest. It is
        // run as a copy-paste into the model.
        new PipelineImportOrPasteHandler(resources.Object, null, Mock.Of<IUserProvider>(), Mock.Of<ILifetimeScope>(), Serilog.Core.Logger.None)
            .OnPreImportOrPaste(pasted, PasteSource.Copy, model);

        Assert.NotEqual(pastedId, pasted.Data.Id.Value);
        // The properties must carry the new id too, so the two stay in step.
        Assert.Equal(pasted.Data.Id.Value, ((PipelineResourceProperties)pasted.Properties.ExtendedProperties.Value).PipelineId);
    }

    /// <summary>
    /// Builds a pipeline resource with a fresh resource Id, loading from a data source table; the
    /// name is used as display and database name.
    /// </summary>
    private static PipelineResource Pipeline(string name)
    {
        var state = new PipelineState(new PipelineName(new LocalizableString(name), new DatabaseName(name), true),
            new FromDataSourceTableLoaderState(new DataSourceReferenceState(DomainObjectId.New(), Guid.NewGuid(), "ERP"), new VirtualTableId("dbo", "Order"), AdditionalTablesSelection.Empty, SourceLoadType.FullRefresh));
        return new PipelineResource { Id = Guid.NewGuid(), Name = new LocalizableString(name), Data = state };
    }
}
