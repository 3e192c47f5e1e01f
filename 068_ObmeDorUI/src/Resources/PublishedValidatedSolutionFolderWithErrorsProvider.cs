/*
 * Turns the published merge configuration under a solution folder into a ValidatedSolutionFolder,
 * or reports why it cannot. GetSolutionFolder first checks the merge switch and looks up the
 * folder. ResolveResourcesUnderSolution then collects the folder's published merges and models and
 * resolves each merge's target and additional model/pipeline references against them. It also
 * checks that all merges target one model and that no merge uses a model twice.
 * SolutionFolderToDomainModel then loads read-only models through a per-call cache and matches
 * every referenced column against the loaded pipeline schemas. Errors travel as a sequence of
 * ISolutionFolderError, and checks combined with WhenAll concatenate their errors.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using OneOf;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources {
  /// <summary>
  /// Holds no state between calls: the fields below are only read, and the model cache lives inside
  /// a single SolutionFolderToDomainModel call.
  /// </summary>
  public class PublishedValidatedSolutionFolderWithErrorsProvider : IValidatedSolutionFolderWithErrorsProvider {
    private readonly ISolutionFolderResourceProvider solutionFolderResourceProvider;
    /// <summary>
    /// Backs every resource search here: merges and models under the folder, published models under
    /// a model, and published pipelines under a published model.
    /// </summary>
    private readonly IInsecureResourceService insecureResourceService;
    /// <summary>
    /// Builds the IReadOnlyModel whose pipelines and schemas are checked; within one
    /// SolutionFolderToDomainModel call it is called at most once per model data id.
    /// </summary>
    private readonly IReadOnlyModelFactory readOnlyModelFactory;

    public PublishedValidatedSolutionFolderWithErrorsProvider(
      ISolutionFolderResourceProvider solutionFolderResourceProvider,
      IInsecureResourceService insecureResourceService,
      IReadOnlyModelFactory readOnlyModelFactory) {
      this.solutionFolderResourceProvider = solutionFolderResourceProvider;
      this.insecureResourceService = insecureResourceService;
      this.readOnlyModelFactory = readOnlyModelFactory;
    }

    /// <summary>
    /// Has three outcomes. Ok(None) means merging is switched off or no solution folder exists.
    /// Ok(Some) carries the validated folder. Error carries the collected problems. Callers must
    /// treat Ok(None) as "no merge configured", not as a failure.
    /// </summary>
    public Result<Maybe<ValidatedSolutionFolder>, IEnumerable<ISolutionFolderError>> GetSolutionFolder() {
      if (!ModellerCoreSwitch.Merge.Enabled) {
        return NoResult<ValidatedSolutionFolder>();
      }

      var maybeSolutionFolderResource = solutionFolderResourceProvider.FindSolutionFolderResource();
      return maybeSolutionFolderResource.Match(
        solutionFolder => ProcessSolutionFolder(solutionFolder),
        () => NoResult<ValidatedSolutionFolder>()); }
    
    private Result<Maybe<ValidatedSolutionFolder>, IEnumerable<ISolutionFolderError>> ProcessSolutionFolder(
      SolutionFolderResource solutionFolder) {
      // Works in two stages: resource-level resolution, then domain-model checks. The second stage
      // runs only when the first yields a list, so Ok(None) from the first passes straight through
      // and its errors are returned unchanged.
      var resolveSolutionFolder = ResolveResourcesUnderSolution(solutionFolder);
      return resolveSolutionFolder.Match(
        maybeSolutionFolderResource => maybeSolutionFolderResource.Match(
          solutionFolderResource => SolutionFolderToDomainModel(solutionFolderResource)
              .Select(solutionFolderDomain => solutionFolderDomain.Maybe()),
          () => NoResult<ValidatedSolutionFolder>()),
        e => Result<Maybe<ValidatedSolutionFolder>, IEnumerable<ISolutionFolderError>>.Error(e));
    }

    /// <summary>
    /// Returns Ok(None) when the folder holds no merges; otherwise it returns each merge paired
    /// with its resolved form. Any resolution error, or a failure of the folder-wide checks, turns
    /// the whole result into an Error.
    /// </summary>
    private Result<
        Maybe<IReadOnlyList<(PublishedMergeResource, ResolvedSolutionFolderMerge<PublishedModelResource>)>>,
        IEnumerable<ISolutionFolderError>>
      ResolveResourcesUnderSolution(SolutionFolderResource solutionFolderResource) {
      // Splits the mixed stream into merges and (model, first published model) pairs with one
      // fold. A model with no published version is kept with None, so a merge that references it
      // can report MissingPublishedModelResource rather than MissingModelResource.
      var (merges, models) = AllModelAndMergeResources(solutionFolderResource)
        .Select(resource =>
          resource.Match(
            merge => (OneOf<PublishedMergeResource, (ModelResource, Maybe<PublishedModelResource>)>) merge,
            model => GetPublishedModel(model)))
        .Aggregate(
          EmptyResult<PublishedMergeResource, (ModelResource, Maybe<PublishedModelResource>)>(),
          AddToTypedList);

      // A folder with no merges, even one that holds models, is not an error; it ends here before
      // any validation.
      if (merges.None()) {
        return Maybe
          .None<IReadOnlyList<(PublishedMergeResource,
            ResolvedSolutionFolderMerge<PublishedModelResource>)>>();
      }
      
      // Runs its stages in order: resolve every merge, then AllTargetSameModel over the resolved
      // merges, then NoInterModelMerges. The SelectMany projections discard the Unit results and
      // keep the validated list. A later stage runs only if the earlier ones succeeded.
      return merges
        .TraverseResultAEnumerable(
          merge => ValidateMerge(merge, models).Select(vm => (merge, vm)))
        .Select(m => m.ToReadOnlyList())
        .Select(validatedMerges => new
          {
            validatedMerges,
            resolvedMerges = validatedMerges.Select(p => p.Item2).ToReadOnlyList()
          })
        .SelectMany(a => AllTargetSameModel(a.resolvedMerges), (a, _) => a)
        .SelectMany(a => NoInterModelMerges(a.validatedMerges), (a, _) => a.validatedMerges.Maybe());
    }

    /// <summary>
    /// Relies on the list being non-empty and on AllTargetSameModel having passed. Under those
    /// conditions the first merge's target model is the target of every merge, and it becomes the
    /// folder's primary model.
    /// </summary>
    private Result<ValidatedSolutionFolder, IEnumerable<ISolutionFolderError>> SolutionFolderToDomainModel(
      IReadOnlyList<(PublishedMergeResource, ResolvedSolutionFolderMerge<PublishedModelResource>)> solutionFolderResource) {
      var primaryModel = solutionFolderResource.First().Item2.MergeTarget.Item1;
      // Keyed by the published model's data id, so a model referenced by several merges, or as
      // both target and additional source, is built by the factory once and the same
      // IReadOnlyModel instance is shared.
      var modelCache = new Dictionary<DomainObjectId, IReadOnlyModel>();
      IReadOnlyModel ReadOnlyModel(PublishedModelResource model)
      {
        var domainObjectId = model.Data.Id;
        return modelCache.TryGetValue(domainObjectId, out var cachedModel)
          ? cachedModel
          : modelCache[domainObjectId] = readOnlyModelFactory.Create(model);
      }
      // Created before any merge is converted, so it seeds the cache and every merge targeting
      // this model reuses the instance.
      var primaryReadOnlyModel = ReadOnlyModel(primaryModel);

      return solutionFolderResource
        .TraverseResultAEnumerable(m => MergeToDomainModel(m.Item2, m.Item1, ReadOnlyModel))
        .Select(merges => new ValidatedSolutionFolder(primaryReadOnlyModel, merges.ToList()));
    }

    /// <summary>
    /// Checks a resolved merge against its loaded target model. The target pipeline must exist in
    /// AllPipelines, and every match column and map column must be found in it. Each additional
    /// pipeline must also validate. Match columns are resolved before map columns, and additional
    /// pipelines are checked only after both succeed.
    /// </summary>
    private static Result<ValidatedMerge, IEnumerable<ISolutionFolderError>> MergeToDomainModel(
      ResolvedSolutionFolderMerge<PublishedModelResource> solutionFolderResource,
      PublishedMergeResource mergeResource,
      Func<PublishedModelResource, IReadOnlyModel> createReadOnlyModel) {
      var model = createReadOnlyModel(solutionFolderResource.MergeTarget.Item1);
      var primaryPipelineId = solutionFolderResource.MergeTarget.Item2.Data.Id;
      
      // ToDictionary throws ArgumentException on a repeated column id, so each id must appear once
      // in the match and map column lists. These lookups give additional pipeline mappings the
      // primary column's display name.
      var matchColumnsById =
        solutionFolderResource.MatchColumns.ToDictionary(pc => pc.Item1, pc => pc.Item2);
      var mapColumnsById =
        solutionFolderResource.MapColumns.ToDictionary(pc => pc.Item1, pc => pc.Item2);
      
      return model
        .AllPipelines
        .FirstOrError(p => ((IHasDomainId) p).Id == primaryPipelineId, SolutionFolderErrors(
          new PipelineNotOnModel(solutionFolderResource, mergeResource, model, primaryPipelineId)))
        .SelectMany(
          primaryPipeline => solutionFolderResource.MatchColumns
            .TraverseResultAEnumerable(tuple => ColumnFromPipeline(mergeResource, primaryPipeline, tuple.Item1, tuple.Item2))
            .SelectMany(
              mergeColumns => solutionFolderResource.MapColumns
                .TraverseResultAEnumerable(tuple =>
                  ColumnFromPipeline(mergeResource, primaryPipeline, tuple.Item1, tuple.Item2))
                .Select(mapColumns => (primaryPipeline, mergeColumns, mapColumns))))
        .SelectMany(a => solutionFolderResource.AdditionalPipelines
          .TraverseResultAEnumerable(p => ValidateAdditionalPipeline(solutionFolderResource, mergeResource,
            createReadOnlyModel, p, matchColumnsById, mapColumnsById, a.primaryPipeline)),
          (a, additionalPipelines) => new ValidatedMerge(a.primaryPipeline,
            a.mergeColumns.ToList(), a.mapColumns.ToList(), additionalPipelines.ToList()));
    }

    /// <summary>
    /// Validates one additional pipeline of a merge. Each key of ColumnMappings must be a match
    /// column id of the merge, and each key of MappedColumnMappings must be a map column id; each
    /// value names the column in the additional pipeline. Match pairs also go through
    /// CheckDataTypes, but mapped pairs do not. Both result dictionaries map the primary column to
    /// the additional column.
    /// </summary>
    private static Result<(IReadOnlyModel Model, IPipeline Pipeline, ImmutableDictionary<IColumn, IColumn> MatchColumnMappings, ImmutableDictionary<IColumn, IColumn> MappedColumnMappings),
        IEnumerable<ISolutionFolderError>>
      ValidateAdditionalPipeline(ResolvedSolutionFolderMerge<PublishedModelResource> solutionFolderResource,
        PublishedMergeResource mergeResource,
        Func<PublishedModelResource, IReadOnlyModel> createReadOnlyModel,
        (PublishedModelResource Model, PublishedPipelineResource Resource, 
          ImmutableDictionary<ColumnId, (ColumnId ColumnId, DisplayName ColumnName)> ColumnMappings, 
          ImmutableDictionary<ColumnId, (ColumnId ColumnId, DisplayName ColumnName)> MappedColumnMappings) additionalPipeline,
        Dictionary<ColumnId, DisplayName> matchColumnsById, Dictionary<ColumnId, DisplayName> mapColumnsById,
        IPipeline primaryPipeline) {
      // Goes through the shared cache, so an additional pipeline on a model that is already loaded
      // reuses that instance.
      var model = createReadOnlyModel(additionalPipeline.Model);

      return model
        .AllPipelines
        .FirstOrError(p => p.Id == additionalPipeline.Resource.Data.Id,
          SolutionFolderErrors(new PipelineNotOnModel(solutionFolderResource, mergeResource, model, additionalPipeline.Resource.Data.Id)))
        .SelectMany(pipeline =>
          additionalPipeline.ColumnMappings
              .TraverseResultAEnumerable(mapping => 
                matchColumnsById.GetOrError(mapping.Key, SolutionFolderErrors(
                    new PipelineAdditionalColumnNotFound(mergeResource, primaryPipeline, mapping.Key)))
                  .SelectMany(primaryPipelineColumnName => FindColumns(mergeResource, primaryPipeline, (mapping.Key, primaryPipelineColumnName), pipeline, mapping.Value))
                  .SelectMany(foundColumns => CheckDataTypes(foundColumns)))
            .SelectMany(columnMappings => additionalPipeline.MappedColumnMappings
              .TraverseResultAEnumerable(mapping => 
                  mapColumnsById.GetOrError(mapping.Key, SolutionFolderErrors(
                    new PipelineAdditionalColumnNotFound(mergeResource, primaryPipeline, mapping.Key)))
                  .SelectMany(primaryPipelineColumnName => FindColumns(mergeResource, primaryPipeline, (mapping.Key, primaryPipelineColumnName), pipeline, mapping.Value)))
                .Select(mappedColumnMappings =>
                  (model, pipeline, columnMappings.ToImmutableDictionary(), mappedColumnMappings.ToImmutableDictionary())
                )
          )
        );
    }
    
    /// <summary>
    /// Resolves both sides with WhenAll, so when both columns are missing, both
    /// PipelineColumnNotFound errors are reported together. The resulting pair is keyed by the
    /// primary pipeline's column.
    /// </summary>
    private static Result<KeyValuePair<IColumn, IColumn>, IEnumerable<ISolutionFolderError>> FindColumns(PublishedMergeResource mergeResource, IPipeline primaryPipeline, 
      (ColumnId ColumnId, DisplayName ColumnName) primaryPipelineColumn, IPipeline additionalPipeline, 
      (ColumnId ColumnId, DisplayName ColumnName) additionalPipelineColumn) {
      return ResultExtensions.WhenAll(
        (ColumnFromPipeline(mergeResource, primaryPipeline, primaryPipelineColumn.ColumnId, primaryPipelineColumn.ColumnName),
        ColumnFromPipeline(mergeResource, additionalPipeline, additionalPipelineColumn.ColumnId, additionalPipelineColumn.ColumnName)),
        KeyValuePair.Create, Enumerable.Concat);
    }

    private static Result<IColumn, IEnumerable<ISolutionFolderError>> ColumnFromPipeline(PublishedMergeResource mergeResource, IPipeline pipeline, ColumnId id, DisplayName name) {
      // Tries the id first and the display name only as a fallback. A renamed column still matches
      // by id, and a column whose id differs still matches by its name.
      var maybeColumn = pipeline.Schema[id].Maybe().OrMaybe(() => pipeline.Schema.GetColumnByName(name).Maybe());
      return maybeColumn.Match(column => Result<IColumn, IEnumerable<ISolutionFolderError>>.Ok(column), 
        () => Error<IColumn>(new PipelineColumnNotFound(mergeResource, pipeline, id, name)));
    }

    /// <summary>
    /// Requires the additional column's type to be assignable to the primary column's type, not the
    /// reverse. For a pair keyed by primary column P with additional column A,
    /// A.DataType.IsAssignableTo(P.DataType) decides.
    /// </summary>
    private static Result<KeyValuePair<IColumn, IColumn>, IEnumerable<ISolutionFolderError>>
      CheckDataTypes(KeyValuePair<IColumn, IColumn> matchedColumns) {
      return matchedColumns.Value.DataType.IsAssignableTo(matchedColumns.Key.DataType)
        ? matchedColumns
        : Error<KeyValuePair<IColumn, IColumn>>(new MatchColumnDataTypesIncompatible(matchedColumns.Key,
          matchedColumns.Value));
    }

    /// <summary>
    /// Groups the resolved merges by target model id. Targets A, A, A give one group and pass;
    /// targets A, A, B give two groups and fail with NotAllMergesTargetPrimaryModel carrying both
    /// groups. An empty list gives zero groups and passes.
    /// </summary>
    private static Result<Unit, IEnumerable<ISolutionFolderError>> AllTargetSameModel(
      IReadOnlyList<ResolvedSolutionFolderMerge<PublishedModelResource>> validatedMerges) {
      var mergeTargetGroups = validatedMerges
        .ToGroupedDictionary<IResolvedSolutionFolderMerge, Guid>(m => m.MergeTarget.Item1.Id);
      
      return mergeTargetGroups.Count <= 1
        ? Unit.Default 
        : Error<Unit>(new NotAllMergesTargetPrimaryModel(mergeTargetGroups));
    }

    private static Result<Unit, IEnumerable<ISolutionFolderError>>
      NoInterModelMerges(
        IReadOnlyList<(PublishedMergeResource MergeResource, ResolvedSolutionFolderMerge<PublishedModelResource>
          ResolvedFolderMerge)>
          validatedMerges) {
      // Checks every merge and collapses the per-merge Unit values into one Unit.
      return validatedMerges.TraverseResultAEnumerable(m => ModelCanOnlyBeUsedOncePerMerge(m.ResolvedFolderMerge, m.MergeResource))
        .Select(_ => Unit.Default);
    }

    /// <summary>
    /// Within one merge, the target model and the models of all additional pipelines must have
    /// distinct ids. For example, target A with additional pipelines from B and A groups as A:2 and
    /// B:1, so one MergingWithinModel error is raised for A. Two additional pipelines from the same
    /// model B fail the same way.
    /// </summary>
    private static Result<Unit, IEnumerable<ISolutionFolderError>> ModelCanOnlyBeUsedOncePerMerge(ResolvedSolutionFolderMerge<PublishedModelResource> validatedMerges, PublishedMergeResource mergeResource) {
      var primaryModel = validatedMerges.MergeTarget.Item1;
      var additionalModels = validatedMerges.AdditionalPipelines.Select(p => p.Item1);
      return primaryModel.ToEnumerable().Concat(additionalModels)
        .GroupBy(m => m.Id)
        .TraverseResultAEnumerable(g => g.Count() <= 1
          ? Result<Unit, IEnumerable<ISolutionFolderError>>.Ok(Unit.Default)
          : Error<Unit>(new MergingWithinModel(validatedMerges, mergeResource, g.First())))
        .Select(_ => Unit.Default);
    }
    
    /// <summary>
    /// Resolves target and additional pipelines side by side with WhenAll and concatenates their
    /// errors. The target is looked up only among models that have a published version. Additional
    /// pipelines use the full list, where a matched model without a published version yields
    /// MissingPublishedModelResource. Each additional result keeps its reference p, so its column
    /// mappings carry into the resolved merge.
    /// </summary>
    private Result<ResolvedSolutionFolderMerge<PublishedModelResource>, IEnumerable<ISolutionFolderError>>
      ValidateMerge(PublishedMergeResource mergeResource,
        IReadOnlyList<(ModelResource, Maybe<PublishedModelResource>)> models) {
      return ResultExtensions.WhenAll(
          (ResolveTargetModelPipeline(mergeResource, mergeResource.Data.MergeTarget,
            models.Select(m => m.Item2).Values().ToList()),
          mergeResource.Data.AdditionalPipelines.TraverseResultAEnumerable(p =>
            ResolveAdditionalModelPipeline(mergeResource, p.Pipeline, models)
              .Select(r => (p, r.Item1, r.Item2)))),
          (primaryModel, additionalModels) =>
            new ResolvedSolutionFolderMerge<PublishedModelResource>(
              primaryModel,
              mergeResource.Data.MatchColumns, mergeResource.Data.MappedColumns,
              additionalModels.Select(r => (r.Item2, r.Item3, r.Item1.MatchColumnMappings,
                r.Item1.MappedColumnMappings)).ToList()),
        Enumerable.Concat);
    }

    /// <summary>
    /// Resolves the model reference and lists the published pipelines under that published model.
    /// It then translates the pipeline reference into a published pipeline id and resolves the
    /// pipeline. Only the published model and the pipeline are kept.
    /// </summary>
    private Result<(PublishedModelResource, PublishedPipelineResource), IEnumerable<ISolutionFolderError>>
      ResolveTargetModelPipeline(PublishedMergeResource mergeResource,
        IModelPipelineReferenceState modelPipelineReference,
        IReadOnlyList<PublishedModelResource> models) =>
      ResolveModel(mergeResource, modelPipelineReference.ModelReference, models)
        .Select(model => (model, pipelines: AllPipelinesUnderModel(model.Item2)))
        .Select(
          a => (a.model, a.pipelines,
            publishedPipelineResourceId: PublishedPipelineResourceId(a.model, modelPipelineReference)))
        .SelectMany(a => ResolvePublishedPipeline(mergeResource, modelPipelineReference.PipelineReference,
          a.publishedPipelineResourceId, a.pipelines), (a, pipeline) => (a.model.Item2, pipeline.Item2));

    /// <summary>
    /// Uses the same chain as ResolveTargetModelPipeline, but resolves the model through the
    /// overload that tells a missing model apart from a model without a published version.
    /// </summary>
    private Result<(PublishedModelResource, PublishedPipelineResource), IEnumerable<ISolutionFolderError>>
      ResolveAdditionalModelPipeline(PublishedMergeResource mergeResource,
        IModelPipelineReferenceState modelPipelineReference,
        IReadOnlyList<(ModelResource, Maybe<PublishedModelResource>)> models) =>
      ResolveModel(mergeResource, modelPipelineReference.ModelReference, models)
        .Select(model => (model, pipelines: AllPipelinesUnderModel(model.Item2)))
        .Select(
          a => (a.model, a.pipelines,
            publishedPipelineResourceId: PublishedPipelineResourceId(a.model, modelPipelineReference)))
        .SelectMany(a => ResolvePublishedPipeline(mergeResource, modelPipelineReference.PipelineReference,
          a.publishedPipelineResourceId, a.pipelines), (a, pipeline) => (a.model.Item2, pipeline.Item2));

    /// <summary>
    /// Translates a pipeline resource id into its published counterpart through the published
    /// model's Mappings. A mapping entry with ResourceId R and PublishedResourceId P turns a
    /// reference to R into P. With no entry for R, R itself is returned and used as the published
    /// id.
    /// </summary>
    private static Guid PublishedPipelineResourceId((IModelReferenceState, PublishedModelResource) model,
      IModelPipelineReferenceState modelPipelineReference) =>
      model.Item2.Mappings
        .FirstOrNone(m => m.ResourceId == modelPipelineReference.PipelineReference.ResourceId)
        .Select(r => r.PublishedResourceId)
        .Or(modelPipelineReference.PipelineReference.ResourceId);

    /// <summary>
    /// Matches by resource id first, then by the model's default-culture name. MissingModelResource
    /// is returned only when both fail.
    /// </summary>
    private static Result<(IModelReferenceState, PublishedModelResource), IEnumerable<ISolutionFolderError>>
      ResolveModel(PublishedMergeResource mergeResource, IModelReferenceState modelReference,
        IReadOnlyList<PublishedModelResource> models) => models
        .FirstOrNone(m => m.Id == modelReference.ResourceId)
        .OrMaybe(() =>
          models.FirstOrNone(m => m.Name.DefaultCultureValue == modelReference.Name)
        )
        .Select(model => (modelReference, model))
        .ToResult(SolutionFolderErrors(new MissingModelResource(mergeResource, modelReference)));

    /// <summary>
    /// Applies the same id-then-name matching to the model resources, then makes a second check. A
    /// matched model that has no published version fails with MissingPublishedModelResource naming
    /// that model.
    /// </summary>
    private static Result<(IModelReferenceState, PublishedModelResource),
        IEnumerable<ISolutionFolderError>> ResolveModel(PublishedMergeResource mergeResource, 
          IModelReferenceState modelReference, IReadOnlyList<(ModelResource, Maybe<PublishedModelResource>)> models) => Maybe
            .None<(ModelResource, Maybe<PublishedModelResource>)>()
            .OrMaybe(() =>
              models.FirstOrNone(m => m.Item1.Id == modelReference.ResourceId)
            )
            .OrMaybe(() =>
              models.FirstOrNone(m => m.Item1.Name.DefaultCultureValue == modelReference.Name)
            )
            .ToResult(SolutionFolderErrors(new MissingModelResource(mergeResource, modelReference)))
            .SelectMany(matchedModel => matchedModel.Item2
                .ToResult(SolutionFolderErrors(new MissingPublishedModelResource(matchedModel.Item1, mergeResource, modelReference))),
                    (matchedModel, publishedModel) => (modelReference, publishedModel));

    /// <summary>
    /// Tries three matches in order: the published pipeline resource id, then the pipeline's data
    /// id, then the default-culture name. The first match wins, so a name match is used only when
    /// neither id matches.
    /// </summary>
    private static Result<(IPipelineReferenceState, PublishedPipelineResource), IEnumerable<ISolutionFolderError>>
      ResolvePublishedPipeline(PublishedMergeResource mergeResource,
        IPipelineReferenceState pipelineReference, Guid publishedPipelineResourceId,
        IReadOnlyList<PublishedPipelineResource> pipelines)
      => Maybe.None<PublishedPipelineResource>()
        .OrMaybe(() =>
          pipelines.FirstOrNone(model => model.Id == publishedPipelineResourceId)
        )
        .OrMaybe(() =>
          pipelines.FirstOrNone(m => m.Data.Id.Value == pipelineReference.Id.Value)
        )
        .OrMaybe(() =>
          pipelines.FirstOrNone(m => m.Name.DefaultCultureValue == pipelineReference.Name)
        )
        .Select(model => (pipelineReference, model))
        .ToResult(SolutionFolderErrors(new MissingPipelineResource(mergeResource, pipelineReference)));

    /// <summary>
    /// Searches the whole subtree under the folder, not only its direct children, and lists merges
    /// before models.
    /// </summary>
    private IEnumerable<OneOf<PublishedMergeResource, ModelResource>> AllModelAndMergeResources(
      SolutionFolderResource solutionFolderResource) {
      return insecureResourceService.SearchDescendantResourcesOfType<PublishedMergeResource>(
          solutionFolderResource.Id).Select(OneOf<PublishedMergeResource, ModelResource>.FromT0)
        .Concat(insecureResourceService.SearchDescendantResourcesOfType<ModelResource>(solutionFolderResource.Id)
          .Select(OneOf<PublishedMergeResource, ModelResource>.FromT1));
    }

    /// <summary>
    /// Takes only the first published child. A model with several published versions uses whichever
    /// the search returns first, and a model with none yields None.
    /// </summary>
    private (ModelResource, Maybe<PublishedModelResource>) GetPublishedModel(ModelResource model) {
      var publishedModels =
        insecureResourceService.SearchChildResourcesOfType<PublishedModelResource>(model.Id)
          .FirstOrNone();
      return (model, publishedModels);
    }

    /// <summary>
    /// Searches descendants, so pipelines nested deeper under the published model are candidates
    /// too.
    /// </summary>
    private IReadOnlyList<PublishedPipelineResource> AllPipelinesUnderModel(PublishedModelResource modelResource) {
      return insecureResourceService.SearchDescendantResourcesOfType<PublishedPipelineResource>(modelResource.Id)
        .ToList();
    }

    
    /// <summary>
    /// Serves as the fold step: it appends a merge to the first list or a model to the second. It
    /// returns new immutable lists and leaves the state passed in unchanged. EmptyResult provides
    /// the seed.
    /// </summary>
    private static (ImmutableList<T1>, ImmutableList<T2>) AddToTypedList<T1, T2>((ImmutableList<T1>, ImmutableList<T2>) state,
      OneOf<T1, T2> resources) {
      return resources.Match(
        mergeResource => (state.Item1.Add(mergeResource), state.Item2),
        modelResource => (state.Item1, state.Item2.Add(modelResource)));
    }
    
    private static (ImmutableList<T1>, ImmutableList<T2>) EmptyResult<T1, T2>() => (ImmutableList<T1>.Empty, ImmutableList<T2>.Empty);
    
    /// <summary>
    /// Wraps one or more errors as an Error result; the params array becomes the error sequence.
    /// </summary>
    private static Result<TResult, IEnumerable<ISolutionFolderError>> Error<TResult>(params  ISolutionFolderError[] solutionFolderError) => 
      Result<TResult, IEnumerable<ISolutionFolderError>>.Error(solutionFolderError);

    private static IEnumerable<ISolutionFolderError> SolutionFolderErrors(params ISolutionFolderError[] solutionFolderError) => 
      solutionFolderError;

    /// <summary>
    /// Returns Ok holding None, which signals "nothing to validate" as distinct from an Error.
    /// </summary>
    private static Result<Maybe<T>, IEnumerable<ISolutionFolderError>> NoResult<T>() =>
      Result<Maybe<T>, IEnumerable<ISolutionFolderError>>.Ok(Maybe.None<T>());
  }
}
