using System.Collections.Generic;

namespace ObmeDor.Ssas.Tabular.DomainModels
{
    /// <summary>
    /// A calculation group to publish as a calculation-group table; read from the embedded JSON definitions or built
    /// from the user's calculated members.
    /// </summary>
    public class ModellerCalculationGroup
    {
        public string CalculationGroupName { get; set; }
        public string Description { get; set; }
        public int Precedence { get; set; }
        public IReadOnlyList<ModellerCalculationItem> CalculationItems { get; set; } = new ModellerCalculationItem[0];
    }

    public class ModellerCalculationItem
    {
        public string CalculationItemName { get; set; }
        public string Expression { get; set; }
        public string Description { get; set; }
        public int Ordinal { get; set; }
    }
}
