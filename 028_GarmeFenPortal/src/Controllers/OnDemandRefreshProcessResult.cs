/*
 * Eight processing outcomes. Succeeded is 0, so a default-initialized result reads as success.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[TypeScriptEnum]
public enum OnDemandRefreshProcessResult
{
	Succeeded,
	FailedEvaluation,
	TimedOut,
	AlreadyProcessing,
	MissingModel,
	UnpublishedModel,
	Failed,
	Cancelled
}
