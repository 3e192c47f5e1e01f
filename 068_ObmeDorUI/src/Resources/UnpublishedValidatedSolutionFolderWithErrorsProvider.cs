/*
 * Builds a validated set of merges for the solution folder from the merge and model resources
 * found beneath it. It returns Ok(None) when the merge switch is off, no folder is found, or the
 * folder holds no merges. GetSolutionFolder finds the folder, and ResolveResourcesUnderSolution
 * gathers and splits the descendant resources, pairing each model with its first published child.
 * Each merge's target and additional pipeline references are then resolved, and the merges are
 * checked to share one target model and to use no model twice. SolutionFolderToDomainModel then
 * turns the resolved merges into read-only models, pipelines and columns, and every failure comes
 * back as a list of ISolutionFolderError.
 */
namespace ObmeDor.UI.Resources;

using OneOf;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Helper;

public class UnpublishedValidatedSolutionFolderWithErrorsProvider : IValidatedSolutionFolderWithErrorsProvider
{
    /// <summary>
    /// Yields the solution folder resource, if any, that the provider works on.
    /// </summary>
    private readonly ISolutionFolderResourceProvider solutionFolderResourceProvider;
    /// <summary>
    /// Searches child and descendant resources by parent id; every resource lookup in this class
    /// goes through it.
    /// </summary>
    private readonly IInsecureResourceService insecureResourceService;
    /// <summary>
    /// Builds IReadOnlyModel instances from model or published model resources during the
    /// domain-model step.
    /// </summary>
    private readonly IReadOnlyModelFactory readOnlyModelFactory;

    public UnpublishedValidatedSolutionFolderWithErrorsProvider(
        ISolutionFolderResourceProvider solutionFolderResourceProvider,
        IInsecureResourceService insecureResourceService,
        IReadOnlyModelFactory readOnlyModelFactory)
    {
        this.solutionFolderResourceProvider = solutionFolderResourceProvider;
        this.insecureResourceService = insecureResourceService;
        this.readOnlyModelFactory = readOnlyModelFactory;
    }

    /// <summary>
    /// The result has three outcomes: Ok(None) when there is nothing to validate, Ok(Some folder)
    /// when every check passes, or Error with the collected solution folder errors.
    /// </summary>
    public Result<Maybe<ValidatedSolutionFolder>, IEnumerable<ISolutionFolderError>> GetSolutionFolder()
    {
        // When the merge switch is off, the method returns Ok(None) and searches no resources.
        if (ObmeDor.Core.ModellerCoreSwitch.Merge.Enabled is false)
        {
            return NoResult<ValidatedSolutionFolder>();
        }

        // A missing folder is not an error; it maps to Ok(None) below.
        Maybe<SolutionFolderResource> maybeSolutionFolder = this.solutionFolderResourceProvider.FindSolutionFolderResource();

        return maybeSolutionFolder.Match(
            solutionFolder => ProcessSolutionFolder(solutionFolder),
            () => NoResult<ValidatedSolutionFolder>());
    }

    private Result<Maybe<ValidatedSolutionFolder>, IEnumerable<ISolutionFolderError>> ProcessSolutionFolder(
        SolutionFolderResource solutionFolder)
    {
        // The inner Maybe is None when the folder has no merge resources, so a folder with models
        // only still gives Ok(None) rather than an error.
        Result<Maybe<IReadOnlyList<(MergeResource, ResolvedSolutionFolderMerge<ModelResource>)>>, IEnumerable<ISolutionFolderError>> solutionMergesResult = ResolveResourcesUnderSolution(solutionFolder);

        // Error lists from resolution are passed through unchanged; only a non-empty resolved list
        // goes on to domain-model conversion.
        return solutionMergesResult.Match(
            maybeSolutionFolderResource => maybeSolutionFolderResource.Match(
                solutionFolderResource => SolutionFolderToDomainModel(solutionFolderResource)
                    .Select(folder => MaybeEx.Maybe(folder)),
                () => NoResult<ValidatedSolutionFolder>()),
            e => Result<Maybe<ValidatedSolutionFolder>, IEnumerable<ISolutionFolderError>>.Error(e));
    }

