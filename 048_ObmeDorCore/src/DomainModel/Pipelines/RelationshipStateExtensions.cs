/*
 * Dispatches on the two relationship state kinds, returning a value with Match or running an
 * action with Switch.
 */
using Pelvazo.Attributes;
using System;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	/// <summary>
	/// Extension methods for the relationship state discriminator.
	/// </summary>
	public static class RelationshipStateExtensions
	{
		/// <summary>
		/// Match the relationship state discriminator.
		/// </summary>
		[Pure]
		public static T Match<T>(this IRelationshipState relationshipState,
			[InstantHandle] Func<ICubeRelationshipState, T> cube,
			[InstantHandle] Func<IFlexibleRelationshipState, T> flex)
		{
			// Cube is checked first, so a state that implements both interfaces is treated as
			// cube; null or any other type throws ArgumentOutOfRangeException, and Switch follows
			// the same order.
			switch (relationshipState)
			{
				case ICubeRelationshipState cubeState: return cube(cubeState);
				case IFlexibleRelationshipState flexState: return flex(flexState);
				default: throw new ArgumentOutOfRangeException(nameof(relationshipState));
			}
		}

		/// <summary>
		/// Match the relationship state discriminator.
		/// </summary>
		public static void Switch(this IRelationshipState relationshipState,
			[InstantHandle] Action<ICubeRelationshipState> cube,
			[InstantHandle] Action<IFlexibleRelationshipState> flex)
		{
			switch (relationshipState)
			{
				case ICubeRelationshipState cubeState:
					cube(cubeState);
					break;
				case IFlexibleRelationshipState flexState:
					flex(flexState);
					break;
				default: throw new ArgumentOutOfRangeException(nameof(relationshipState));
			}
		}
	}
}
