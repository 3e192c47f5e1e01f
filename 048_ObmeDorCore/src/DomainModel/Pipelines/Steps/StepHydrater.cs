/*
 * Turns stored step states into live step objects. Each entry point first asks
 * CommonStepImplementationFactory for the shared implementation, built from the state and the
 * pipeline collaborators passed in. It then wraps that implementation in the step class for the
 * state's kind, adding a kind-specific hydrater where the step needs one. The general Hydrate
 * covers every state kind through Match. The three typed overloads serve callers that already hold
 * a history, unpivot or aggregate state, and they return the typed step interface. Those overloads
 * have no template hydrater to pass, so they give the factory one that throws if it is used.
 */
using System;

using Autofac.AttributeExtensions;

using OneOf.Types;

using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// Registered as one shared instance under all four hydrater interfaces, so each of those
/// interfaces resolves to the same object.
/// </summary>
[SingleInstance(As = [typeof(IStepHydrater), typeof(IHistoryStepHydrater), typeof(IUnpivotStepHydrater), typeof(IAggregateStepHydrater)])]
public class StepHydrater : IStepHydrater, IHistoryStepHydrater, IUnpivotStepHydrater, IAggregateStepHydrater {
    /// <summary>
    /// Each of the three settings hydraters is handed to one step kind only: common output, union
    /// and SQL, in that order.
    /// </summary>
    private readonly ICommonOutputTransformSettingsHydrater commonOutputTransformSettingsHydrater;
    private readonly IUnionSettingsHydrater unionSettingsHydrater;
    private readonly ISqlStatementSettingsHydrater sqlStatementSettingsHydrater;
    /// <summary>
    /// Builds the shared implementation that every hydrated step wraps.
    /// </summary>
    private readonly CommonStepImplementationFactory commonStepImplementationFactory;

    public StepHydrater(ICommonOutputTransformSettingsHydrater commonOutputTransformSettingsHydrater, IUnionSettingsHydrater unionSettingsHydrater,
        ISqlStatementSettingsHydrater sqlStatementSettingsHydrater, CommonStepImplementationFactory commonStepImplementationFactory) {

        this.commonOutputTransformSettingsHydrater = commonOutputTransformSettingsHydrater;
        this.unionSettingsHydrater = unionSettingsHydrater;
        this.sqlStatementSettingsHydrater = sqlStatementSettingsHydrater;
        this.commonStepImplementationFactory = commonStepImplementationFactory;
    }

    public IStep Hydrate(
        IStepState stepState,
        IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge,
        IPipelineReferenceFactory pipelineReferenceFactory,
        ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater) {

        // The shared implementation is built before the match, so every step kind receives one
        // made with the caller's template reference hydrater.
        var commonStepImplementation = this.commonStepImplementationFactory.Create(stepState, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory, templateReferenceHydrater);

        // Exactly one lambda runs, chosen by the state's kind; the pass-through lambda discards
        // its state because that step is built from the shared implementation alone.
        return stepState.Match<IStep>(
            initialMapping => new InitialMappingStep(initialMapping, commonStepImplementation),
            _ => new InitialPassThroughStep(commonStepImplementation),
            mapping => new MappingStep(mapping, commonStepImplementation),
            sql => new SqlStep(sql, pipelineReferenceFactory, commonStepImplementation, this.sqlStatementSettingsHydrater),
            union => new UnionStep(union, pipelineReferenceFactory, commonStepImplementation, this.unionSettingsHydrater),
            aggregate => HydrateAggregateStep(aggregate, commonStepImplementation),
            unpivot => HydrateUnpivotStep(unpivot, commonStepImplementation),
            history => HydrateHistoryStep(history, commonStepImplementation),
            commonOutputStep => new CommonOutputStep(commonOutputStep, this.commonOutputTransformSettingsHydrater, commonStepImplementation, templateReferenceHydrater),
            classification => new ClassificationStep(commonStepImplementation, classification),
            rest => new RestStep(commonStepImplementation, rest),
            forecasting => new ForecastingStep(commonStepImplementation, forecasting));
    }

    /// <summary>
    /// Typed entry for history states; it returns the same step the general path would build,
    /// because both paths go through HydrateHistoryStep.
    /// </summary>
    public IHistoryStep Hydrate(HistoryStepState state, IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory) {
        // This is the same factory call as the general path, except that the throwing template
        // hydrater is passed.
        var commonStepImplementation = this.commonStepImplementationFactory.Create(state, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory, new NullTemplateReferenceHydrater());
        return HydrateHistoryStep(state, commonStepImplementation);
    }

    public IUnpivotStep Hydrate(UnpivotStepState state, IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory) {
        var commonStepImplementation = this.commonStepImplementationFactory.Create(state, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory, new NullTemplateReferenceHydrater());
        return HydrateUnpivotStep(state, commonStepImplementation);
    }

    public IAggregateStep Hydrate(AggregateStepState state, IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory) {
        var commonStepImplementation = this.commonStepImplementationFactory.Create(state, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory, new NullTemplateReferenceHydrater());
        return HydrateAggregateStep(state, commonStepImplementation);
    }

    /// <summary>
    /// The general and typed paths share this helper, so both construct aggregate steps the same
    /// way; the unpivot and history helpers below do the same for their kinds.
    /// </summary>
    private static AggregateStep HydrateAggregateStep(AggregateStepState aggregate, ICommonStepImplementation commonStepImplementation) {
        return new AggregateStep(aggregate, commonStepImplementation);
    }

    private static UnpivotStep HydrateUnpivotStep(UnpivotStepState unpivot, ICommonStepImplementation commonStepImplementation) {
        return new UnpivotStep(unpivot, commonStepImplementation);
    }

    private static HistoryStep HydrateHistoryStep(HistoryStepState history, ICommonStepImplementation commonStepImplementation) {
        return new HistoryStep(history, commonStepImplementation);
    }

    /// <summary>
    /// Passed to the factory by the typed overloads, which have no template hydrater; any call to
    /// Hydrate throws NotSupportedException.
    /// </summary>
    private class NullTemplateReferenceHydrater : ICommonOutputStepTemplateReferenceHydrater {
        public ICommonOutputStepTemplateReference Hydrate(ICommonOutputStepTemplateReferenceState state) {
            throw new NotSupportedException();
        }
    }
}
