namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    // The lost constructor part of DegeneratePipelineReferenceState: a CTE query token of a calculation template stands
    // as a reference known only by its name (CteQueryReferences builds one per token).
    public static partial class CalculationSettingsExtensions
    {
        private partial class DegeneratePipelineReferenceState
        {
            public DegeneratePipelineReferenceState(string name)
            {
                Name = name;
            }
        }
    }
}
