/*
 * Contract turning the list of ResourceProperties being deleted into a sequence of
 * DeleteResourceMessage values.
 */
using System.Collections.Generic;

using Pelvazo.Attributes;

namespace GarmeFen.Core.Resources
{
	[RegisterAllImplementations]
	public interface IResourceDeleteMessageBuilder
	{
		IEnumerable<DeleteResourceMessage> BuildDeleteResourceMessages(IReadOnlyList<ResourceProperties> resourcesBeingDeleted);
	}
}