    /// <summary>
    /// Returns None when there are no merges; otherwise it returns each merge paired with its
    /// resolved form, but only if every merge resolves and both cross-merge checks pass.
    /// </summary>
    private Result<Maybe<IReadOnlyList<(MergeResource merge, ResolvedSolutionFolderMerge<ModelResource> resolvedMerge)>>,
        IEnumerable<ISolutionFolderError>> ResolveResourcesUnderSolution(SolutionFolderResource solutionFolderResource)
    {
        (ImmutableList<MergeResource> mergeResources, ImmutableList<(ModelResource, Maybe<PublishedModelResource>)> modelResources) =
            AllModelAndMergeResources(solutionFolderResource)
                .Select(
                    resource => resource.Match<OneOf<MergeResource, (ModelResource model, Maybe<PublishedModelResource>)>>(
                        mergeResource => mergeResource,
                        model => GetPublishedModel(model)))
                .Aggregate(
                    EmptyResult<MergeResource, (ModelResource model, Maybe<PublishedModelResource> publishedModel)>(),
                    AddToTypedList);

        // Views the immutable model list as IReadOnlyList so it can be handed to ValidateMerge for
        // every merge.
        IReadOnlyList<(ModelResource model, Maybe<PublishedModelResource> publishedModelResource)> models = modelResources;

        // Returning None here guarantees that any list passed on is non-empty, which
        // SolutionFolderToDomainModel relies on when it calls First().
        if (mergeResources.None())
        {
            return Maybe.None<IReadOnlyList<(MergeResource, ResolvedSolutionFolderMerge<ModelResource>)>>();
        }

        // Each merge is resolved against the same model list. The resolved merges are then checked
        // to target one model, and after that, checked so that no model appears twice within a
        // merge. The pairs are kept so later errors can name the MergeResource.
        return mergeResources
            .TraverseResultAEnumerable(merge => ValidateMerge(merge, models).Select(
                vm => (merge, vm)))
            .Select(m => m.ToReadOnlyList())
            .Select(
                validatedMerges => (
                    validatedMerges,
                    resolvedMerges: validatedMerges.Select(p => p.Item2).ToReadOnlyList()))
            .SelectMany(
                a => AllTargetSameModel(a.resolvedMerges),
                (a, _1) => (a.validatedMerges, a.resolvedMerges, _1))
            .SelectMany(
                a => NoInterModelMerges(a.validatedMerges),
                (a, _2) => MaybeEx.Maybe(a.validatedMerges));
    }

    /// <summary>
    /// Converts the resolved merges into a ValidatedSolutionFolder. It shares one cache of
    /// read-only models across all merges, so a model referenced by several merges is created only
    /// once per call.
    /// </summary>
    private Result<ValidatedSolutionFolder, IEnumerable<ISolutionFolderError>> SolutionFolderToDomainModel(
        IReadOnlyList<(MergeResource MergeResource, ResolvedSolutionFolderMerge<ModelResource> ResolvedSolutionFolderMerge)> solutionFolderResource)
    {
        // Safe to take First() because the caller only passes a non-empty list; AllTargetSameModel
        // has already ensured every merge targets this same model.
        ModelResource primaryModel = solutionFolderResource.First().ResolvedSolutionFolderMerge.MergeTarget.Item1;

        // The cache lives only for this call, so each GetSolutionFolder call builds fresh
        // read-only models.
        Dictionary<DomainObjectId, IReadOnlyModel> modelCache = new Dictionary<DomainObjectId, IReadOnlyModel>();
        IReadOnlyModel primaryReadOnlyModel = CreateReadOnlyModel(primaryModel);

        // Gets the domain id from either resource kind and reuses any model already built for that
        // id; otherwise it creates one with the factory and stores it.
        IReadOnlyModel CreateReadOnlyModel(OneOf<ModelResource, PublishedModelResource> model)
        {
            DomainObjectId id = model.Match(
                m => m.Data.Id,
                m => m.Data.Id);
            // The key is Data.Id, not the resource id, so a later request with the same domain id
            // gets the first model built for it, whichever resource kind built it.
            if (modelCache.TryGetValue(id, out IReadOnlyModel? cached))
            {
                return cached;
            }

            // The assignment expression both stores the new model in the cache and returns it.
            return modelCache[id] = model.Match(
                nonPublishedModelResource => this.readOnlyModelFactory.Create(nonPublishedModelResource),
                publishedModelResource => this.readOnlyModelFactory.Create(publishedModelResource));
        }

        // Each merge is converted with the shared cache. The primary read-only model built above
        // becomes the folder's primary model.
        return solutionFolderResource
            .TraverseResultAEnumerable(m => MergeToDomainModel(m.ResolvedSolutionFolderMerge, m.MergeResource, CreateReadOnlyModel))
            .Select(merges => new ValidatedSolutionFolder(primaryReadOnlyModel, merges.ToList()));
    }

