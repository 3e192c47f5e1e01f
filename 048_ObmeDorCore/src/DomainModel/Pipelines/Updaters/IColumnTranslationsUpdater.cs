/*
 * Declares a single translation update over a whole pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IColumnTranslationsUpdater
{
    void Update(IPipeline pipeline);
}
