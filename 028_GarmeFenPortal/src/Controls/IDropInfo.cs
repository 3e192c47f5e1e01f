/*
 * Describes a drop: target tabs, location and placeholder, target type, and source placeholder and
 * ids. The four members marked CanBeNull may return null, so callers must check them.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls
{
	[UsedInTypeScript]
	public interface IDropInfo
	{
		[CanBeNull]
		IEnumerable<Guid> TargetTabIds { get; }

		TabTargetLocation TargetTabLocation { get; }

		[CanBeNull]
		string TargetPlaceholderClientId { get; }

		TabDropTarget TargetType { get; }

		[CanBeNull]
		string SourcePlaceholderClientId { get; }

		[CanBeNull]
		IEnumerable<Guid> SourceIds { get; }
	}
}