    /// <summary>
    /// Finds the primary pipeline on the target model by domain id, resolves the merge's match and
    /// mapped columns on it, and validates each additional pipeline against it. Together these
    /// produce one ValidatedMerge.
    /// </summary>
    private static Result<ValidatedMerge, IEnumerable<ISolutionFolderError>> MergeToDomainModel(
        ResolvedSolutionFolderMerge<ModelResource> solutionFolderResource,
        MergeResource mergeResource,
        Func<OneOf<ModelResource, PublishedModelResource>, IReadOnlyModel> createReadOnlyModel)
    {
        // Comes from the shared cache, so it is normally the same instance as the folder's primary
        // model.
        IReadOnlyModel primaryModel = createReadOnlyModel(solutionFolderResource.MergeTarget.Item1);

        // The pipeline is matched by Data.Id against the model's AllPipelines, not by resource id.
        DomainObjectId primaryPipelineId = solutionFolderResource.MergeTarget.Item2.Data.Id;

        // Id-to-name lookups used by ValidateAdditionalPipeline to check that an additional
        // pipeline's mapping key is one of this merge's match or mapped columns.
        Dictionary<ColumnId, DisplayName> matchColumnsById = solutionFolderResource.MatchColumns.ToDictionary(pc => pc.Item1, pc => pc.Item2);
        Dictionary<ColumnId, DisplayName> mapColumnsById = solutionFolderResource.MapColumns.ToDictionary(pc => pc.Item1, pc => pc.Item2);

        // A pipeline resource that exists but is missing from the built model's AllPipelines gives
        // a PipelineNotOnModel error.
        return primaryModel.AllPipelines.FirstOrError(p => p.Id == primaryPipelineId, SolutionFolderErrors(new PipelineNotOnModel(solutionFolderResource, mergeResource, primaryModel, primaryPipelineId)))
            .SelectMany(
                primaryPipeline => solutionFolderResource.MatchColumns
                    .TraverseResultAEnumerable(tuple => ColumnFromPipeline(mergeResource, primaryPipeline, tuple.Item1, tuple.Item2)), (primaryPipeline, matchColumns) => (primaryPipeline, matchColumns))
            .SelectMany(
                a => solutionFolderResource.MapColumns
                    .TraverseResultAEnumerable(tuple => ColumnFromPipeline(mergeResource, a.primaryPipeline, tuple.Item1, tuple.Item2)), (a, mappedColumns) => (a.primaryPipeline, a.matchColumns, mappedColumns))
            .SelectMany(
                a => solutionFolderResource.AdditionalPipelines
                    .TraverseResultAEnumerable(additionalPipeline => ValidateAdditionalPipeline(solutionFolderResource, mergeResource, model => createReadOnlyModel(model), additionalPipeline, matchColumnsById, mapColumnsById,
                        a.primaryPipeline)), (a, additionalPipelines) => new ValidatedMerge(a.primaryPipeline, a.matchColumns.ToList(), a.mappedColumns.ToList(), additionalPipelines.ToList()));
    }

