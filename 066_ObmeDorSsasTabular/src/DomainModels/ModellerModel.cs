using System.Collections.Generic;

namespace ObmeDor.Ssas.Tabular.DomainModels
{
    /// <summary>
    /// The whole tabular model as the modeller defines it: what a publish brings the server's model in line with.
    /// </summary>
    public class ModellerModel
    {
        public ModellerModel(
            IReadOnlyList<IModellerTable> tables,
            IReadOnlyList<ModellerRelationship> relationships,
            IReadOnlyList<ModellerCalculationGroup> calculationGroups)
        {
            Tables = tables;
            Relationships = relationships;
            CalculationGroups = calculationGroups;
        }

        public IReadOnlyList<IModellerTable> Tables { get; }
        public IReadOnlyList<ModellerRelationship> Relationships { get; }
        public IReadOnlyList<ModellerCalculationGroup> CalculationGroups { get; }
    }
}
