/*
 * Base result of evaluating a condition: whether it was met, plus an artifact kept out of JSON.
 */
using Newtonsoft.Json;
using GarmeFen.Core.Resources.Events;

namespace GarmeFen.Resources.Events;

public class ConditionResult : IConditionResult
{
    public bool IsConditionMet { get; set; }

    [JsonIgnore]
    public ActionArtifact NewArtifact { get; set; } = new();
}
