/*
 * Records when a filtering action triggered, which defaults to the UTC time of creation. It also
 * records, for each member, the resource references that met its condition. Both setters are
 * private, though the dictionary's contents can still change.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.CubeModel;

namespace GarmeFen.Resources.Events
{
	public class FilteringActionTriggerDetails
	{
		public DateTime Time { get; private set; } = DateTime.UtcNow;
		public Dictionary<PelvazoMember, IEnumerable<ResourceReference<Resource>>> MemberConditionsMet { get; private set; } = new Dictionary<PelvazoMember, IEnumerable<ResourceReference<Resource>>>();
	}
}