    /// <summary>
    /// Checks one additional pipeline. It looks up the pipeline on its published model and resolves
    /// each match mapping to a type-checked pair of columns, then resolves each mapped-column
    /// mapping the same way but without the type check. Both result dictionaries are keyed by the
    /// primary pipeline's column.
    /// </summary>
    private static Result<(IReadOnlyModel model, IPipeline pipeline, ImmutableDictionary<IColumn, IColumn> columnMappings, ImmutableDictionary<IColumn, IColumn> mapColumnMappings), IEnumerable<ISolutionFolderError>>
        ValidateAdditionalPipeline(
            ResolvedSolutionFolderMerge<ModelResource> solutionFolderResource,
            MergeResource mergeResource,
            Func<PublishedModelResource, IReadOnlyModel> createReadOnlyModel,
            (PublishedModelResource readOnlyModelResource,
                PublishedPipelineResource readOnlyPipelineResource,
                ImmutableDictionary<ColumnId, (ColumnId additionalPipelineColumnId, DisplayName additionalPipelineColumnName)> matchColumnMappings,
                ImmutableDictionary<ColumnId, (ColumnId additionalPipelineColumnId, DisplayName additionalPipelineColumnName)> mappedColumnMappings) additionalPipeline,
            Dictionary<ColumnId, DisplayName> matchColumnsById,
            Dictionary<ColumnId, DisplayName> mapColumnsById,
            IPipeline primaryPipeline)
    {
        // The delegate passed in wraps the shared cache, so additional pipelines on the same
        // published model share one read-only model.
        IReadOnlyModel model = createReadOnlyModel(additionalPipeline.readOnlyModelResource);

        // Each mapping key is a primary column id. It must be one of the merge's match columns,
        // else PipelineAdditionalColumnNotFound is returned. Both columns are then located and
        // their data types compared.
        return model.AllPipelines.FirstOrError(p => p.Id == additionalPipeline.readOnlyPipelineResource.Data.Id, SolutionFolderErrors(new PipelineNotOnModel(solutionFolderResource, mergeResource, model, additionalPipeline.readOnlyPipelineResource.Data.Id)))
            .SelectMany(
                pipeline => additionalPipeline.matchColumnMappings
                    .TraverseResultAEnumerable(mapping => matchColumnsById.GetOrError(mapping.Key,
                            SolutionFolderErrors(new PipelineAdditionalColumnNotFound(mergeResource, primaryPipeline, mapping.Key)))
                        .SelectMany(
                            primaryPipelineColumnName => FindColumns(mergeResource, primaryPipeline, (mapping.Key, primaryPipelineColumnName), pipeline, mapping.Value),
                            (primaryPipelineColumnName, foundColumns) => (primaryPipelineColumnName, foundColumns))
                        .SelectMany(
                            a => CheckDataTypes(a.foundColumns),
                            (a, matchedColumns) => matchedColumns)), (pipeline, matchColumnMappings) => (pipeline, matchColumnMappings))
            .SelectMany(
                a => additionalPipeline.mappedColumnMappings
                    .TraverseResultAEnumerable(mapping => mapColumnsById.GetOrError(mapping.Key,
                            SolutionFolderErrors(new PipelineAdditionalColumnNotFound(mergeResource, primaryPipeline, mapping.Key)))
                        .SelectMany(
                            primaryPipelineColumnName => FindColumns(mergeResource, primaryPipeline, (mapping.Key, primaryPipelineColumnName), a.pipeline, mapping.Value), (
                                primaryPipelineColumnName,
                                mappedColumns) => mappedColumns)),
                (a, mappedColumnMappings) => (model, a.pipeline, a.matchColumnMappings.ToImmutableDictionary(), mappedColumnMappings.ToImmutableDictionary()));
    }

    /// <summary>
    /// Resolves the primary and additional columns together and pairs them as Key = primary column,
    /// Value = additional column. Enumerable.Concat is passed to join the two error lists when
    /// lookups fail.
    /// </summary>
    private static Result<KeyValuePair<IColumn, IColumn>, IEnumerable<ISolutionFolderError>> FindColumns(
        MergeResource mergeResource,
        IPipeline primaryPipeline,
        (ColumnId primaryPipelineColumnId, DisplayName primaryPipelineColumnName) primaryPipelineColumn,
        IPipeline additionalPipeline,
        (ColumnId additoonalPipelineColumnId, DisplayName additionalPipelineColumnName) additionalPipelineColumn) =>
        ResultExtensions.WhenAll(
                (ColumnFromPipeline(mergeResource, primaryPipeline, primaryPipelineColumn.primaryPipelineColumnId, primaryPipelineColumn.primaryPipelineColumnName),
                    ColumnFromPipeline(mergeResource, additionalPipeline, additionalPipelineColumn.additoonalPipelineColumnId, additionalPipelineColumn.additionalPipelineColumnName)),
                KeyValuePair.Create, Enumerable.Concat
            );

