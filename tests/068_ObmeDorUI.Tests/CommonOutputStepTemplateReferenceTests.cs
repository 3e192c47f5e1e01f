/*
 * Hydrates common output step template references through the plug-in container, with mocked
 * resource reads and ancestry. A reference resolves only when its template's ancestry includes the
 * current model's properties. In that case the reference name and the state's last known columns
 * are refreshed from the template. A template under another model resolves to nothing, the
 * reference keeps the state's name, and it has no last known state.
 */
using System;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Xunit;

namespace ObmeDor.UI.Tests;

public class CommonOutputStepTemplateReferenceTests
{
    // A common output step's template reference, hydrated as the plug-in's container hydrates it for the model's
    // pipelines (ModellerModule's PipelineReferenceFactory, ReadOnlyModelFactory), resolves the template stored under
    // the model and refreshes its name and last known columns; a template that now sits under another model is not
    // resolved and the reference keeps its last known state.
    [Fact]
    public void A_common_output_steps_template_resolves_only_under_its_own_model()
    {
        // The static type-info manager is set before any resource is built, because Resource
        // construction reads type info from it.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        var model = new ModelResource { Id = Guid.NewGuid(), Data = new ModelState(new ModelName(new LocalizableString("Sales"))) };
        var otherModel = new ModelResource { Id = Guid.NewGuid(), Data = new ModelState(new ModelName(new LocalizableString("Finance"))) };
        var column = new CommonPipelineColumn(CommonPipelineColumnId.New(), new LocalizableString("Amount"), new LocalizableString(""), default, false);
        var template = Template("Invoice lines", column);
        // Both templates share one column, so the two cases differ only in where their ancestry
        // places them.
        var movedTemplate = Template("Budget lines", column);

        var resources = new Mock<IInsecureResourceService>();
        resources.Setup(r => r.GetResourceForRead(template.Id)).Returns(template);
        resources.Setup(r => r.GetResourceForRead(movedTemplate.Id)).Returns(movedTemplate);
        var ancestry = new Mock<IResourceAncestryService>();
        // The ancestry puts the first template under the current model and the second under the
        // other model; only the first matches the model the provider below returns.
        ancestry.Setup(a => a.AncestryProperties(template.Properties)).Returns(new[] { model.Properties });
        ancestry.Setup(a => a.AncestryProperties(movedTemplate.Properties)).Returns(new[] { otherModel.Properties });

        var builder = ModellerModuleContainerTests.PluginContainer();
        builder.RegisterInstance(resources.Object).As<IInsecureResourceService>();
        builder.RegisterInstance(ancestry.Object).As<IResourceAncestryService>();
        // The container's model provider wraps the current model, so its properties are what the
        // hydrated reference looks for in a template's ancestry.
        builder.RegisterInstance(new ModelResourceModelResourceProvider(model)).As<IModelResourceProvider>();
        var hydrater = builder.Build().Resolve<ICommonOutputStepTemplateReferenceHydrater>();

        var state = new CommonOutputStepTemplateReferenceState { Name = new LocalizableString("old name") };
        // The state is pointed at the template's id, and hydration loads that resource through
        // GetResourceForRead.
        state.RedirectToPersistedResource(template.Id);
        var reference = hydrater.Hydrate(state);
        Assert.True(reference.IsValid);
        Assert.Equal(template.Id, reference.Resolve().Single().Id);
        // The state's name was "old name", so reading the template's name here shows the reference
        // was refreshed on resolve.
        Assert.Equal("Invoice lines", reference.Name.DefaultCultureValue);
        // The last known columns are written back into the state object itself, not only into the
        // reference.
        Assert.Equal("Amount", state.LastKnownTemplateState.Columns.Single().Name.DefaultCultureValue);

        var movedState = new CommonOutputStepTemplateReferenceState { Name = new LocalizableString("Budget") };
        movedState.RedirectToPersistedResource(movedTemplate.Id);
        var moved = hydrater.Hydrate(movedState);
        Assert.False(moved.IsValid);
        Assert.Empty(moved.Resolve());
        // The reference shows the name stored in the state, "Budget", rather than the template's
        // name.
        Assert.Equal("Budget", moved.Name.DefaultCultureValue);
        Assert.Null(moved.LastKnownState);
    }

    /// <summary>
    /// Each template gets a fresh id, the given name and the one shared column, so the ancestry
    /// mocks can be keyed on its properties.
    /// </summary>
    private static CommonPipelineDefinitionResource Template(string name, CommonPipelineColumn column) =>
        new CommonPipelineDefinitionResource
        {
            Id = Guid.NewGuid(),
            Name = new LocalizableString(name),
            Data = new CommonPipelineDefinitionState { Columns = new[] { column } }
        };
}
