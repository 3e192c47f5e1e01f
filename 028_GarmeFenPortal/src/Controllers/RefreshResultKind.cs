/*
 * InvalidResource is 0, so an unset kind reads as an invalid resource.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[TypeScriptEnum]
public enum RefreshResultKind
{
	InvalidResource,
	FailedEvaluation,
	FailedProcessing,
	SuccessfulRefresh
}
