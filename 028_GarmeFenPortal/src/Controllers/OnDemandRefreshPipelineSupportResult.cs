/*
 * Supported is 0 and so the default. Skipped and Unsupported follow as 1 and 2.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[TypeScriptEnum]
public enum OnDemandRefreshPipelineSupportResult
{
	Supported,
	Skipped,
	Unsupported
}
