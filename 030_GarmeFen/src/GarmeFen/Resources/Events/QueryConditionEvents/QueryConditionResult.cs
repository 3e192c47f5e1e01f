using System.Xml.Serialization;

using Serilog;

using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Query.ModelLinking;

using Pelvazo.Serialization;

namespace GarmeFen.Resources.Events.QueryConditionEvents;

/// <summary>
/// This object is serialized and stored as SerializableUnknownType inside the current/new evaluation result of the QueryConditionEvent.
/// </summary>
[PreviousTypeName("GarmeFen.Resources.Events.QueryConditionalEvents.QueryConditionResult, GarmeFen.Resources")]
public class QueryConditionResult
	{
    /// <summary>
    /// Left and right hold the numeric formula results, with a non-numeric cell stored as 0.
    /// </summary>
    public double LeftValue { get; set; }

    public double RightValue { get; set; }
	}
