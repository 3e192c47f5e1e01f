/*
 * Turns a stored template setting into its hydrated form.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
    public interface ICalculationTemplateSettingHydrater
    {
        IHydratedCalculationTemplateSetting Hydrate(ICalculationTemplateSetting state);
    }
}
