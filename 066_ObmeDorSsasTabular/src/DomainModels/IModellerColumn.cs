/*
 * Read-only column description: name, id, visibility and the tabular AggregateFunction used to
 * summarize it.
 */
using Microsoft.AnalysisServices.Tabular;

namespace ObmeDor.Ssas.Tabular.DomainModels {
    public interface IModellerColumn {
        string Name { get; }
        string ModellerId { get; }
        bool IsHidden { get; }
        AggregateFunction SummarizeBy { get; }
    }
}
