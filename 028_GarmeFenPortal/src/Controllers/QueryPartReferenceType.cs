using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

/// <summary>
/// Exported under the Pelvazo TypeScript namespace; values must match client.
/// </summary>
[TypeScriptEnum("Pelvazo")]
public enum QueryPartReferenceType
{
	Set,
	SetComponent,
	KpiPin
}
