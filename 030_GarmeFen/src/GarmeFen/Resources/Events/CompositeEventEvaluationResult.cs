/*
 * Result of evaluating a composite event. It records which child events were met, their own
 * results, and a slicing member name.
 */
using System.Collections.Generic;
using Destructurama.Attributed;
using Newtonsoft.Json;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;

namespace GarmeFen.Resources.Events;

internal class CompositeEventEvaluationResult : ConditionResult
{
    /// <summary>
    /// Kept out of JSON output; read only through ConditionsMet, which is also excluded from
    /// logging.
    /// </summary>
    [JsonIgnore]
    private readonly List<ResourceReference<Resource>> _conditionsMet = new();

    [NotLogged]
    public IEnumerable<ResourceReference<Resource>> ConditionsMet => _conditionsMet;
    public IList<IConditionResult> ChildConditionResults { get; set; } = new List<IConditionResult>();

    public string SlicingMemberName { get; set; }

    /// <summary>
    /// A persisted resource is referenced by its Id alone. An unsaved one has no stored Id, so the
    /// reference holds the object itself.
    /// </summary>
    private ResourceReference<Resource> CreateReference(Resource resource)
    {
        return resource.IsPersisted ? new(resource.Id) : new ResourceReference<Resource>(resource);
    }

    public void AddConditionMet(PelvazoEvent condition)
    {
        _conditionsMet.Add(CreateReference(condition));
    }
}
