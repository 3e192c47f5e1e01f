/*
 * Finds the common output step in a pipeline, or its state in a pipeline state, by mapping each
 * step to an optional value and keeping the first one that is present.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

[SingleInstance(As = [typeof(ICommonOutputStepProvider)])]
public class CommonOutputStepProvider : ICommonOutputStepProvider
{
    
    /// <summary>
    /// Select binds to the IStep overload of GetCommonOutput here and to the IStepState overload
    /// below, chosen by the element type of Steps.
    /// </summary>
    public Maybe<ICommonOutputStep> GetCommonOutputStep(IPipeline pipeline) => 
        pipeline
            .Steps
            .Select(GetCommonOutput)
            .Values()
            .FirstOrNone();

    public  Maybe<CommonOutputStepState> GetCommonOutputStepState(IPipelineState pipeline) => 
        pipeline
            .Steps
            .Select(GetCommonOutput)
            .Values()
            .FirstOrNone();

    private static  Maybe<CommonOutputStepState> GetCommonOutput(IStepState state) =>
        state
            .MatchSpecific<Maybe<CommonOutputStepState>>(
                commonOutput: co => MaybeEx.Maybe(co)
            );

    /// <summary>
    /// The first lambda gives None for every step kind other than common output.
    /// </summary>
    private static Maybe<ICommonOutputStep> GetCommonOutput(IStep step) =>
        step
            .MatchSpecific<Maybe<ICommonOutputStep>>(
                _ => Maybe.None<ICommonOutputStep>(),
                commonOutput: co => MaybeEx.Maybe(co)
                );

}
