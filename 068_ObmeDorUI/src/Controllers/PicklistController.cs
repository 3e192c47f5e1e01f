/*
 * Serves a model's picklists as JSON and queues background refreshes of their members. Pipeline
 * metadata comes from the sub-resource properties provider, and only pipelines whose extended
 * properties carry picklist info produce a view model. Stored members come from the picklist
 * repository, matched by model id and source pipeline id. Manual refreshes are always queued.
 * Automatic refreshes are queued only when the pipeline enables them, no refresh is running, the
 * last refresh succeeded, and validation finds no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    /// <summary>
    /// Describes the pipeline feeding a picklist: its name in the default culture, its domain
    /// object id, and the picklist kind.
    /// </summary>
    [UsedInTypeScript]
    public record PicklistPipelineViewModel(
        string Name,
        Guid PipelineId,
        GarmeFen.Core.Persistence.PicklistKind PicklistKind
    );

    [UsedInTypeScript]
    public record PicklistViewModel(
        PicklistPipelineViewModel Info,
        IReadOnlyList<PicklistMemberViewModel> Rows
    );

    /// <summary>
    /// One picklist entry, pairing a stored value with its display caption.
    /// </summary>
    [UsedInTypeScript]
    public record PicklistMemberViewModel(string Value, string Caption);

    [TypeScriptService]
    [ResourceController]
    [Lock]
    public class PicklistController : Controller
    {
        private readonly IModelResource              model;
        private readonly IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider;
        private readonly IPipelineProvider           pipelineProvider;
        private readonly IBackgroundPicklistMemberRefresher picklistMemberRefresher;
        private readonly IPicklistRefreshStatusStore picklistRefreshStatusStore;
        private readonly GarmeFen.Core.Persistence.IPicklistRepository picklistRepository;
        private readonly IValidator                  validator;
        private readonly IPipelineWithDependenciesRuleSet pipelineIsHealthyRuleSet;
        private readonly PicklistRefreshTimeoutSeconds picklistRefreshTimeoutSeconds;

        public PicklistController(IModelResource model, IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider, IPipelineProvider pipelineProvider, IBackgroundPicklistMemberRefresher picklistMemberRefresher, IPicklistRefreshStatusStore picklistRefreshStatusStore, GarmeFen.Core.Persistence.IPicklistRepository picklistRepository, IValidator validator, IPipelineWithDependenciesRuleSet pipelineIsHealthyRuleSet, PicklistRefreshTimeoutSeconds picklistRefreshTimeoutSeconds)
        {
            this.model = model; this.modelSubResourcePropertiesProvider=modelSubResourcePropertiesProvider; this.pipelineProvider=pipelineProvider; this.picklistMemberRefresher=picklistMemberRefresher; this.picklistRefreshStatusStore=picklistRefreshStatusStore; this.picklistRepository=picklistRepository; this.validator=validator; this.pipelineIsHealthyRuleSet=pipelineIsHealthyRuleSet; this.picklistRefreshTimeoutSeconds=picklistRefreshTimeoutSeconds;
        }

        /// <summary>
        /// Picklists are loaded once and shared across all pipelines. Pipelines without picklist
        /// info yield null and are dropped by NotNull.
        /// </summary>
        public JsonNetResult<IEnumerable<PicklistViewModel>> GetAllPicklists()
        {
            var picklists = picklistRepository.GetPicklists(model.Id);
            return JsonNetResult.CreateForTypeScript(
                modelSubResourcePropertiesProvider.Pipelines.Select(pipeline => CreatePicklistViewModel(pipeline, picklists))
                              .NotNull()
            );
        }

        private static PicklistViewModel? CreatePicklistViewModel(GarmeFen.Core.Resources.ResourceProperties pipeline, IReadOnlyList<GarmeFen.Core.Persistence.UserPicklist> picklists)
        {
            var pipelineViewModel = CreatePicklistPipelineViewModel(pipeline);
            if(pipelineViewModel == null) return null;
            // SingleOrDefault throws if two stored picklists share a source pipeline id. A
            // picklist pipeline with no stored picklist still gets a view model, with zero rows.
            var members           = picklists.SingleOrDefault(u => u.SourcePipelineId == pipeline.GetDomainObjectId())?.Members ?? Array.Empty<GarmeFen.Core.Persistence.PicklistMember>();
            var memberViewModels  = members.Select(m => new PicklistMemberViewModel(m.Value, m.Caption)).ToList();
            return new PicklistViewModel(pipelineViewModel, memberViewModels);
        }

        public JsonNetResult<IReadOnlyList<PicklistMemberViewModel>> GetMembers(Guid pipelineId)
        {
            // An unknown pipeline id, or one with no stored picklist, yields an empty list instead
            // of null.
            var picklist = picklistRepository.GetPicklists(model.Id)
                              .SingleOrDefault(p => p.SourcePipelineId == pipelineId)
                              ?.Members.Select(m => new PicklistMemberViewModel(m.Value, m.Caption))
                              .ToList()
                ?? new List<PicklistMemberViewModel>();
            return JsonNetResult.CreateForTypeScript<IReadOnlyList<PicklistMemberViewModel>>(picklist);
        }

        /// <summary>
        /// SingleOrDefault throws if two pipelines report the same domain object id. The nullable
        /// result type allows for a pipeline that has no picklist info.
        /// </summary>
        public JsonNetResult<PicklistPipelineViewModel?> GetPicklistPipelineInfo(Guid pipelineId) => JsonNetResult.CreateForTypeScript(
            modelSubResourcePropertiesProvider.Pipelines
               .SingleOrDefault(p => p.GetDomainObjectId() == pipelineId)
               .Safe(CreatePicklistPipelineViewModel)
        );

        private static PicklistPipelineViewModel? CreatePicklistPipelineViewModel(GarmeFen.Core.Resources.ResourceProperties pipeline) =>
            PicklistInfo(pipeline).Safe(i => new PicklistPipelineViewModel(pipeline.Name.DefaultCultureValue, pipeline.GetDomainObjectId(), i.Kind));

        /// <summary>
        /// The null-forgiving operator assumes every pipeline's extended properties include a
        /// PipelineResourceProperties entry.
        /// </summary>
        private static PicklistInfo? PicklistInfo(GarmeFen.Core.Resources.ResourceProperties properties) =>
            properties.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>()!.PicklistInfo.OrNull();

        /// <summary>
        /// A manual refresh skips every ShouldAutomaticRefresh check and always uses a fixed
        /// 60-second timeout instead of the configured one.
        /// </summary>
        public void RefreshPicklist(Guid pipelineId)
        {
            var pipeline = pipelineProvider.FindPipelineById(new DomainObjectId(pipelineId)).Resolve();
            picklistMemberRefresher.QueueRefresh(model.Id, pipeline, TimeSpan.FromSeconds(60));
        }

        /// <summary>
        /// The timeout comes from configuration. A value of 120, for example, gives a two-minute
        /// refresh window.
        /// </summary>
        public void TriggerAutomaticRefreshPicklist(Guid pipelineId, CancellationToken cancellationToken)
        {
            var pipeline = pipelineProvider.FindPipelineById(new DomainObjectId(pipelineId)).Resolve();
            if(ShouldAutomaticRefresh(pipeline, cancellationToken))
                picklistMemberRefresher.QueueRefresh(model.Id, pipeline, TimeSpan.FromSeconds(picklistRefreshTimeoutSeconds.Value));
        }

        private bool ShouldAutomaticRefresh(IPipeline pipeline, CancellationToken cancellationToken)
        {
            // The conditions short-circuit in order, so the validator runs only after the cheaper
            // checks pass. A pipeline that has never been refreshed has no last result and is
            // never refreshed automatically.
            var lastRefreshResult = picklistRefreshStatusStore.LastRefreshResult(model.Id, pipeline.Id);
            return pipeline.PicklistConfiguration.AutomaticMemberRefresh
                && !picklistRefreshStatusStore.IsRefreshing(model.Id, pipeline.Id)
                && lastRefreshResult.HasValue
                && PipelineIsHealthy(lastRefreshResult.Value, cancellationToken);
        }

        /// <summary>
        /// The pipeline counts as healthy only when its last refresh was Successful and the rule
        /// set, validated at Error severity, reports no errors. The cancellation token is passed to
        /// the validator.
        /// </summary>
        private bool PipelineIsHealthy(LastRefreshResult lastRefreshResult, CancellationToken cancellationToken) => (lastRefreshResult is LastRefreshResult.Successful &&
            validator.ValidateSeverity(pipelineIsHealthyRuleSet, Severity.Error, cancellationToken).Errors().None());
    }
}
