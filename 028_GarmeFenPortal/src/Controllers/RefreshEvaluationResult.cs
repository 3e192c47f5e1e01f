/*
 * Supported is 0 and so the default. Two unsupported causes follow as 1 and 2.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[TypeScriptEnum]
public enum RefreshEvaluationResult
{
	Supported,
	UnsupportedPipelines,
	UnsupportedConfiguration
}
