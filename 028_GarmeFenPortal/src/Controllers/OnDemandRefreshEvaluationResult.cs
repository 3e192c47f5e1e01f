/*
 * Seven evaluation outcomes. Supported is 0, so an unset field reads as Supported.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[TypeScriptEnum]
public enum OnDemandRefreshEvaluationResult
{
	Supported,
	Unsupported,
	MissingModel,
	Unpublished,
	EvaluationOutOfDate,
	ModelAlreadyProcessing,
	NoMeasures
}
