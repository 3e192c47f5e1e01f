using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Models.Pipeline;

[UsedInTypeScript]
public class PipelineColumnViewModel : ColumnViewModel
{
    public PipelineColumnViewModel(IColumn column, IPipeline pipeline, IIsSystemColumnJudge isSystemColumnJudge)
        : base(column, isSystemColumnJudge.IsSystemColumn(column.Id, pipeline.Loader))
    {
        IsKey = pipeline.Keys.Contains(column.Id);
    }

    /// <summary>
    /// Set by the constructor from the pipeline's keys; the private setter is for deserialization.
    /// </summary>
    public bool IsKey { get; private set; }
}
