/*
 * Adds resource ids and a target placeholder Guid to drop info. Neither member is marked
 * CanBeNull.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls
{
	[UsedInTypeScript]
	public interface IResourceDropInfo : IDropInfo
	{
		IEnumerable<Guid> ResourceIds { get; }

		Guid TargetPlaceholderId { get; }
	}
}