    /// <summary>
    /// Looks up a column by id first and falls back to its display name only when the id lookup
    /// gives no value. A miss on both gives PipelineColumnNotFound, which names the pipeline, id
    /// and name.
    /// </summary>
    private static Result<IColumn, IEnumerable<ISolutionFolderError>> ColumnFromPipeline(
        MergeResource mergeResource,
        IPipeline pipeline,
        ColumnId id,
        DisplayName name)
    {
        Maybe<IColumn> matchColumn = MaybeEx.Maybe(pipeline.Schema[id])
            .OrMaybe(() => MaybeEx.Maybe(pipeline.Schema.GetColumnByName(name)));

        return matchColumn.Match(
            column => Result<IColumn, IEnumerable<ISolutionFolderError>>.Ok(column),
            () => Error<IColumn>(new PipelineColumnNotFound(mergeResource, pipeline, id, name))
        );
    }

    /// <summary>
    /// Key is the primary column and Value the additional one. The additional column's type must be
    /// assignable to the primary's type, so the check is one-way: if the types were swapped it
    /// might fail.
    /// </summary>
    private static Result<KeyValuePair<IColumn, IColumn>, IEnumerable<ISolutionFolderError>> CheckDataTypes(KeyValuePair<IColumn, IColumn> matchedColumns)
    {
        if (!matchedColumns.Value.DataType.IsAssignableTo(matchedColumns.Key.DataType))
        {
            return Error<KeyValuePair<IColumn, IColumn>>(
                new MatchColumnDataTypesIncompatible(matchedColumns.Key, matchedColumns.Value));
        }

        return matchedColumns;
    }

    /// <summary>
    /// Groups the merges by the resource id of their target model; more than one group means the
    /// merges disagree on the primary model.
    /// </summary>
    private static Result<Unit, IEnumerable<ISolutionFolderError>> AllTargetSameModel(IReadOnlyList<ResolvedSolutionFolderMerge<ModelResource>> validatedMerges)
    {
        IDictionary<Guid, ICollection<IResolvedSolutionFolderMerge>> groupByResources = validatedMerges.ToGroupedDictionary<IResolvedSolutionFolderMerge, Guid>(m => m.MergeTarget.Item1.Id);
        // For example, two merges targeting model A and one targeting model B give two groups, and
        // the error receives the whole grouping.
        if (groupByResources.Count > 1)
        {
            return Error<Unit>(new NotAllMergesTargetPrimaryModel(groupByResources));
        }

        return Unit.Default;
    }
    /// <summary>
    /// Runs the per-merge check on every merge and reduces the combined result to Unit.
    /// </summary>
    private static Result<Unit, IEnumerable<ISolutionFolderError>> NoInterModelMerges(
        IReadOnlyList<(MergeResource MergeResource, ResolvedSolutionFolderMerge<ModelResource> ResolvedSolutionFolderMerge)> validatedMerges)
    {
        return validatedMerges
            .TraverseResultAEnumerable(m => ModelCanOnlyBeUsedOncePerMerge(m.ResolvedSolutionFolderMerge, m.MergeResource))
            .Select(_ => Unit.Default);
    }

    /// <summary>
    /// Puts the primary model and every additional pipeline's published model into one sequence
    /// keyed by Data.Id. Any id occurring more than once means the merge joins a model with itself.
    /// </summary>
    private static Result<Unit, IEnumerable<ISolutionFolderError>> ModelCanOnlyBeUsedOncePerMerge(
        ResolvedSolutionFolderMerge<ModelResource> validatedMerges,
        MergeResource mergeResource)
    {
        ModelResource primary = validatedMerges.MergeTarget.Item1;
        IEnumerable<PublishedModelResource> additionalModels = validatedMerges.AdditionalPipelines
            .Select(ap => ap.Item1);

        // For example, primary id X with additional ids Y and X gives group X with count 2, and
        // the error reports g.First(), which is the primary model because it comes first.
        return new[] { ((IModelResourceBase)primary, primary.Data.Id) }.Concat(additionalModels.Select(m => ((IModelResourceBase)m, m.Data.Id)))
            .GroupBy(m => m.Item2)
            .TraverseResultAEnumerable(
                g => g.Count() > 1
                    ? Error<Unit>(new MergingWithinModel(validatedMerges, mergeResource, g.First().Item1))
                    : Unit.Default)
            .Select(_ => Unit.Default);
    }

