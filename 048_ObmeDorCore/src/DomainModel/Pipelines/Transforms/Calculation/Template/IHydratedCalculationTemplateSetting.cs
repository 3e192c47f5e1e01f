namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
    /// <summary>
    /// Setting for the calculation along with hydrated <see cref="ObmeDor.Core.DomainModel.Pipelines.IPipelineReference"/>.
    /// </summary>
    public interface IHydratedCalculationTemplateSetting
    {
        string Key { get; }
    }
}
