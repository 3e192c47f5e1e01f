/*
 * Save validation outcomes. Succeeded is 0, so it is the default value.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[TypeScriptEnum]
public enum SaveValidationAction
{
	Succeeded,
	Failed,
	ConfirmationRequired
}
