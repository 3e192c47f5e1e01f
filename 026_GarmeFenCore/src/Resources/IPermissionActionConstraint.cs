/*
 * Declares a composite tree of permission-action constraints. A leaf exposes a sequence of actions
 * typed as Enum, so values from different enums can share it. A group adds an And or Or operator
 * over child constraints. Both dispatch to a visitor through Accept.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Localization;

namespace GarmeFen.Core.Resources
{
	[LocalizableEnum(typeof(LogicalOperatorText))]
	public enum LogicalOperator
	{
		And,
		Or,
	}

	public interface IPermissionActionConstraint
	{
		IEnumerable<Enum> PermissionActions { get; }

		T Accept<T>(IPermissionActionConstraintVisitor<T> visitor);
	}

	public interface IPermissionActionConstraintGroup : IPermissionActionConstraint
	{
		LogicalOperator Operator { get; }
		IEnumerable<IPermissionActionConstraint> Constraints { get; }
	}
}
