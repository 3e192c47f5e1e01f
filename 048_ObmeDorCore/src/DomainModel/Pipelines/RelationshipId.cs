/*
 * Wraps a Guid as a relationship identifier; CreateNew draws a fresh random Guid.
 */
using System;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public class RelationshipId : TypedGuid
	{
		public RelationshipId(Guid value) : base(value)
		{
		}

		public static RelationshipId CreateNew()
		{
			return new RelationshipId(Guid.NewGuid());
		}
	}
}
