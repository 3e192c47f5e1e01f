/*
 * Read-only table description: partition source type, name, id and a read-only list of its
 * hierarchies.
 */
using System.Collections.Generic;
using Microsoft.AnalysisServices.Tabular;

namespace ObmeDor.Ssas.Tabular.DomainModels {
    public interface IModellerTable {
        PartitionSourceType PartitionType { get; }
        string Name { get; }
        string ModellerId { get; }
        IReadOnlyList<ModellerHierarchy> Hierarchies { get; }
    }
}
