/*
 * Names the three kinds a relationship match score can be tagged with.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Primitives;

namespace ObmeDor.Core.Relational.Profiling
{
	public enum RelationshipMatchScoreType
	{
		DataMatch,
		NamingMatch,
		ValueRatio
	}
}