    /// <summary>
    /// Resolves the merge target among unpublished models and each additional pipeline among
    /// published models. The two results are combined, with Enumerable.Concat joining their errors,
    /// into a ResolvedSolutionFolderMerge that carries the merge's column lists and per-pipeline
    /// mappings.
    /// </summary>
    private Result<ResolvedSolutionFolderMerge<ModelResource>, IEnumerable<ISolutionFolderError>> ValidateMerge(
        MergeResource mergeResource,
        IReadOnlyList<(ModelResource Model, Maybe<PublishedModelResource> _)> models)
        => ResultExtensions.WhenAll(
                (ResolveTargetModelPipeline(
                    mergeResource,
                    mergeResource.Data.MergeTarget,
                    models.Select(m => m.Model).ToList()),
                mergeResource.Data.AdditionalPipelines
                    .TraverseResultAEnumerable(
                        p => ResolveAdditionalModelPipeline(
                            mergeResource,
                            p.Pipeline,
                            models).Select(r => (p, r.model, r.pipeline)))),
                (primaryModel, additionalModels) =>
                {
                    (ModelResource m, PipelineResource p) a = primaryModel;

                    return new ResolvedSolutionFolderMerge<ModelResource>(
                        new ValueTuple<ModelResource, IModellerResource<IPipelineState>>(a.m, a.p),
                        mergeResource.Data.MatchColumns,
                        mergeResource.Data.MappedColumns,
                        additionalModels
                            .Select(
                                r => (r.model, r.pipeline, r.p.MatchColumnMappings, r.p.MappedColumnMappings))
                            .ToList()
                    );
                },
                Enumerable.Concat);

    /// <summary>
    /// Resolves the target model, lists all pipeline resources below it, and picks the referenced
    /// pipeline from that list, returning the bare model and pipeline.
    /// </summary>
    private Result<(ModelResource model, PipelineResource pipeline), IEnumerable<ISolutionFolderError>> ResolveTargetModelPipeline(
        MergeResource mergeResource,
        IModelPipelineReferenceState modelPipelineReference,
        IReadOnlyList<ModelResource> models)
    {
        // The model step yields a (reference, model) tuple, so Item2 is the ModelResource whose
        // descendants are searched.
        return ResolvePrimaryModel(mergeResource, modelPipelineReference.ModelReference, models)
            .Select(
                model => (
                    model, PipelineResources: this.AllPipelinesUnderModel<PipelineResource, ModelResource>(model.Item2)))
            .SelectMany(
                a => ResolvePipeline(mergeResource, modelPipelineReference.PipelineReference, a.PipelineResources),
                (a, pipeline) => (a.model.Item2, pipeline.Item2));
    }

    /// <summary>
    /// Like the target resolution, but it requires the matched model's published resource and
    /// searches published pipelines. The pipeline id is first translated through the published
    /// model's mappings.
    /// </summary>
    private Result<(PublishedModelResource model, PublishedPipelineResource pipeline), IEnumerable<ISolutionFolderError>>
        ResolveAdditionalModelPipeline(
            MergeResource mergeResource,
            IModelPipelineReferenceState modelPipelineReference,
            IReadOnlyList<(ModelResource Model, Maybe<PublishedModelResource> PublishedModel)> models)
    {
        return ResolvePublishedModel(mergeResource, modelPipelineReference.ModelReference, models)
            .Select(model => (model, pipelines: this.AllPipelinesUnderModel<PublishedPipelineResource, PublishedModelResource>(model.Item2)))
            .Select(a => (a, PublishedPipelineResourceId: PublishedPipelineResourceId(a.model, modelPipelineReference)))
            .SelectMany(
                a => ResolvePublishedPipeline(
                    mergeResource,
                    modelPipelineReference.PipelineReference,
                    a.PublishedPipelineResourceId,
                    a.a.pipelines),
                (a, pipeline) => (a.a.model.Item2, pipeline.Item2));
    }

