/*
 * Declares applying a common output step template reference state to a common output step,
 * together with a Clear method that takes only the step.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface ICommonOutputStepSetTemplateUpdater
    {
        void Update(ICommonOutputStep step, ICommonOutputStepTemplateReferenceState commonOutputStepTemplateReference);
        void Clear(ICommonOutputStep step);
    }
}
