/*
 * Tests solution folders and merges against mocked persistence and resource searches. Converting a
 * model to a solution folder is checked for where the folder lands, which time zone it carries and
 * what gets stored. ModelMergeValidationRules is checked through
 * UnpublishedValidatedSolutionFolderWithErrorsProvider, which is fed the folder, its merges,
 * models and pipelines by IInsecureResourceService searches filtered by resource type.
 * ConfigureMergesJob with AutoWireMergeConfigurations is checked for creating a new merge or
 * extending an existing one. The constructor turns the Merge switch on and stubs the type registry
 * before each test, and Pipeline and NewModel build the fixtures.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Moq;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Controllers.Helper.Solution;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.SolutionFolder;
using ObmeDor.UI.Validation.Model;
using Pelvazo.Collections;
using Pelvazo.FeatureSwitching;
using Xunit;

namespace ObmeDor.UI.Tests;

/// <summary>
/// Implements IDisposable so xUnit calls Dispose after each test, replacing the feature switch
/// provider the constructor set.
/// </summary>
public class SolutionFolderMergeTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for every test, so this setup runs before each one.
    /// </summary>
    public SolutionFolderMergeTests()
    {
        // Any type lookup yields a NullResourceTypeInfo; Dispose does not reset this static.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        // Only the Merge switch key is set up to return true; other keys get Moq's default value.
        FeatureSwitchOverrides.SetOverrideProvider(Mock.Of<IFeatureSwitchOverrideProvider>(p => p.GetOverride(ModellerCoreSwitch.Merge.Key) == true));
    }

    /// <summary>
    /// Hands null to SetOverrideProvider after each test, replacing the mock provider that forced
    /// the Merge switch on.
    /// </summary>
    public void Dispose() => FeatureSwitchOverrides.SetOverrideProvider(null);

    // Converting a model: a solution folder takes the model's place (its parent and time zone) and the model moves into it.
    [Fact]
    public void A_model_converted_to_a_solution_folder_moves_into_a_new_folder_in_its_place()
    {
        // The folder the model starts in; the new solution folder must end up under it.
        var parent = new Folder { Id = Guid.NewGuid(), Name = new LocalizableString("Public") };
        var model = NewModel("Sales");
        model.Parent = parent;
        // A zone other than the factory folder's UTC, so the assertion below shows the folder took
        // the model's zone.
        model.Data.TimeZoneId = new BclTimeZoneId("Tokyo Standard Time");
        // Loose mock: calls are only recorded, for the Verify checks at the end.
        var persistence = new Mock<IPersistenceManager>();

        // The factory mock returns one preset folder whose zone is UTC; the converter has to give
        // it the model's zone.
        new ConvertModelToSolutionFolder(Mock.Of<IResourceFactory>(f => f.Create<SolutionFolderResource>() == new SolutionFolderResource { Id = Guid.NewGuid(), Data = new SolutionFolderState(new BclTimeZoneId("UTC")) }), persistence.Object)
            .Convert(model);

        // After conversion the model's parent must be the created folder rather than the original
        // Public folder.
        var folder = Assert.IsType<SolutionFolderResource>(model.Parent);
        Assert.Equal(parent.Id, folder.Parent.Id);
        Assert.Equal("Tokyo Standard Time", folder.Data.TimeZoneId.Value);
        // The folder must be created through persistence, and the moved model saved with
        // ResourceRevision.Amend.
        persistence.Verify(p => p.CreateResource(folder));
        persistence.Verify(p => p.SaveResource(model, ResourceRevision.Amend));
    }

    // The folder is stored once, when it is created, so the model's time zone must be on it by then.
    [Fact]
    public void A_model_converted_to_a_solution_folder_creates_the_folder_with_the_models_time_zone()
    {
        var model = NewModel("Sales");
        model.Parent = new Folder { Id = Guid.NewGuid(), Name = new LocalizableString("Public") };
        model.Data.TimeZoneId = new BclTimeZoneId("Tokyo Standard Time");
        // Filled inside the CreateResource callback, so it holds the zone as it was at creation
        // time, not after.
        string created = null;
        var persistence = new Mock<IPersistenceManager>();
        // The cast expects the only created resource to be the solution folder; any other type
        // would throw inside the callback.
        persistence.Setup(p => p.CreateResource(It.IsAny<Resource>())).Callback<Resource>(r => created = ((SolutionFolderResource)r).Data.TimeZoneId.Value);

        new ConvertModelToSolutionFolder(Mock.Of<IResourceFactory>(f => f.Create<SolutionFolderResource>() == new SolutionFolderResource { Id = Guid.NewGuid(), Data = new SolutionFolderState(new BclTimeZoneId("UTC")) }), persistence.Object)
            .Convert(model);

        // Had the zone been set after CreateResource, created would still read UTC here.
        Assert.Equal("Tokyo Standard Time", created);
    }

    // Merge rules: a merge whose target pipeline is gone from its model yields the model's "does not exist" rule.
    [Fact]
    public void A_merge_targeting_a_missing_pipeline_gives_a_validation_error()
    {
        // The folder the provider finds; its id keys the merge and model searches below.
        var folder = new SolutionFolderResource { Id = Guid.NewGuid(), Data = new SolutionFolderState(new BclTimeZoneId("UTC")) };
        var model = NewModel("Sales");
        // The target pipeline reference uses fresh ids that match no pipeline, which is what makes
        // the target missing.
        var merge = new MergeResource
        {
            Id = Guid.NewGuid(), Name = new LocalizableString("Merge Sales_Orders"),
            Data = new MergeState(new ModelPipelineReferenceState(new ModelReferenceState(model.Id, "Sales"), new PipelineReferenceState(new DomainObjectId(Guid.NewGuid()), Guid.NewGuid(), "Orders")), [], [], [])
        };
        // Loose mock: the two catch-all setups return empty for any search that no later, more
        // specific setup matches, since Moq uses the last matching setup.
        var insecure = new Mock<IInsecureResourceService>();
        insecure.Setup(s => s.SearchDescendantResources(It.IsAny<Guid>(), It.IsAny<ISearchFilter[]>())).Returns([]);
        insecure.Setup(s => s.SearchChildResources(It.IsAny<Guid>(), It.IsAny<ISearchFilter[]>())).Returns([]);
        // Matched when the filter array holds a merge type filter; with the folder id this yields
        // the one merge.
        insecure.Setup(s => s.SearchDescendantResources(folder.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<MergeResource>)))).Returns([merge]);
        // The model is found but has no pipelines, because its pipeline search falls through to
        // the empty catch-all.
        insecure.Setup(s => s.SearchDescendantResources(folder.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<ModelResource>)))).Returns([model]);
        // The folder comes from the solution folder provider mock; IReadOnlyModelFactory is an
        // unconfigured mock.
        var provider = new UnpublishedValidatedSolutionFolderWithErrorsProvider(
            Mock.Of<ISolutionFolderResourceProvider>(p => p.FindSolutionFolderResource() == MaybeEx.Maybe(folder)), insecure.Object, Mock.Of<IReadOnlyModelFactory>());

        // Assert.Single fails unless this setup produces exactly one rule.
        var rule = Assert.Single(new ModelMergeValidationRules(provider, Mock.Of<IReadOnlyModel>()).Rules);

        // Validate returns a task of a three-part tuple; .Result blocks for it and only the code
        // is checked.
        var (code, _, _) = rule.Validate(CancellationToken.None).Result;
        Assert.Equal(ValidationCode.ModelDoesNotExist, code);
        // Severity belongs to the rule itself and is read after validation.
        Assert.Equal(Severity.Error, rule.Severity);
    }

    // Merge rules: an additional pipeline taken from the published form of the merge's own target model is a merge
    // within one model.
    [Fact]
    public void A_merge_taking_an_additional_pipeline_from_its_own_target_model_gives_a_merging_within_model_error()
    {
        var folder = new SolutionFolderResource { Id = Guid.NewGuid(), Data = new SolutionFolderState(new BclTimeZoneId("UTC")) };
        var definition = new CommonPipelineDefinitionResource { Id = Guid.NewGuid(), Name = new LocalizableString("Orders") };
        var model = NewModel("Sales");
        var pipeline = Pipeline("Orders", definition);
        // The published copy shares the model's state object and is found as a child of the model
        // below.
        var published = new PublishedModelResource { Id = Guid.NewGuid(), Name = new LocalizableString("Sales - Published"), Data = model.Data };
        // Reuses the pipeline's name and state, so the published pipeline carries the same
        // pipeline data id.
        var publishedPipeline = new PublishedPipelineResource { Id = Guid.NewGuid(), Name = pipeline.Name, Data = pipeline.Data };
        // One reference serves both as merge target and as the additional pipeline, so the merge
        // draws from its own model.
        var orders = new ModelPipelineReferenceState(new ModelReferenceState(model.Id, "Sales"), new PipelineReferenceState(pipeline.Data.Id, pipeline.Id, "Orders"));
        var merge = new MergeResource
        {
            Id = Guid.NewGuid(), Name = new LocalizableString("Merge Sales_Orders"),
            Data = new MergeState(orders, [new AdditionalPipeline(orders, ImmutableDictionary<ColumnId, (ColumnId, DisplayName)>.Empty, ImmutableDictionary<ColumnId, (ColumnId, DisplayName)>.Empty)], [], [])
        };
        var insecure = new Mock<IInsecureResourceService>();
        insecure.Setup(s => s.SearchDescendantResources(It.IsAny<Guid>(), It.IsAny<ISearchFilter[]>())).Returns([]);
        insecure.Setup(s => s.SearchChildResources(It.IsAny<Guid>(), It.IsAny<ISearchFilter[]>())).Returns([]);
        insecure.Setup(s => s.SearchDescendantResources(folder.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<MergeResource>)))).Returns([merge]);
        insecure.Setup(s => s.SearchDescendantResources(folder.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<ModelResource>)))).Returns([model]);
        // These three setups give the model a published form holding the same pipeline as the
        // unpublished one.
        insecure.Setup(s => s.SearchChildResources(model.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<PublishedModelResource>)))).Returns([published]);
        insecure.Setup(s => s.SearchDescendantResources(model.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<PipelineResource>)))).Returns([pipeline]);
        insecure.Setup(s => s.SearchDescendantResources(published.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<PublishedPipelineResource>)))).Returns([publishedPipeline]);
        var provider = new UnpublishedValidatedSolutionFolderWithErrorsProvider(
            Mock.Of<ISolutionFolderResourceProvider>(p => p.FindSolutionFolderResource() == MaybeEx.Maybe(folder)), insecure.Object, Mock.Of<IReadOnlyModelFactory>());

        var rule = Assert.Single(new ModelMergeValidationRules(provider, Mock.Of<IReadOnlyModel>()).Rules);

        var (code, _, _) = rule.Validate(CancellationToken.None).Result;
        Assert.Equal(ValidationCode.MergingWithinModel, code);
    }

    // Merge rules: an additional pipeline taken from a model that was never published gives the warning that names
    // that model as unpublished.
    [Fact]
    public void A_merge_taking_an_additional_pipeline_from_an_unpublished_model_gives_a_model_not_published_warning()
    {
        var folder = new SolutionFolderResource { Id = Guid.NewGuid(), Data = new SolutionFolderState(new BclTimeZoneId("UTC")) };
        var definition = new CommonPipelineDefinitionResource { Id = Guid.NewGuid(), Name = new LocalizableString("Orders") };
        // Both pipelines are built on the same definition, so their output steps point at the same
        // template.
        var (model, pipeline) = (NewModel("Sales"), Pipeline("Orders", definition));
        // No PublishedModelResource setup exists for other, so its child search falls through to
        // the empty catch-all.
        var (other, otherPipeline) = (NewModel("Sales US"), Pipeline("US orders", definition));
        var merge = new MergeResource
        {
            Id = Guid.NewGuid(), Name = new LocalizableString("Merge Sales_Orders"),
            Data = new MergeState(new ModelPipelineReferenceState(new ModelReferenceState(model.Id, "Sales"), new PipelineReferenceState(pipeline.Data.Id, pipeline.Id, "Orders")),
                [new AdditionalPipeline(new ModelPipelineReferenceState(new ModelReferenceState(other.Id, "Sales US"), new PipelineReferenceState(otherPipeline.Data.Id, otherPipeline.Id, "US orders")),
                    ImmutableDictionary<ColumnId, (ColumnId, DisplayName)>.Empty, ImmutableDictionary<ColumnId, (ColumnId, DisplayName)>.Empty)], [], [])
        };
        var insecure = new Mock<IInsecureResourceService>();
        insecure.Setup(s => s.SearchDescendantResources(It.IsAny<Guid>(), It.IsAny<ISearchFilter[]>())).Returns([]);
        insecure.Setup(s => s.SearchChildResources(It.IsAny<Guid>(), It.IsAny<ISearchFilter[]>())).Returns([]);
        insecure.Setup(s => s.SearchDescendantResources(folder.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<MergeResource>)))).Returns([merge]);
        // Both models are descendants of the folder, so the additional pipeline's model is found
        // and only its publication is missing.
        insecure.Setup(s => s.SearchDescendantResources(folder.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<ModelResource>)))).Returns([model, other]);
        insecure.Setup(s => s.SearchDescendantResources(model.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<PipelineResource>)))).Returns([pipeline]);
        insecure.Setup(s => s.SearchDescendantResources(other.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<PipelineResource>)))).Returns([otherPipeline]);
        var provider = new UnpublishedValidatedSolutionFolderWithErrorsProvider(
            Mock.Of<ISolutionFolderResourceProvider>(p => p.FindSolutionFolderResource() == MaybeEx.Maybe(folder)), insecure.Object, Mock.Of<IReadOnlyModelFactory>());

        var rule = Assert.Single(new ModelMergeValidationRules(provider, Mock.Of<IReadOnlyModel>()).Rules);

        var (code, _, _) = rule.Validate(CancellationToken.None).Result;
        Assert.Equal(ValidationCode.ModelIsNotPublished, code);
        // Unlike the missing target case, this rule has warning severity.
        Assert.Equal(Severity.Warning, rule.Severity);
    }

    // The model wizard's merge wiring: a model created in a solution folder beside one other model gets a merge, kept in
    // the folder, from its pipeline into the other model's pipeline built on the same common pipeline definition.
    [Fact]
    public async Task The_configure_merges_job_merges_the_new_models_pipeline_into_the_primary_models()
    {
        var folder = new SolutionFolderResource { Id = Guid.NewGuid(), Data = new SolutionFolderState(new BclTimeZoneId("UTC")) };
        var definition = new CommonPipelineDefinitionResource { Id = Guid.NewGuid(), Name = new LocalizableString("Orders") };
        var (primary, primaryPipeline) = (NewModel("Sales"), Pipeline("Orders", definition));
        var (created, createdPipeline) = (NewModel("Sales US"), Pipeline("US orders", definition));
        // The wizard's parent is the folder whose id the resource searches below are set up for.
        var wizard = new ModelWizardResource { Id = Guid.NewGuid(), Parent = folder };
        // ModelResource is set through reflection to the created model, the one whose pipeline
        // should join the merge.
        typeof(ModelWizardResource).GetProperty(nameof(ModelWizardResource.ModelResource))!.SetValue(wizard, created);
        // Uses IUserResourceService here, not the insecure service of the validation tests.
        var resources = new Mock<IUserResourceService>();
        resources.Setup(s => s.GetResourceForRead(folder.Id)).Returns(folder);
        resources.Setup(s => s.GetResourceForRead(definition.Id)).Returns(definition);
        // Catch-all: any search not matched below, including a merge search under the folder,
        // returns nothing, so no merge exists yet.
        resources.Setup(s => s.SearchDescendantResources(It.IsAny<Guid>(), It.IsAny<ISearchFilter[]>())).Returns([]);
        // The folder's models are listed as primary then created; the test expects Sales, the
        // first, to become the merge target.
        resources.Setup(s => s.SearchDescendantResources(folder.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<ModelResource>)))).Returns([primary, created]);
        resources.Setup(s => s.SearchDescendantResources(primary.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<PipelineResource>)))).Returns([primaryPipeline]);
        resources.Setup(s => s.SearchDescendantResources(created.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<PipelineResource>)))).Returns([createdPipeline]);
        // Loose repository: Create is not stubbed, only verified at the end.
        var repository = new Mock<IResourceRepository>();

        var job = new ConfigureMergesJob(new AutoWireMergeConfigurations(resources.Object, repository.Object), wizard);
        // Logger.None discards the job's log output.
        await job.RunAsync(Serilog.Core.Logger.None, CancellationToken.None);

        // Checked before Verify, so a failing job shows up as an error result and not only as a
        // missing Create call.
        Assert.NotEqual(JobResult.Error, job.Result);

        // The new merge must live in the folder, target the primary pipeline and hold the created
        // pipeline as its only additional pipeline.
        repository.Verify(r => r.Create(It.Is<MergeResource>(m => m.Parent == folder
            && m.Data.MergeTarget.PipelineReference.ResourceId == primaryPipeline.Id
            && m.Data.AdditionalPipelines.Single().Pipeline.PipelineReference.ResourceId == createdPipeline.Id)));
    }

    // A model created beside a merge that already targets the primary model's pipeline joins that merge, and no second
    // merge is made.
    [Fact]
    public async Task A_new_model_joins_the_merge_already_targeting_the_primary_pipeline_and_no_other_merge_is_made()
    {
        var folder = new SolutionFolderResource { Id = Guid.NewGuid(), Data = new SolutionFolderState(new BclTimeZoneId("UTC")) };
        var definition = new CommonPipelineDefinitionResource { Id = Guid.NewGuid(), Name = new LocalizableString("Orders") };
        var (primary, primaryPipeline) = (NewModel("Sales"), Pipeline("Orders", definition));
        var (created, createdPipeline) = (NewModel("Sales US"), Pipeline("US orders", definition));
        // An existing merge in the folder that targets primary's pipeline and has no additional
        // pipelines yet.
        var merge = new MergeResource
        {
            Id = Guid.NewGuid(), Name = new LocalizableString("Merge Sales_Orders"), Parent = folder,
            Data = new MergeState(new ModelPipelineReferenceState(new ModelReferenceState(primary.Id, "Sales"), new PipelineReferenceState(primaryPipeline.Data.Id, primaryPipeline.Id, "Orders")), [], [], [])
        };
        var wizard = new ModelWizardResource { Id = Guid.NewGuid(), Parent = folder };
        typeof(ModelWizardResource).GetProperty(nameof(ModelWizardResource.ModelResource))!.SetValue(wizard, created);
        var resources = new Mock<IUserResourceService>();
        resources.Setup(s => s.GetResourceForRead(folder.Id)).Returns(folder);
        resources.Setup(s => s.GetResourceForRead(definition.Id)).Returns(definition);
        resources.Setup(s => s.SearchDescendantResources(It.IsAny<Guid>(), It.IsAny<ISearchFilter[]>())).Returns([]);
        resources.Setup(s => s.SearchDescendantResources(folder.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<ModelResource>)))).Returns([primary, created]);
        // Unlike the previous test, the folder's merge search now returns the existing merge.
        resources.Setup(s => s.SearchDescendantResources(folder.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<MergeResource>)))).Returns([merge]);
        resources.Setup(s => s.SearchDescendantResources(primary.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<PipelineResource>)))).Returns([primaryPipeline]);
        resources.Setup(s => s.SearchDescendantResources(created.Id, It.Is<ISearchFilter[]>(f => f.Any(x => x is CachedResourceTypeFilter<PipelineResource>)))).Returns([createdPipeline]);
        var repository = new Mock<IResourceRepository>();

        var job = new ConfigureMergesJob(new AutoWireMergeConfigurations(resources.Object, repository.Object), wizard);
        await job.RunAsync(Serilog.Core.Logger.None, CancellationToken.None);

        Assert.NotEqual(JobResult.Error, job.Result);
        // The job changes the existing merge object in place; its additional pipelines now hold
        // the created pipeline alone.
        Assert.Equal(createdPipeline.Id, merge.Data.AdditionalPipelines.Single().Pipeline.PipelineReference.ResourceId);
        // Times.Never: the existing merge is extended instead of a new one being created.
        repository.Verify(r => r.Create(It.IsAny<MergeResource>()), Times.Never);
    }

    /// <summary>
    /// Builds a pipeline resource that loads dbo.Order from a data source named ERP with a full
    /// refresh and ends in a common output step whose template points at the given definition.
    /// </summary>
    private static PipelineResource Pipeline(string name, CommonPipelineDefinitionResource definition)
    {
        // The database name is the display name with spaces removed, so "US orders" becomes
        // "USorders".
        var state = new PipelineState(new PipelineName(new LocalizableString(name), new DatabaseName(name.Replace(" ", "")), true),
            new FromDataSourceTableLoaderState(new DataSourceReferenceState(DomainObjectId.New(), Guid.NewGuid(), "ERP"), new VirtualTableId("dbo", "Order"), AdditionalTablesSelection.Empty, SourceLoadType.FullRefresh));
        // The output step starts with an empty table schema and a fresh id.
        var output = new CommonOutputStepState(Guid.NewGuid(), "Output", new PipelineTableSchema());
        // The template reference is a mock whose only set member is ResourceId, equal to the
        // definition's id.
        output.CommonOutputTransformSettings.Template = MaybeEx.Maybe(Mock.Of<ICommonOutputStepTemplateReferenceState>(t => t.ResourceId == definition.Id));
        // The step is added to the state before the state is wrapped in the resource.
        state.AddStep(output);
        // The resource id is a fresh Guid, separate from the state's own Id that pipeline
        // references also record.
        return new PipelineResource { Id = Guid.NewGuid(), Name = new LocalizableString(name), Data = state };
    }

    /// <summary>
    /// A model with a fresh id and no parent, its name used both as resource name and as model
    /// name.
    /// </summary>
    private static ModelResource NewModel(string name) =>
        new() { Id = Guid.NewGuid(), Name = new LocalizableString(name), Data = new ModelState(new ModelName(new LocalizableString(name))) };
}
