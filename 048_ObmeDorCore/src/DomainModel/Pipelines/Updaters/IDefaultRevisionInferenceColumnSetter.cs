/*
 * Declares a setter for a cube relationship's revision inference column within a pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IDefaultRevisionInferenceColumnSetter
{
    void SetRevisionInferenceColumnIfEmpty(IPipeline pipeline, ICubeRelationship relationship);
}