    /// <summary>
    /// Looks for a mapping whose ResourceId equals the reference's pipeline ResourceId and returns
    /// its PublishedResourceId; with no such mapping the reference's own ResourceId is returned
    /// unchanged.
    /// </summary>
    private static Guid PublishedPipelineResourceId((IModelReferenceState ModelReference, PublishedModelResource) model, IModelPipelineReferenceState modelPipelineReference)
    {
        Maybe<PublishedPipelineMapping> maybePipelineMapping = model.Item2.Mappings
            .FirstOrNone(m => m.ResourceId == modelPipelineReference.PipelineReference.ResourceId);

        return maybePipelineMapping.Select(r => r.PublishedResourceId)
            .Or(modelPipelineReference.PipelineReference.ResourceId);
    }

    /// <summary>
    /// Matches a model by resource id first and falls back to its default-culture name; a miss on
    /// both gives MissingModelResource.
    /// </summary>
    private static Result<(IModelReferenceState, ModelResource), IEnumerable<ISolutionFolderError>> ResolvePrimaryModel(
        MergeResource mergeResource,
        IModelReferenceState modelReference,
        IReadOnlyList<ModelResource> models)
    {
        return models
            .FirstOrNone(m => m.Id == modelReference.ResourceId)
            .OrMaybe(() => models.FirstOrNone(m => m.Name.DefaultCultureValue == modelReference.Name))
            .Select(model => (modelReference, model))
            .ToResult(() => SolutionFolderErrors(new MissingModelResource(mergeResource, modelReference)));
    }
    /// <summary>
    /// Uses the same id-then-name matching as ResolvePrimaryModel. A model that is found but has no
    /// published child gives MissingPublishedModelResource rather than MissingModelResource.
    /// </summary>
    private static Result<(IModelReferenceState, PublishedModelResource model), IEnumerable<ISolutionFolderError>> ResolvePublishedModel(
        MergeResource mergeResource,
        IModelReferenceState modelReference,
        IReadOnlyList<(ModelResource Model, Maybe<PublishedModelResource> PublishedModel)> models)
    {
        return models
            .FirstOrNone(m => m.Model.Id == modelReference.ResourceId)
            .OrMaybe(() => models.FirstOrNone(m => m.Model.Name.DefaultCultureValue == modelReference.Name))
            .ToResult(() => SolutionFolderErrors(new MissingModelResource(mergeResource, modelReference)))
            .SelectMany(
                matchedModel => matchedModel.PublishedModel.ToResult(() => SolutionFolderErrors(
                    new MissingPublishedModelResource(matchedModel.Model, mergeResource, modelReference))),
                (matchedModel, publishedModel) => (modelReference, publishedModel));
    }

    /// <summary>
    /// Tries three keys in order: resource id, then the Data.Id value, then default-culture name.
    /// The first hit wins.
    /// </summary>
    private static Result<(IPipelineReferenceState, PipelineResource), IEnumerable<ISolutionFolderError>> ResolvePipeline(
        MergeResource mergeResource,
        IPipelineReferenceState pipelineReference,
        IReadOnlyList<PipelineResource> pipelines)
    {
        Maybe<PipelineResource> maybePipeline = pipelines.FirstOrNone(m => m.Id == pipelineReference.ResourceId)
            .OrMaybe(() => pipelines.FirstOrNone(m => m.Data.Id.Value == pipelineReference.Id.Value))
            .OrMaybe(() => pipelines.FirstOrNone(m => m.Name.DefaultCultureValue == pipelineReference.Name));
        return maybePipeline
            .Select(model => (pipelineReference, model))
            .ToResult(() => SolutionFolderErrors(new MissingPipelineResource(mergeResource, pipelineReference)));
    }

