/*
 * Decides whether hydrated lookup settings lack their relationship or the pipelines they need.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public interface ILookupHasMissingRelationshipOrPipelinesJudge
    {
        bool LookupHasMissingRelationshipOrPipelines(IHydratedLookupSettings lookup);
    }
}
