/*
 * A calculation template setting, identified only by its string key.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
    public interface ICalculationTemplateSetting
    {
        string Key { get; }
    }
}
