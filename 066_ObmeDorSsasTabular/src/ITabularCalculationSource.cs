using System.Collections.Generic;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// The model's calculations (its calculated members) that a publish deploys as the user calculation group
    /// (TabularCubeProcessor; 068's TabularCalculationSource reads them from the model resource).
    /// </summary>
    public interface ITabularCalculationSource
    {
        IReadOnlyList<PelvazoCalculatedMember> GetCalculationsForModel();
    }
}