    /// <summary>
    /// Same three-step order as ResolvePipeline, except the first step uses the published id
    /// computed from the model's mappings instead of the reference's resource id.
    /// </summary>
    private static Result<(IPipelineReferenceState, PublishedPipelineResource pipeline), IEnumerable<ISolutionFolderError>> ResolvePublishedPipeline(
        MergeResource mergeResource,
        IPipelineReferenceState pipelineReference,
        Guid publishedPipelineResourceId,
        IReadOnlyList<PublishedPipelineResource> pipelines)
    {
        Maybe<PublishedPipelineResource> maybePipeline = Maybe.None<PublishedPipelineResource>()
            .OrMaybe(() => pipelines.FirstOrNone(m => m.Id == publishedPipelineResourceId))
            .OrMaybe(() => pipelines.FirstOrNone(m => m.Data.Id.Value == pipelineReference.Id.Value))
            .OrMaybe(() => pipelines.FirstOrNone(m => m.Name.DefaultCultureValue == pipelineReference.Name));
        return maybePipeline
            .Select(model => (pipelineReference, model))
            .ToResult(() => SolutionFolderErrors(new MissingPipelineResource(mergeResource, pipelineReference)));
    }

    /// <summary>
    /// Returns every merge resource under the folder followed by every model resource, each tagged
    /// with its kind so the caller can split them.
    /// </summary>
    private IEnumerable<OneOf<MergeResource, ModelResource>> AllModelAndMergeResources(SolutionFolderResource solutionFolderResource) =>
        Enumerable.Empty<OneOf<MergeResource, ModelResource>>()
            .Concat(
                this.insecureResourceService.SearchDescendantResourcesOfType<MergeResource>(solutionFolderResource.Id)
                    .Select(OneOf<MergeResource, ModelResource>.FromT0))
            .Concat(
                this.insecureResourceService.SearchDescendantResourcesOfType<ModelResource>(solutionFolderResource.Id)
                    .Select(OneOf<MergeResource, ModelResource>.FromT1));

    /// <summary>
    /// Pairs the model with its first published child, or None when it has none.
    /// </summary>
    private (ModelResource, Maybe<PublishedModelResource>) GetPublishedModel(ModelResource model) => (model, this.insecureResourceService.SearchChildResourcesOfType<PublishedModelResource>(model.Id)
        .FirstOrNone());

    /// <summary>
    /// Generic over resource kinds so the same search serves both unpublished and published
    /// pipelines; the result is materialized into a list.
    /// </summary>
    private IReadOnlyList<TPipelineResource> AllPipelinesUnderModel<TPipelineResource, TModelResource>(TModelResource modelResource)
        where TPipelineResource : IModellerResource<IPipelineState>
        where TModelResource : IModelResourceBase
    {
        var pipelines = this.insecureResourceService.SearchDescendantResourcesOfType<TPipelineResource>(modelResource.Id);
        return pipelines.ToList();
    }

    /// <summary>
    /// Fold step that appends each tagged item to the list for its kind. For example, M1, A, M2
    /// gives ([M1, M2], [A]), keeping encounter order within each list.
    /// </summary>
    private static (ImmutableList<T1>, ImmutableList<T2>) AddToTypedList<T1, T2>((ImmutableList<T1> state, ImmutableList<T2>) state, OneOf<T1, T2> resources) =>
        resources.Match<(ImmutableList<T1>, ImmutableList<T2>)>(
            mergeResource => (state.state.Add(mergeResource), state.Item2),
            modelResource => (state.state, state.Item2.Add(modelResource)));

    /// <summary>
    /// Seed for the fold: two empty immutable lists.
    /// </summary>
    private static (ImmutableList<T1>, ImmutableList<T2>) EmptyResult<T1, T2>() => (ImmutableList<T1>.Empty, ImmutableList<T2>.Empty);

    /// <summary>
    /// Wraps one or more errors as a failed result of any value type.
    /// </summary>
    private static Result<TResult, IEnumerable<ISolutionFolderError>> Error<TResult>(params ISolutionFolderError[] solutionFolderError)
        => Result<TResult, IEnumerable<ISolutionFolderError>>.Error(solutionFolderError);

    /// <summary>
    /// Packs errors into the plain error list form that the Result factories and ToResult callbacks
    /// expect.
    /// </summary>
    private static IEnumerable<ISolutionFolderError> SolutionFolderErrors(params ISolutionFolderError[] solutionFolderError) => solutionFolderError;

    /// <summary>
    /// An empty success, used for "nothing to validate" and kept distinct from an error.
    /// </summary>
    private static Result<Maybe<T>, IEnumerable<ISolutionFolderError>> NoResult<T>() => Result<Maybe<T>, IEnumerable<ISolutionFolderError>>.Ok(Maybe.None<T>());
}
