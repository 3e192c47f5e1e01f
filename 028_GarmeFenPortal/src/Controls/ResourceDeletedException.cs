/*
 * Localized exception for a resource that may have been deleted. The user message names the
 * resource, or falls back to Untitled when the name or its value is null.
 */
namespace GarmeFen.Portal.Controls;

using Pelvazo.Exceptions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using GarmeFen.Core.Resources;
using GarmeFen.Core;

public class ResourceDeletedException : LocalizedException
{
	public ResourceDeletedException(LocalizableString resourceName) : base("Resource may have been deleted",
		SecurityText.ResourceDeleted.FormatLocal(resourceName?.Value ?? CoreResourceText.Untitled))
	{
	}
}
