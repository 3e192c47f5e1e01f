using System.Collections.Generic;
using Newtonsoft.Json;
using ObmeDor.Core.DomainModel;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Shared;

/// <summary>
/// The name of a model object (data source, pipeline, script) in a summary. Only the name is
/// sent; the object's id is kept for matching versions, as the pipeline name node keeps its id.
/// </summary>
[UsedInTypeScript]
public class DomainObjectNameNode : StringNode
{
    public DomainObjectNameNode(DomainObjectId id, string name) : base(name)
    {
        Id = id;
    }

    [JsonIgnore]
    public DomainObjectId Id { get; }

    [JsonIgnore]
    public string Name => Value;

    public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        => new DomainObjectNameNode(Id, Name);
}
