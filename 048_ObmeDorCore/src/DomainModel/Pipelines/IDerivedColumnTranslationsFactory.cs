/*
 * Creates the derived column translations for a given pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IDerivedColumnTranslationsFactory
{
    IDerivedColumnTranslations Create(IPipeline pipeline);
}
